/*
 * Destroys the reminder after destroyTime seconds and widens its child sprite to the child label's
 * width plus 30, e.g. a 120-wide label gives a 150-wide sprite.
 */
using UnityEngine;

public class XHDestroyRemindBase : MonoBehaviour
{

    public float destroyTime;

    // Use this for initialization
    protected virtual void Start()
    {
        Destroy(gameObject, destroyTime);

        UILabel labelCom = gameObject.GetComponentInChildren<UILabel>();
        UISprite spriteCom = gameObject.GetComponentInChildren<UISprite>();
        spriteCom.SetDimensions(labelCom.width + 30, spriteCom.height);
    }
}
