/*
 * Mirrors the hero animator onto two child animators. Every tenth frame, in LateUpdate, it reads
 * the hero's current layer-0 clip name. When that name has changed, it plays a state of the same
 * name on the children "Left" and "right".
 */
using UnityEngine;

public class TFWingCtrl : MonoBehaviour {

	public Animator heroAnimator;
	
	private Animator leftAnimator;
	
	private Animator rightAnimator;
	
	private string curClipName;
	
	private string preClipName;
	
	
	// Use this for initialization
	void Start () {
		leftAnimator = transform.Find("Left").GetComponent<Animator>();
		rightAnimator = transform.Find("right").GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (Time.frameCount % 10 == 0) {
			GetCurrentClipName();
			if (curClipName != preClipName) {
				preClipName = curClipName;
				leftAnimator.Play(curClipName);
				rightAnimator.Play(curClipName);
			}
			
		}
	}
	
	public void GetCurrentClipName () {
		if (null == heroAnimator) {
			curClipName = string.Empty;
			return;
		}
		
		AnimationInfo [] info = heroAnimator.GetCurrentAnimationClipState(0);
		if (info.Length <= 0) {
			curClipName = string.Empty;
			return;
		}
		
		curClipName = info[0].clip.name;
	}
}
