/*
 * Chains attack1 through attack5. From idle it sends 11, and once attackN is past 0.9 of its
 * normalized time it sends 11+N, but only if maxMotion allows the next step. A pending max attack
 * sends 100 from idle, or N*10 from attackN, instead. Reaching maxAttack clears the request.
 */
using UnityEngine;

public class TFMeleeComboCtrl : TFBaseHeroCtrl {

	private float aValue = 0.9f;
	
	public override void CheckAnimation () {
		if (null == animator) {
			return;
		}
		
		base.CheckAnimation();
		
		if (isAttack) {
			if (false == isSleep) {
				if (stateInfo.IsName("Base Layer.idle")) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(100);
						return;
					}
					// With maxMotion 3 the chain ends after attack3, because 14 needs maxMotion 4.
					if (maxMotion >= 1) {
						SetNormalAttackTrigger(11);
					}
				} else if (stateInfo.IsName("Base Layer.attack1") && stateInfo.normalizedTime > aValue) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(10);
						return;
					}
					if (maxMotion >= 2) {
						SetNormalAttackTrigger(12);
					}
				} else if (stateInfo.IsName("Base Layer.attack2") && stateInfo.normalizedTime > aValue) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(20);
						return;
					}
					if (maxMotion >= 3) {
						SetNormalAttackTrigger(13);
					}
				} else if (stateInfo.IsName("Base Layer.attack3") && stateInfo.normalizedTime > aValue)  {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(30);
						return;
					}
					if (maxMotion >= 4) {
						SetNormalAttackTrigger(14);
					}
				} else if (stateInfo.IsName("Base Layer.attack4") && stateInfo.normalizedTime > aValue) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(40);
						return;
					}
					if (maxMotion >= 5) {
						SetNormalAttackTrigger(15);
					}
				} else if (stateInfo.IsName("Base Layer.attack5") && stateInfo.normalizedTime > aValue) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(50);
						return;
					}
				} else if (stateInfo.IsName("Base Layer.maxAttack")) {
					isPlayMaxAttack = false;
				}
			} 
		}
		
	}
	
}
