/*
 * Wraps a Unity Animator so subclasses drive it through one integer parameter named "trigger" and
 * read its layer-0 state. CheckAnimation stores the current layer-0 state in stateInfo; subclass
 * overrides call it first and then branch on that state.
 */
using UnityEngine;

public abstract class TFBaseAnimation {
	protected Animator animator;
	
	protected AnimatorStateInfo stateInfo;
	
	/// <summary>
	/// A null argument leaves any earlier animator in place.
	/// </summary>
	public void SetAnimator (Animator ani) {
		if (null != ani) {
			animator = ani;
		}
	}
	
	public void SetSpeed (float speed) {
		if (null != animator) {
			animator.speed = speed;
		}
	}
	
	public float GetAnimatorSpeed () {
		return animator.speed;
	}
	
	public void PlayAnimation (string name) {
		if (null != animator) {
			animator.Play(name);
		}
	}
	
	public void SetTrigger (int state) {
		if (null != animator) {
			animator.SetInteger("trigger", state);
		}
	}
	
	public string GetCurrentClipName () {
		if (null == animator) {
			return null;
		}
		
		AnimationInfo [] info = animator.GetCurrentAnimationClipState(0);
		if (info.Length <= 0) {
			return null;
		}
		
		return info[0].clip.name;
	}
	
	public virtual void CheckAnimation () {
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);
	}
	
	
}
