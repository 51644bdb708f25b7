/*
 * Sets this object's UILabel text and resizes its BoxCollider2D to the label height plus 20, with
 * the collider's top edge at the origin.
 */
using UnityEngine;
public class XHLabelDialog : MonoBehaviour
{
    public void SetUILabel(string desc)
    {
        UILabel tempLabel = this.gameObject.GetComponent<UILabel>();
        tempLabel.text = desc;

        int height = tempLabel.height+20;
        BoxCollider2D box = this.gameObject.GetComponent<BoxCollider2D>();
        box.size = new Vector2(box.size.x, height);
        box.center = new Vector2(box.center.x, -height / 2);
    }
}
