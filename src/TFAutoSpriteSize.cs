/*
 * Makes a background sprite fit a label's text. Awake sets the label to grow in height only or in
 * both directions and records its starting local position. UpdateSpriteSize, run once from Start
 * and callable again later, sizes the sprite to the label plus padding and offset and moves the
 * label in from that start.
 */
using UnityEngine;

public class TFAutoSpriteSize : MonoBehaviour
{
    public AutoType autoType;

    public Vector2 offsetPos;

    public Vector2 paddingPos;

    public UILabel label;

    public UISprite sprite;

    /// <summary>
    /// Captured in Awake before any move, so repeated UpdateSpriteSize calls add padding and offset
    /// to the same base instead of stacking them.
    /// </summary>
    private Vector3 originPos;

    [HideInInspector]
    public bool isAddOffsetPos = true;

    public enum AutoType
    {
        ResizeHeight,
        ResizeBoth
    }

    void Awake()
    {
        if (autoType == AutoType.ResizeHeight)
        {
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
        }
        else if (autoType == AutoType.ResizeBoth)
        {
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
        originPos = label.transform.localPosition;
    }

    void Start()
    {
        UpdateSpriteSize();
    }

    public void UpdateSpriteSize()
    {
        // Sizes are truncated to int. For example, a 100×40 label with padding (20,10) and offset
        // (4,2) gives a 124×52 sprite and shifts the label by (14,7).
        int width = (int)(label.width + paddingPos.x);
        int height = (int)(label.height + paddingPos.y);
        Vector3 position = originPos;
        if (autoType == AutoType.ResizeHeight)
        {
            position += new Vector3(paddingPos.x * 0.5f, paddingPos.y * 0.5f, 0);
            if (isAddOffsetPos)
            {
                position += new Vector3(offsetPos.x, offsetPos.y, 0);
                width += (int)offsetPos.x;
                height += (int)offsetPos.y;
            }
            label.transform.localPosition = position;
            sprite.SetDimensions(width, height);
        }
        else if (autoType == AutoType.ResizeBoth)
        {
            position += new Vector3(paddingPos.x * 0.5f, paddingPos.y * 0.5f, 0);
            if (isAddOffsetPos)
            {
                position += new Vector3(offsetPos.x, offsetPos.y, 0);
                width += (int)offsetPos.x;
                height += (int)offsetPos.y;
            }
            label.transform.localPosition = position;
            sprite.SetDimensions(width, height);
        }
    }
}
