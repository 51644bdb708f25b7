/*
 * Requires a ParticleSystem and stores a scale value for it, defaulting to 1.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class TFParticleScale : MonoBehaviour
{
    /// <summary>
    /// 特效的大小
    /// </summary>
    [HideInInspector]
    public float particleScale = 1.0f;
}
