/*
 * Pans a target along x while the mouse is dragged outside the UI, using the main camera when no
 * target is set, then lets it coast briefly after release with a fading offset. Pointer movement
 * is scaled by touchStrength and applied through SetDragTargetPosition, which keeps x within
 * ±limitWidth. Start derives that limit from the screen aspect and imageWidth.
 */
using UnityEngine;

public class XHDragFollow : MonoBehaviour {

#region members
    public Transform dragTarget;
    private Vector3 orginPos;

    private bool isDragged;
    private float preTouch;
    private float curTouch;

	private bool isTweened;


    private float dragOffset;
    private float tweenTime;

 
    private const float orginWidth = 9.6f;

    [SerializeField]
    private float imageWidth = orginWidth;

    [SerializeField]
    private float limitWidth = 4.8f;

    [SerializeField]
    private float MaxTweenTime = 0.01f;

	[SerializeField]
	private float touchStrength = 0.0005f;

    #endregion

    #region mono callbacks

    // Use this for initialization
    void Start ()
    {

        Input.multiTouchEnabled = false;

        limitWidth = GetScreenLimitOrthographicX();

		if(null == dragTarget)
		{
			dragTarget = Camera.main.transform;
		}
		
		orginPos = dragTarget.position;
    }

    void LateUpdate()
    {
		if(null == dragTarget)
		{
			return;
		}
		
        if (Input.GetMouseButtonDown(0))
        {
            if (!UICamera.isOverUI)
            {
                isDragged = true;
                isTweened = false;
                preTouch = Input.mousePosition.x;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isDragged)
            {
                isDragged = false;
                isTweened = true;
                tweenTime = 0;
            }
        }

        if (isDragged)
        {
            curTouch = Input.mousePosition.x;

            // preTouch stays at the press point, so the offset is the distance from there, applied
            // every frame as a speed: dragging 200 px left moves 200 * 0.0005 = 0.1 units toward
            // -x per frame.
            dragOffset = preTouch - curTouch;

            //相对距离，太高了
            dragOffset *= touchStrength;
            SetDragTargetPosition(dragOffset);
        }
        else if (isTweened)
        {
            tweenTime += Time.deltaTime;

            if (tweenTime > MaxTweenTime)
            {
                isTweened = false;
            }
            else
            {
                // The coast offset falls linearly from the last drag offset to 0 as tweenTime
                // approaches MaxTweenTime.
                float tweenOffset = dragOffset * (1f - (tweenTime / MaxTweenTime));
                SetDragTargetPosition(tweenOffset);
            }
        }
    }
	#endregion

	#region public functions
    /// <summary>
    /// Moves only while x is inside ±limitWidth, then snaps any overshoot to the edge and resets y
    /// and z to the start position.
    /// </summary>
    public void SetDragTargetPosition(float position)
    {
        //右边最大的位置
        if (dragTarget.position.x >= -(limitWidth))
        {
                if (dragTarget.position.x <= limitWidth)
                {
                    dragTarget.position -= new Vector3(position, 0f, 0f);
                }
        }

        //最小值
        if (dragTarget.position.x < -limitWidth)
        {
            dragTarget.position = new Vector3(-limitWidth, orginPos.y, orginPos.z);
        }
        else
			if (dragTarget.position.x > limitWidth)
            {
                dragTarget.position = new Vector3(limitWidth, orginPos.y, orginPos.z);
            }
    }


    private float GetScreenLimitOrthographicX()
    {
        float limit = 0f;
        float orthographicUnit = 4.8f;
        float screenUnit = 1.5f;

        // 用于兼容 classic图片
        float aspect = (float)(Screen.width) / (float)(Screen.height);

        // 比较屏幕长 和 图片长
        if (aspect >= screenUnit)
        {
            // With imageWidth 9.6 at 1920x1080, aspect is 1.78, so 1.78 / 1.5 * 4.8 = 5.69 and
            // limit = 4.8 - 5.69 = -0.89, which the clamp turns into 0.
            limit = aspect / screenUnit * (orthographicUnit);

            limit = imageWidth * 0.5f - limit;
        }
        else
        {
            // 图片短，以短宽为基准 
            limit = imageWidth * 0.5f - (orthographicUnit) * (aspect / 1.33f);
        }

        limit = Mathf.Clamp(limit, 0, limit);

        return limit;
    }
    #endregion

}
