/*
 * Runs a combo that advances one step each time the animator returns to idle or walk and the sleep
 * has ended. Each step sends 11, 21, 31 and so on, up to maxMotion*10+1, or sends 100 when a max
 * attack is pending. When not attacking, it sends 102 in idle mode and 101 in walk mode.
 */
using UnityEngine;

public class TFBrokenComboCtrl : TFBaseHeroCtrl {

	private int curStateIndex;
	
	private int preStateIndex = -1;
	
	private float aValue = 0.9f;
	
	public override void CheckAnimation ()
	{
		if (null == animator) {
			return;
		}
		
		base.CheckAnimation();
		
		
		if (isAttack) {
			if (false == isSleep) {
				if (stateInfo.IsName("Base Layer.walk")) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(100);
						return;
					}
					AddStateIndex();
					SetNormalAttackTrigger(curStateIndex * 10 + 1);
				} else if (stateInfo.IsName("Base Layer.idle")) {
					if (isPlayMaxAttack) {
						SetMaxAttackTrigger(100);
						return;
					}
					AddStateIndex();
					SetNormalAttackTrigger(curStateIndex * 10 + 1);
				} else if (stateInfo.IsName("Base Layer.maxAttack")) {
					isPlayMaxAttack = false;
				}
			} else {
				// Clearing preStateIndex during the sleep lets the next AddStateIndex advance
				// exactly once.
				preStateIndex = -1;
				SetTrigger(102);
			}
		} else if (isIdle) {
			SetTrigger(102);
		} else if (isWlak) {
			SetTrigger(101);
		}
	}
	
	private void AddStateIndex () {
		// With maxMotion 3 the index runs 1, 2, 3, 1, giving 11, 21, 31, 11.
		if (curStateIndex != preStateIndex) {
			curStateIndex++;
			if (curStateIndex > maxMotion) {
				curStateIndex = 1;
			}
			preStateIndex = curStateIndex;
		}
	}
	
	
}
