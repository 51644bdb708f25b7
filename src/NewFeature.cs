using UnityEngine;

/// <summary>
/// All four fields are Unity or NGUI object references, and all are null by default.
/// </summary>
public struct NewFeature
{

    /// <summary>
    /// 整个功能模块
    /// </summary>
    public GameObject NewFeaturePanel;

    /// <summary>
    /// 新功能开启标识
    /// </summary>
    public UITexture NewTag;

    /// <summary>
    /// 特效
    /// </summary>
    public GameObject Effect;

    /// <summary>
    /// 宝箱的外观
    /// </summary>
    public UISprite BoxSprite;

}
