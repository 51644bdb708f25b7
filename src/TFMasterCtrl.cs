/*
 * Each call that finds idle past 0.9 of its normalized time advances curStateIndex, which wraps to
 * 0 after maxMotion. With maxMotion 2 the values run 11, 21, 1, 11.
 */
using UnityEngine;

public class TFMasterCtrl : TFBaseHeroCtrl {

	private int curStateIndex;
	
	private float aValue = 0.9f;
	
	public override void CheckAnimation ()
	{
		if (null == animator) {
			return;
		}
		
		base.CheckAnimation();
		
		if (isAttack) {
			if(false == isSleep) {
				if (stateInfo.IsName("Base Layer.idle") && stateInfo.normalizedTime > aValue) {
					curStateIndex ++;
					if (curStateIndex > maxMotion) {
						curStateIndex = 0;
					}
					int state = curStateIndex * 10 + 1;
					SetNormalAttackTrigger(state);
				} 
			}
			
		}
		
	}
	
	
}
