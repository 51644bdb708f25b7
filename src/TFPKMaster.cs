/*
 * Drives a side's master in PK combat; it never moves and attacks opposing heroes that come within
 * its reach. Start loads master XML data, parses the reach, sets full HP, adds TFPKMasterLaunch,
 * attaches wing and weapon visuals when their ids are non-zero, binds clip events once per id and
 * builds a TFMasterCtrl. SetCheckAreaHero must be called to fill lsCheckAreaHero from the nine
 * opposing blocks before LateUpdate can find any targets. HP reaching zero ends the battle: a
 * master with orient 1 reports failure, and any other a win.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFPKMaster : TFBaseHero, IHeroAnimtor
{
	public PKMasterData					tcpHeroData;

	public	List<TFPKHero>				lsAtkTarget = new List<TFPKHero>();
	public	List<TFPKHero>				lsCheckAreaHero = new List<TFPKHero>();
	
	public	HeroChangeRatio				heroChangeRatio;

	protected XHHeroXMLAttribute		heroXmlData;
	public XHTowerSkill					heroSkillData;
	
	private	int							currentSkillLevel;
	public int CurrentSkillLevel
	{
		get { return currentSkillLevel; }
	}

	public int							orient;

	public UISlider						hpSlider;

	/// <summary>
	/// Parsed from pk_rang as "x_y"; only x, the forward reach, is read.
	/// </summary>
	private UnityEngine.Vector2			attackArea;
	
	private int hpValue;
	/// <summary>
	/// At zero or below, the setter empties the bar, reports the result and destroys the master.
	/// Unlike TFPKHero, the stored value is not floored at zero.
	/// </summary>
	public int HPValue
	{
		get { return hpValue; }
		set 
		{
			hpValue = value;
			
			if (hpValue <= 0) {
				hpSlider.value = 0;
				if (orient == 1) {
					TFPKCombatPanel.instance.SetFailResult();
				} else {
					TFPKCombatPanel.instance.SetWinResult();
				}
				Object.Destroy(gameObject);
			} else {
				hpSlider.value = (float)hpValue / (float)tcpHeroData.hp;
			}
		}
	}
	
	protected override void Start()
	{
		scaleSize = 1f;
		base.Start();
		
		heroXmlData = XHMasterXmlDataManage.Instance.GetMasterDataById(aniData.heroId);
		
		heroChangeRatio = new HeroChangeRatio();
		
		string[] attackRange = heroXmlData.pk_rang.Split('_');
		attackArea = new Vector2(int.Parse(attackRange[0]), int.Parse(attackRange[1]));
		
		HPValue = tcpHeroData.hp;
		
		gameObject.AddComponent<TFPKMasterLaunch>();

		if (tcpHeroData.wingAttr.id != 0) {
			var masData = XHMasterXmlDataManage.Instance.GetMasterWingData(
				tcpHeroData.wingAttr.id, tcpHeroData.wingAttr.color);
			TFCharacter.SetMasterWing(gameObject, masData.iconId);
		}

		if (tcpHeroData.weaponAttr.id != 0) {
			var masData = XHMasterXmlDataManage.Instance.GetArtifactByColorID(
				tcpHeroData.weaponAttr.color, tcpHeroData.weaponAttr.id);
			TFCharacter.SetMasterWeapon(tcpHeroData.heroId, gameObject, masData.iconId);
		}
		
		if (TFPKManager.instance.dicHeroClipEvent.ContainsKey(aniData.heroId) 
			&& TFPKManager.instance.dicHeroClipEvent[aniData.heroId].isBinding == false)
		{
			TFCharacter.SetHeroClipEvent(aniData.heroId, TFPKManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent, aniData.lsAnimationClip);
			TFPKManager.instance.dicHeroClipEvent[aniData.heroId].isBinding = true;
		}
		
		SetAnimatorControl();
	}

	void LateUpdate()
	{
		if (TFPKManager.instance.isCombatState == false || heroCtrl == null) return;

		heroCtrl.CheckAnimation();

		// With targets the master attacks; without them it scans and stops attacking. Targets stay
		// listed until they are destroyed.
		if (lsAtkTarget.Count > 0) {
			CheckNullTarget();
			heroCtrl.StartAttack();
		} else {
			CheckAttackTarget();
			heroCtrl.StopAttack();
		}
	}
	
	public void SetAnimatorControl()
	{
		heroCtrl = new TFMasterCtrl();
		heroCtrl.SetAnimator(gameObject.GetComponent<Animator>());
		
		// 设置连击技编号
		int combinativeTimes = 1;
		heroCtrl.SetMaxMotion(combinativeTimes);

		// Same interval formula as TFPKHero, clamped to [1, 3.5].
		float t_inter = (1f - tcpHeroData.speed / TFGameManager.instance.baseData.speed_para) * heroXmlData.int_speed;
		t_inter = Mathf.Clamp(t_inter, 1f, 3.5f);
		heroCtrl.SetAttackInterval(t_inter);
	}

	public void SetSkillData()
	{
		// There is no ContainsKey check here, so CurrentHitId must be a key of dicSkillLevel.
		if (CurrentHitId > 0) 
		{
			currentSkillLevel = tcpHeroData.dicSkillLevel[CurrentHitId];
			int towerSkillId = heroXmlData.heroTowerSkillList[CurrentHitId - 1];
			heroSkillData = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(towerSkillId);
		}
	}
	
	public FrameData GetCurrentFrameData(int id)
	{
		if (null == heroCtrl) return null;

		string nowClipName = heroCtrl.GetCurrentClipName();
		if (TFPKManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent.ContainsKey(nowClipName)) {
			foreach (var var in TFPKManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent[nowClipName]) {
				if (var.curFrameIndex == id) {
					return var;
				}
			}
		}

		return null;
	}
	
	public void CheckNullTarget()
	{
		for (int i = 0; i < lsCheckAreaHero.Count; i++)
		{
			if (null == lsCheckAreaHero[i]) lsCheckAreaHero.RemoveAt(i);
		}
		
		for (int i = 0; i < lsAtkTarget.Count; i++)
		{
			if (null == lsAtkTarget[i]) lsAtkTarget.RemoveAt(i);
		}
	}

	public void SetCheckAreaHero()
	{
		// Visits all nine opposing blocks in the order 5, 8, 2, 4, 7, 1, 3, 6, 0, which sets the
		// order of lsCheckAreaHero.
		for (int i = 2; i >= 0; i--)
		{
			int key_1 = 3 + i;
			AddCheckAreaHero(key_1);
			
			int key_2 = 6 + i;
			AddCheckAreaHero(key_2);
			
			int key_3 = 0 + i;
			AddCheckAreaHero(key_3);
		}
	}
	
	private void AddCheckAreaHero(int id)
	{
		if (orient == 1) {
			if (null != TFPKManager.instance.lsEnemyBlockInside[id].chara && !lsCheckAreaHero.Contains(TFPKManager.instance.lsEnemyBlockInside[id].chara)) { 
				lsCheckAreaHero.Add(TFPKManager.instance.lsEnemyBlockInside[id].chara);
			}
		} else if (orient == -1) {
			if (null != TFPKManager.instance.lsPlayerBlockInside[id].chara && !lsCheckAreaHero.Contains(TFPKManager.instance.lsPlayerBlockInside[id].chara)) { 
				lsCheckAreaHero.Add(TFPKManager.instance.lsPlayerBlockInside[id].chara);
			}
		}
	}
	
	private void AddAttackHero(TFPKHero hero)
	{
		if (!lsAtkTarget.Contains(hero)) {
			lsAtkTarget.Add(hero);
		}
	}
	
	private void CheckAttackTarget()
	{
		// There is no ahead check: any hero whose x difference is at most attackArea.x counts,
		// including one already past the master. Null entries are skipped, not removed.
		for (int i = 0; i < lsCheckAreaHero.Count; i++)
		{
			if (null != lsCheckAreaHero[i])
			{
				if (orient == 1) {
					if (lsCheckAreaHero[i].transform.position.x - this.transform.position.x <= attackArea.x && 
					    !lsAtkTarget.Contains(lsCheckAreaHero[i]))  
					{
						lsAtkTarget.Add(lsCheckAreaHero[i]);
					}
				} else if (orient == -1) {
					if (this.transform.position.x - lsCheckAreaHero[i].transform.position.x <= attackArea.x && 
					    !lsAtkTarget.Contains(lsCheckAreaHero[i])) 
					{
						lsAtkTarget.Add(lsCheckAreaHero[i]);
					}
				}
			}
		}
	}
	
	void OnDrawGizmosSelected()
	{
	}
}
