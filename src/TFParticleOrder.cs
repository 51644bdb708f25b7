/*
 * Copies a stored sorting layer name and order onto the renderer of this object's ParticleSystem
 * once, at Start. The object must carry a ParticleSystem.
 */
using UnityEngine;

public class TFParticleOrder : MonoBehaviour
{
    /// <summary>
    /// 图层信息
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public int popupMenuIndex;

    /// <summary>
    /// 特效在自己界面中的图层
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public string sortingLayerName;

    /// <summary>
    /// 特效在自己身份图层中的顺序
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public int sortingOrder;

	void Start ()
    {
        ParticleSystem particle = gameObject.GetComponent<ParticleSystem>();
        particle.renderer.sortingLayerName = sortingLayerName;
        particle.renderer.sortingOrder = sortingOrder;
	}
}
