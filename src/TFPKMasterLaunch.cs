/*
 * Plays the sounds, effects, camera shakes and projectiles of a TFPKMaster's attack frames, with
 * each looked up by id through GetCurrentFrameData. Start must run first to set the effect parent
 * and fetch the TFPKMaster on the same object. Except for ShakeCamera, each entry point returns
 * early unless isCanLaunch finds frame data and a first attack target. A projectile's arrival
 * resolves hit, crit and damage through TFPKMasterHarmHero.
 */
using UnityEngine;

public class TFPKMasterLaunch : TFBaseLaunch {

	private TFPKMaster hero;
	
	// Use this for initialization
	void Start () {
		SetEffectParent(TFPKManager.instance.EffectParent);
		
		hero = GetComponent<TFPKMaster>();
	}
	
	protected override bool isCanLaunch (int id)
	{
		if (null == hero.GetCurrentFrameData(id)) {
			return false;
		}
		
		// This class uses only the first entry of lsAtkTarget, so an empty list or a null first
		// entry blocks launching.
		if (hero.lsAtkTarget.Count <= 0 || null == hero.lsAtkTarget[0]) {
			return false;
		}
		
		return true;
	}
	
	private void CalculateHarmValue (TFPKHero atkHero) {
		if (null == atkHero) {
			return;
		}
		
		TFPKMasterHarmHero masterHarm = new TFPKMasterHarmHero(hero, atkHero);
		if (masterHarm.IsHitTarget()) {
			if (masterHarm.IsCritical()) {
				TFPKManager.instance.InstantiateBloodLabel2(atkHero.topPoint.position, ((int)masterHarm.HarmValue).ToString(), TFPKManager.BloodLabel.TextType.Crit);
			} else {
				TFPKManager.instance.InstantiateBloodLabel1(atkHero.topPoint.position, ((int)masterHarm.HarmValue).ToString());
			}
			// HP drops by the damage truncated to int, the same number the label shows; a miss
			// leaves HP unchanged.
			atkHero.HPValue -= (int)masterHarm.HarmValue;
		} else {
			TFPKManager.instance.InstantiateBloodLabel2(atkHero.topPoint.position, string.Empty, TFPKManager.BloodLabel.TextType.Miss);
		}
	}
	
	//===================== Private Class Method ======================= //
	
	protected override void CreateDamageEffect (Vector3 atkPos, FrameData frameData)
	{
		GameObject target = TFPKManager.instance.dicPfbEffect[frameData.hurtId] as GameObject ;
		SetDamageEffectData(frameData, target, atkPos);
	}
	
	protected override void PlayMusic (int id)
	{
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
		
		if (false == TFPKManager.instance.dicPfbEffect.ContainsKey(frameData.id)) {
			Debug.LogWarning(frameData.id + "/" + frameData.functionName);
			return;
		}
		
		if (null == hero.lsAtkTarget[0]) {
			return;
		}
		
		GameObject target = TFGlobal.InstantiateTarget(TFPKManager.instance.dicPfbEffect[frameData.id], effectParent);
		Vector3 atkPos = hero.lsAtkTarget[0].bottomPoint.position;
		SetPlayEffectData(frameData, target, atkPos);
	}
	
	protected override void ShakeCamera (int id)
	{
		FrameData frameData = hero.GetCurrentFrameData(id);
		if (frameData == null) {
			return;
		}
		
		// offsetPos supplies the shake settings: x cast to int, with y and z passed unchanged.
		TFShake.ShakeCamera(TFShake.ShakeDirection.Free, (int)frameData.offsetPos.x, frameData.offsetPos.y, frameData.offsetPos.z);
	}
	
	protected override void LaunchSingleWeapon(int id) {
		if (false == isCanLaunch(id)) {
			return;
		}
		
		FrameData frameData = hero.GetCurrentFrameData(id);
		
		GameObject weapon = TFPKManager.instance.dicPfbEffect[frameData.id] as GameObject ;
		
		Vector3 targetPos = Vector3.zero;
		// atkPoint 0 aims at the target's center point; any other value aims at its bottom point.
		if (0 == frameData.atkPoint) {
			targetPos = hero.lsAtkTarget[0].centerPoint.position;
		} else {
			targetPos = hero.lsAtkTarget[0].bottomPoint.position;
		}
		// The callback captures this local, so damage lands on the hero targeted at launch even if
		// lsAtkTarget changes before the weapon arrives.
		TFPKHero tempHero = hero.lsAtkTarget[0];
		MoveCompleteCallback callback = delegate() {
			CalculateHarmValue(tempHero);
		};
		
		base.SetLaunchSingleWeaponData(frameData, weapon, targetPos, callback);
	}
}
