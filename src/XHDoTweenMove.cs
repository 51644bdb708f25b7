/*
 * Moves Y to moveToPos.y over duration seconds and back, looping forever.
 */
using UnityEngine;
using DG.Tweening;
public class XHDoTweenMove : MonoBehaviour
{
	public Vector3 moveToPos;
	public float duration;
	// Use this for initialization
	void Start () 
	{
		transform.DOMoveY(moveToPos.y, duration).SetLoops(-1,LoopType.Yoyo);
	}
}
