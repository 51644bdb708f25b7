/*
 * Adds attack pacing on top of the trigger parameter. Callers set mode flags through StartAttack,
 * StartIdle, StartWalk and PlayMaxAttack, and subclasses read those flags on each CheckAnimation.
 * While any state other than idle or walk plays, SetAttackCondition holds the trigger at 0. On
 * returning to idle or walk it starts a sleep of intervalTime seconds and clears preState.
 */
using UnityEngine;

public class TFBaseHeroCtrl : TFBaseAnimation {
	
	protected bool isAttack; // 开始攻击
	
	protected bool isPlayMaxAttack; // 是否播放连段技能
	
	protected int maxMotion = 1; // 最大动作个数
	
	protected float intervalTime = 2.0f; // 攻击间隔时间
	
	public delegate void TransitionAttackCallback (); 
	
	public TransitionAttackCallback  normalAttackCallback;
	
	public TransitionAttackCallback  maxAttackCallback;
	
	protected bool isSleep = true; // 是否睡眠状态
	
	protected bool isResetState; // 是否重置状态
	
	protected float curAttackTime; // 当前攻击时间
	
	public int preState = -1; // 当前状态
	
	protected bool isIdle;
	
	protected bool isWlak;
	
	public void SetNormalAttackTrigger (int state) {
		SetTrigger(state);
		// The parameter is written on every call, but the callback fires only when the value
		// changes; preState -1 after a reset lets the first value fire again.
		if (preState != state) {
			if (null != normalAttackCallback) {
				normalAttackCallback();
			}
			preState = state;
		}
	}
	
	protected void SetMaxAttackTrigger (int state) {
		SetTrigger(state);
		if (preState != state) {
			if (null != maxAttackCallback) {
				maxAttackCallback();
			}
			preState = state;
		}
	}
	
	public override void CheckAnimation () {
		base.CheckAnimation();
		
		SetAttackCondition();
	}
	
	private void SetAttackCondition () {
		if (false == stateInfo.IsName("Base Layer.idle") && false == stateInfo.IsName("Base Layer.walk")) {
			SetTrigger(0);
			if (isResetState == false) {
				isResetState = true;
			}
			return;
		}
		if (isResetState) {
			isSleep = true;
			// Example: returning to idle at Time.time 10 with intervalTime 2 keeps isSleep true
			// until Time.time passes 12.
			curAttackTime = Time.time + intervalTime;
			preState = -1;
			isResetState = false;
		}
		if (isSleep) {
			if (Time.time > curAttackTime) {
				isSleep = false;
			}
		}
	}
	
	public void SetMaxMotion (int maxValue) {
		maxMotion = maxValue;
		// Example: 0 becomes 1 and 7 becomes 5.
		maxMotion = Mathf.Clamp(maxMotion, 1, 5);
	}
	
	public void SetAttackInterval (float interval) {
		intervalTime = interval;
	}
	
	public void StartAttack () {
		if (false == isAttack) {
			isAttack = true;
			
			isIdle = false;
			isWlak = false;
		}
	}
	
	public void StopAttack () {
		if (isAttack) {
			isAttack = false;
		}
	}
	
	public void StartIdle () {
		isIdle = true;
		
		isWlak = false;
		isAttack = false;
	}
	
	public void StartWalk () {
		isWlak = true;
		
		isIdle = false;
		isAttack = false;
	}
	
	public void PlayMaxAttack () {
		isPlayMaxAttack = true;
	}
	

}
