/*
 * Turns a hero's animation frame events into combat actions. Each override first calls isCanLaunch
 * and reads the frame data for the event id from the hero. It then picks the target, preferring
 * atkMaster over the first entry of lsAtkTarget. Effects, sounds and camera shake go to the base
 * class setters, while weapon launches pass positions or transforms plus MoveCompleteCallback
 * delegates. CalculateHarmHeroValue or CalculateHarmMasterValue apply the damage: they ask a harm
 * object whether the attack hits and is critical, spawn a blood label through
 * TFPKManager.instance, and lower the target's HPValue.
 */
using UnityEngine;

public class TFPKHeroLaunch : TFBaseLaunch {
	
	
	/// <summary>
	/// Assigned only in Start from the same GameObject; every override reads frame data and targets
	/// through it, so Start must have run before any launch method.
	/// </summary>
	private TFPKHero hero;
	
	// Use this for initialization
	void Start () {
		// PlayEffect and PlayRemoteEffect later pass effectParent to InstantiateTarget, so new
		// effects end up under the manager's effect parent.
		SetEffectParent(TFPKManager.instance.EffectParent);
		
		// GetComponent returns null when the GameObject has no TFPKHero, and then every override
		// fails on its first access to hero.
		hero = GetComponent<TFPKHero>();
	}
	
	/// <summary>
	/// Needs frame data and a target: either a master, or a first list entry that is not null. When
	/// atkMaster is set it is the target, whatever the list holds.
	/// </summary>
	protected override bool isCanLaunch (int id)
	{
		// A null frame for this id means the event has nothing to launch.
		if (null == hero.GetCurrentFrameData(id)) {
			return false;
		}
		
		// Example: an empty list with a master set passes this check and the next one, so the
		// method returns true.
		if (hero.lsAtkTarget.Count <= 0 && null == hero.atkMaster) {
			return false;
		}
		
		// Only index 0 is inspected: with no master, [null, heroB] returns false and [heroA, null]
		// returns true.
		if (hero.lsAtkTarget.Count > 0 && null == hero.lsAtkTarget[0] && null == hero.atkMaster) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Shows a crit or normal label and subtracts the damage cast to int, so 12.7 becomes 12. A
	/// miss shows a miss label and no damage.
	/// </summary>
	private void CalculateHarmHeroValue (TFPKHero atkHero) {
		if (null == atkHero) {
			return;
		}
		// Built from the attacking hero and the target; its hit, crit and HarmValue results choose
		// the label and the amount.
		TFPKHeroHarmHero heroHarm = new TFPKHeroHarmHero(hero, atkHero);
		if (heroHarm.IsHitTarget()) {
			if (heroHarm.IsCritical()) {
				TFPKManager.instance.InstantiateBloodLabel2(atkHero.topPoint.position, ((int)heroHarm.HarmValue).ToString(), TFPKManager.BloodLabel.TextType.Crit);
			} else {
				TFPKManager.instance.InstantiateBloodLabel1(atkHero.topPoint.position, ((int)heroHarm.HarmValue).ToString());
			}
			// The label and the subtraction use the same truncated value, so the number shown
			// matches the HP lost.
			atkHero.HPValue -= (int)heroHarm.HarmValue;
		} else {
			TFPKManager.instance.InstantiateBloodLabel2(atkHero.topPoint.position, string.Empty, TFPKManager.BloodLabel.TextType.Miss);
		}
	}
	
	/// <summary>
	/// Master counterpart of CalculateHarmHeroValue: same hit, crit and miss handling and int
	/// truncation, through TFPKHeroHarmMaster and the master's topPoint and HPValue; a null master
	/// does nothing.
	/// </summary>
	private void CalculateHarmMasterValue (TFPKMaster atkMaster) {
		if (null == atkMaster) {
			return;
		}
		
		TFPKHeroHarmMaster heroHarm = new TFPKHeroHarmMaster(hero, atkMaster);
		if (heroHarm.IsHitTarget()) {
			if (heroHarm.IsCritical()) {
				TFPKManager.instance.InstantiateBloodLabel2(atkMaster.topPoint.position, ((int)heroHarm.HarmValue).ToString(), TFPKManager.BloodLabel.TextType.Crit);
			} else {
				TFPKManager.instance.InstantiateBloodLabel1(atkMaster.topPoint.position, ((int)heroHarm.HarmValue).ToString());
			}
			atkMaster.HPValue -= (int)heroHarm.HarmValue;
		} else {
			TFPKManager.instance.InstantiateBloodLabel2(atkMaster.topPoint.position, string.Empty, TFPKManager.BloodLabel.TextType.Miss);
		}
		
	}
	
	//===================== Private Class Method ======================= //
	
	protected override void CreateDamageEffect (Vector3 atkPos, FrameData frameData)
	{
		// Looks the prefab up by hurtId rather than by the frame's own id, with no ContainsKey
		// check here.
		GameObject target = TFPKManager.instance.dicPfbEffect[frameData.hurtId] as GameObject ;
		SetDamageEffectData(frameData, target, atkPos);
	}
	
	protected override void PlayMusic (int id)
	{
		// The sound is skipped whenever there is no target, even though playing it does not use
		// one.
		if (isCanLaunch(id) == false) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		SetPlayMusicData(frameData);
	}
	
	protected override void PlayEffect (int id)
	{
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		// A missing prefab only logs a warning and skips the effect.
		if (false == TFPKManager.instance.dicPfbEffect.ContainsKey(frameData.id)) {
			TFDebug.LogWarning("这个特效为空啊" + frameData.id + "/" + frameData.functionName);
			return;
		}
		
		// The new effect is created under effectParent, and atkPos is passed on to
		// SetPlayEffectData with it.
		GameObject target = TFGlobal.InstantiateTarget(TFPKManager.instance.dicPfbEffect[frameData.id], effectParent);
		// atkMaster takes priority. If it is null, isCanLaunch has already checked lsAtkTarget[0].
		Vector3 atkPos = (null == hero.atkMaster) ? hero.lsAtkTarget[0].bottomPoint.position : hero.atkMaster.bottomPoint.position;
		SetPlayEffectData(frameData, target, atkPos);
	}
	
	protected override void PlayRemoteEffect (int id)
	{
		if (isCanLaunch(id) == false) {
			return;
		}
		FrameData frameData = hero.GetCurrentFrameData(id);
		// Unlike PlayEffect, there is no ContainsKey check before this lookup.
		GameObject target = TFGlobal.InstantiateTarget(TFPKManager.instance.dicPfbEffect[frameData.id], effectParent);
		Vector3 atkPos = (null == hero.atkMaster) ? hero.lsAtkTarget[0].bottomPoint.position : hero.atkMaster.bottomPoint.position;
		// The remote effect is placed directly at the target's bottom point, then turned by the
		// frame data and handed to SaveEffect.
		target.transform.position = atkPos;
		
		SetEffectDirection(target, frameData);
		
		SaveEffect(target);
	}
	
	protected override void ShakeCamera (int id)
	{
		// Camera shake is also gated on having a target.
		if (isCanLaunch(id) == false) {
			return;
		}
		FrameData frameData = hero.GetCurrentFrameData(id);
		SetShakeCameraData(frameData);
	}
	
	protected override void DamageMonsters (int id) {
		if (isCanLaunch(id) == false) {
			return;
		}
		FrameData frameData = hero.GetCurrentFrameData(id);
		// The hurt effect is optional per frame; when it is on, it spawns at the target's bottom
		// point before damage is applied.
		if (frameData.isAddHurtEffect) {
			Vector3 atkPos = (null == hero.atkMaster) ? hero.lsAtkTarget[0].bottomPoint.position : hero.atkMaster.bottomPoint.position;
			CreateDamageEffect(atkPos, frameData);
		}
			
		// Damage lands at once here; the weapon methods delay it until the projectile's move
		// finishes.
		if (null == hero.atkMaster) {
			CalculateHarmHeroValue(hero.lsAtkTarget[0]);
		} else {
			CalculateHarmMasterValue(hero.atkMaster);
		}
	}
	
	protected override void LaunchSingleWeapon(int id) {
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		// The prefab itself is passed on, not an instance as in PlayEffect.
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject ;
		
		Vector3 targetPos = Vector3.zero;
		MoveCompleteCallback callback = null;
		
		if (null == hero.atkMaster) {
			// atkPoint 0 aims at the center point; any other value, such as 1, aims at the bottom
			// point.
			targetPos = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint.position : hero.lsAtkTarget[0].bottomPoint.position;
			// The target is captured now, so a later change to the list does not redirect the
			// damage when the move completes.
			TFPKHero tempHero = hero.lsAtkTarget[0];
			callback = delegate() {
				CalculateHarmHeroValue(tempHero);
			};
			
		} else {
			targetPos = frameData.atkPoint == 0 ? hero.atkMaster.centerPoint.position : hero.atkMaster.bottomPoint.position;
			// Same capture for the master; the local is named tempHero but holds a TFPKMaster.
			TFPKMaster tempHero = hero.atkMaster;
			callback = delegate() {
				CalculateHarmMasterValue(tempHero);
			};
		}
		
		base.SetLaunchSingleWeaponData(frameData, weapon, targetPos, callback);
	}
	
	protected override void LaunchMultiWeapon(int id) {
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject ;
		
		int maxNbr = 0;
		
		Vector3 [] lsTargetPos;
		
		MoveCompleteCallback[] lsCallback;

		if (null == hero.atkMaster) {
			
			// Hits up to four heroes. With an empty list this still yields 1 and reads
			// lsAtkTarget[0], which isCanLaunch does not check when a master is set.
			maxNbr = Mathf.Clamp(hero.lsAtkTarget.Count, 1, 4);
			lsTargetPos = new Vector3[maxNbr];
			
			for (int i = 0; i < maxNbr; i ++) {
				Vector3 target = Vector3.zero;
				// Example: three heroes in the list give maxNbr 3 and fill positions 0 to 2; with
				// six heroes, only the first four get a weapon.
				target = frameData.atkPoint == 0 ? hero.lsAtkTarget[i].centerPoint.position : hero.lsAtkTarget[i].bottomPoint.position;
				lsTargetPos[i] = target;
			}
			
			lsCallback = new MoveCompleteCallback[maxNbr];
			
			for (int i = 0; i < lsCallback.Length; i ++) {
				// A fresh local on each pass gives every callback its own target.
				TFPKHero tempHero = hero.lsAtkTarget[i];
				lsCallback[i] = delegate() {
					CalculateHarmHeroValue(tempHero);
				};
			}
			
			
		} else {
			
			// A master is always a single target.
			maxNbr = 1;
			// Arrays of length one keep the same call shape as the hero branch, so one base setter
			// serves both.
			lsTargetPos = new Vector3[maxNbr];
			
			for (int i = 0; i < maxNbr; i ++) {
				Vector3 target = Vector3.zero;
				target = frameData.atkPoint == 0 ? hero.atkMaster.centerPoint.position : hero.atkMaster.bottomPoint.position;
				lsTargetPos[i] = target;
			}
			
			lsCallback = new MoveCompleteCallback[maxNbr];
			
			for (int i = 0; i < lsCallback.Length; i ++) {
				TFPKMaster tempHero = hero.atkMaster;
				lsCallback[i] = delegate() {
					CalculateHarmMasterValue(tempHero);
				};
			}
			
			
		}
		
		// lsTargetPos and lsCallback line up by index: the weapon aimed at position i runs
		// callback i.
		base.SetLaunchMultiWeaponData(frameData, weapon, lsTargetPos, lsCallback);
	}
	
	protected override void LaunchFlowWeapon (int id)
	{
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		// Flow weapons choose the target and capture it exactly as LaunchSingleWeapon does; only
		// the base setter differs.
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject ;
		
		Vector3 targetPos = Vector3.zero;
		MoveCompleteCallback callback = null;
		
		if (null == hero.atkMaster) {
			targetPos = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint.position : hero.lsAtkTarget[0].bottomPoint.position;
			TFPKHero tempHero = hero.lsAtkTarget[0];
			callback = delegate() {
				CalculateHarmHeroValue(tempHero);
			};
			
		} else {
			targetPos = frameData.atkPoint == 0 ? hero.atkMaster.centerPoint.position : hero.atkMaster.bottomPoint.position;
			TFPKMaster tempHero = hero.atkMaster;
			callback = delegate() {
				CalculateHarmMasterValue(tempHero);
			};
		}
		
		base.SetLaunchFlowWeaponData(frameData, weapon, targetPos, callback);
	}
	
	protected override void LaunchSingleLineWeapon (int id)
	{
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject ;
		
		Transform target = null;
		MoveCompleteCallback callback = null;
		
		if (null == hero.atkMaster) {
			// Passes the Transform rather than a position, so the line can follow a moving target.
			target = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint : hero.lsAtkTarget[0].bottomPoint;
			TFPKHero tempHero = hero.lsAtkTarget[0];
			callback = delegate() {
				CalculateHarmHeroValue(tempHero);
			};
			
		} else {
			// The master branch likewise passes a Transform, chosen by atkPoint in the same way.
			target = frameData.atkPoint == 0 ? hero.atkMaster.centerPoint : hero.atkMaster.bottomPoint;
			TFPKMaster tempHero = hero.atkMaster;
			callback = delegate() {
				CalculateHarmMasterValue(tempHero);
			};
		}
		
		base.SetLaunchSingleLineWeaponData(frameData, weapon, target, callback);
		
	}
	
	protected override void LaunchLightningWeapon (int id)
	{
		if (!isCanLaunch(id)) {
			return;
		}
		FrameData frameData = hero.GetCurrentFrameData(id);
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject;
		int maxNbr = 0;
		Transform[] lsTargetTransform;
		MoveCompleteCallback[] lsCallback;
		if (null == hero.atkMaster) {
			// Same one-to-four clamp as LaunchMultiWeapon, but Transforms are collected instead of
			// positions, as in LaunchSingleLineWeapon; two heroes give maxNbr 2, two transforms
			// and two callbacks.
			maxNbr = Mathf.Clamp(hero.lsAtkTarget.Count, 1, 4);
			lsTargetTransform = new Transform[maxNbr];
			for (int i = 0; i < maxNbr; i++) {
				Transform target = null;
				target = frameData.atkPoint == 0 ? hero.lsAtkTarget[i].centerPoint : hero.lsAtkTarget[i].bottomPoint;
				lsTargetTransform[i] = target;
			}
			lsCallback = new MoveCompleteCallback[maxNbr];
			for (int i = 0; i < lsCallback.Length; i++) {
				TFPKHero tempHero = hero.lsAtkTarget[i];
				lsCallback[i] = delegate() {
					CalculateHarmHeroValue(tempHero);
				};
			}
		} else {
			maxNbr = 1;
			lsTargetTransform = new Transform[maxNbr];
			for (int i = 0; i < maxNbr; i++) {
				Transform target = null;
				target = frameData.atkPoint == 0 ? hero.atkMaster.centerPoint : hero.atkMaster.bottomPoint;
				lsTargetTransform[i] = target;
			}
			lsCallback = new MoveCompleteCallback[maxNbr];
			for (int i = 0; i < lsCallback.Length; i++) {
				TFPKMaster tempHero = hero.atkMaster;
				lsCallback[i] = delegate() {
					CalculateHarmMasterValue(tempHero);
				};
			}
		}
		// Transforms and callbacks share indexes, so callback i damages the target whose transform
		// is at index i.
		base.SetLaunchLightningWeaponData(frameData, weapon, lsTargetTransform, lsCallback);
	}
}
