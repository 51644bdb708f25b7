/*
 * Turns the PlayWalk, PlayAttack and PlayBlow requests into trigger values on the next
 * CheckAnimation, then clears the request so it is sent once. Outside walk, speed returns to 1 and
 * the trigger to 0 first.
 */
using UnityEngine;

public class TFMonsterCtrl : TFBaseAnimation {
	
	private enum MonsterState {
		Null = 0,
		Idle,
		Walk,
		Attack,
		Blow,
	}
	
	private MonsterState curState = MonsterState.Null;

	public override void CheckAnimation ()
	{
		if (null == animator) {
			return;
		}
		
		base.CheckAnimation();
		
		if (!stateInfo.IsName("Base Layer.walk")) {
			SetSpeed(1);
			SetTrigger(0);
		}
		
		if (MonsterState.Null != curState) {
			switch(curState) {
			case MonsterState.Attack:
				// Attack sends 10 from walk and 20 from idle; in other states it sends nothing,
				// but the request is still dropped.
				if (stateInfo.IsName("Base Layer.walk")) {
					SetTrigger(10);
				} else if (stateInfo.IsName("Base Layer.idle")) {
					SetTrigger(20);
				}
				
				break;
			case MonsterState.Walk:
				SetTrigger(30);
				break;
			case MonsterState.Blow:
				SetTrigger(50);
				break;
			}
			curState = MonsterState.Null;
		}
		
	}
	
	public void PlayWalk () {
		curState = MonsterState.Walk;
	}
	
	public void PlayAttack () {
		curState = MonsterState.Attack;
	}
	
	public void PlayBlow () {
		curState = MonsterState.Blow;
	}
	

}
