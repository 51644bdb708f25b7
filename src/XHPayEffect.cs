/*
 * Shows a child effect once, the first time imageAnimationCallback fires, using the assigned
 * target or else the child named "effect", and then unsubscribes. OnDestroy also unsubscribes in
 * case the callback never fired.
 */
using UnityEngine;

public class XHPayEffect : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
		XHDelegateListen.imageAnimationCallback+=PayEffect;
	}
	private void PayEffect()
	{
		if(target!=null)
		{
			target.gameObject.SetActive(true);
		}
		else
		{
			target = transform.Find("effect");
			if(target!=null)
			{
				target.gameObject.SetActive(true);
			}
		}
		
		XHDelegateListen.imageAnimationCallback-=PayEffect;
	}
	void OnDestroy ()
	{
		XHDelegateListen.imageAnimationCallback-=PayEffect;
	}
}
