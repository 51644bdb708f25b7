/*
 * Drags the main camera horizontally with the mouse or a single touch, then eases the last frame's
 * motion to a stop over half a second. The X range is plus or minus limitWidth, computed at start
 * from the screen aspect and imageWidth, and SetPosition enforces it on every move.
 */
using UnityEngine;

public class TFDragCamera : MonoBehaviour {

    private const float orginWidth = 9.6f;
    private const float MaxTweenTime = 0.5f;
    private const float touchStrength = 0.01f;

    [SerializeField]
    private float imageWidth = 9.6f;
    [SerializeField]
    private float limitWidth = 4.8f;

    private Transform dragTarget;
    private Vector3 orginPos;
    private bool isDragged = false;
    private float preTouch = 0;
    private float curTouch = 0;
    private bool isTweened = false;
    private float dragOffset = 0;
    private float tweenTime = 0;

    void Start () 
    {
        Input.multiTouchEnabled = false;
        // limitWidth is recomputed here, replacing its serialized value.
        limitWidth = GetScreenLimitOrthographicX();
        orginPos = transform.position;
        if (null == dragTarget)
            dragTarget = Camera.main.transform;
        // Moving by -limitWidth and clamping starts the camera at the left edge, e.g. from x 0 to
        // x -limitWidth.
        SetPosition(-limitWidth);
    }
	
	void LateUpdate () 
    {
        if (null == dragTarget)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            isDragged = true;
            isTweened = false;
            preTouch = Input.mousePosition.x;
        }
        if (Input.GetMouseButtonUp(0) && isDragged)
        {
            isDragged = false;
            isTweened = true;
            tweenTime = 0.0f;
        }
        if (isDragged)
        {
            curTouch = Input.mousePosition.x;
            // Dragging the pointer right moves the camera left: a 50 pixel move gives an offset of
            // -0.5 units.
            dragOffset = preTouch - curTouch;
            dragOffset *= touchStrength;
            SetPosition(dragOffset);
            preTouch = curTouch;
        }
        else if (isTweened)
        {
            tweenTime += Time.deltaTime;
            if (tweenTime > MaxTweenTime)
            {
                isTweened = false;
                return;
            }

            // After release the last frame's offset decays linearly, e.g. 0.1 becomes 0.05 per
            // frame at 0.25 s, and the motion stops at 0.5 s.
            float pos = dragOffset * (1 - (tweenTime / MaxTweenTime));
            SetPosition(pos);
        }
	}

    public void SetPosition(float position)
    {
        // The step is applied only while inside the range; any overshoot then snaps to the edge,
        // with Y and Z reset to this object's starting position.
        if (dragTarget.position.x >= -limitWidth && dragTarget.position.x <= limitWidth)
        {
            dragTarget.position += new Vector3(position, 0, 0);
        }
        if (dragTarget.position.x < -limitWidth)
        {
            dragTarget.position = new Vector3(-limitWidth, orginPos.y, orginPos.z);
        }
        else if (dragTarget.position.x > limitWidth)
        {
            dragTarget.position = new Vector3(limitWidth, orginPos.y, orginPos.z);
        }
    }

    private float GetScreenLimitOrthographicX()
    {
        float ratio = 0;
        float srcRatio = 1.5f;
        float dot = (float)Screen.width / (float)Screen.height;
        if(dot >= srcRatio)
        {
            // E.g. a 1920x1080 screen (ratio about 1.78) with imageWidth 14 gives 7 -
            // 1.78/1.5*4.8, about 1.31; a negative result is clamped to 0, leaving no drag room.
            ratio = (dot / srcRatio) * orginWidth * 0.5f;
            ratio = imageWidth * 0.5f - ratio;
        }else
        {
            ratio = imageWidth * 0.5f - orginWidth * 0.5f * (dot / 1.33f);
        }
        ratio = Mathf.Clamp(ratio, 0.0f, ratio);
        return ratio;
    }
}
