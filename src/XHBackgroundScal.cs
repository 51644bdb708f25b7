/*
 * Resizes the attached UISprite once at start to the manager's background size plus 60 in width,
 * and plus 30 in height only when isHeight is set.
 */
using UnityEngine;

public class XHBackgroundScal : MonoBehaviour
{
    public bool isHeight = true;
    void Start()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();

        if (isHeight)
        {
            sprite.SetDimensions((int)XHScenePanelManager.instance.bgSize.x + 60, (int)XHScenePanelManager.instance.bgSize.y + 30);
        }
        else
        {
            sprite.SetDimensions((int)XHScenePanelManager.instance.bgSize.x + 60, sprite.height);
        }
    }
}
