/*
 * Editor gizmo: when the object is selected, draws a yellow wire box of size charaArea times the
 * object's scale, with its bottom edge at the object's position and Z at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFCharaData : MonoBehaviour
{
    public int heroId;
    public Vector3 charaArea;
    public List<AnimationClip> lsAnimationClip = new List<AnimationClip>();

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 adjustPos = new Vector3(transform.position.x, transform.position.y + charaArea.y * transform.localScale.y * 0.5f, 0);
        Vector3 charaSize = new Vector3(charaArea.x * transform.localScale.x, charaArea.y * transform.localScale.y, 0);
        Gizmos.DrawWireCube(adjustPos, charaSize);
    }
}
