/*
 * Drives one hero on a PK battlefield, where orient 1 is the player side and -1 the enemy side,
 * and orient picks which TFPKManager lists each step reads and writes. Start loads the hero's XML
 * data, parses its attack area, sets HP (carrying saved HP over in Riding combat), adds the launch
 * component and builds a combo animation controller. InitHeroData must run once a block is
 * assigned: it derives the lane from the block id and fills lsCheckAreaHero from the opposing
 * block grid. During combat, LateUpdate runs each frame and does one of three things: attack
 * listed targets, walk while scanning for heroes in range, or go for the opposing master once no
 * area heroes remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFPKHero : TFBaseHero, IHeroAnimtor
{
	public PKHeroData				tcpHeroData;
	
	protected TFPKHeroLaunch			atkLaunch;
	
	public	TFPKMaster				atkMaster;
	/// <summary>
	/// Heroes from lsCheckAreaHero that are ahead of this hero and within attackArea.x; while this
	/// list is non-empty, LateUpdate attacks instead of moving.
	/// </summary>
	public	List<TFPKHero>			lsAtkTarget = new List<TFPKHero>();
	/// <summary>
	/// Opposing heroes in this hero's lane band, filled by SetCheckAreaHero; entries that are null
	/// or end up behind this hero are removed.
	/// </summary>
	public	List<TFPKHero>			lsCheckAreaHero = new List<TFPKHero>();
	
	public	HeroChangeRatio			heroChangeRatio;

	protected	XHHeroXMLAttribute		heroXmlData;
	public		XHTowerSkill			heroSkillData;
	private		int						currentSkillLevel;
	public int CurrentSkillLevel
	{
		get { return currentSkillLevel; }
	}

	[HideInInspector]
	public int uiButtonIndex;
	[HideInInspector]
	public int orient;
	
	public TFHeroBlock block;
	/// <summary>
	/// Lane 0..2, set in InitHeroData as block.blockId / 3; e.g. blockId 7 gives lane 2. It keys
	/// the per-lane hero lists in TFPKManager.
	/// </summary>
	public int lineIndex;
	
	/// <summary>
	/// Position of this hero in its lane list; 0 is the front of the lane.
	/// </summary>
	protected int index;
	
	private int hpValue;
	protected bool isMove;
	
	protected UISlider hpSlider;
	
	protected bool isNullFront = true;
	
	/// <summary>
	/// The setter floors HP at zero (the clamp's max is the value itself, so there is no upper
	/// bound) and destroys the hero at zero; otherwise it shows the fraction of tcpHeroData.hp on
	/// hpSlider, so hpSlider must exist before the first set, as Start ensures.
	/// </summary>
	public int HPValue
	{
		get { return hpValue; }
		set 
		{
			hpValue = value;
			hpValue = Mathf.Clamp(hpValue, 0, hpValue);
			
			if (hpValue <= 0) {
				Object.Destroy(gameObject);
			} else {
				hpSlider.value = (float)hpValue / (float)tcpHeroData.hp;
			}
		}
	}
	
	protected override void Start()
	{
		scaleSize = 1;
		base.Start();
		
		heroChangeRatio = new HeroChangeRatio();
		
		heroXmlData = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(aniData.heroId);
		
		// pk_rang holds two integers joined by '_': x is the forward reach compared against world
		// x distance, and y sets how many lanes SetCheckAreaHero covers.
		string[] attackRange = heroXmlData.pk_rang.Split('_');
		tcpHeroData.attackArea = new Vector2(int.Parse(attackRange[0]), int.Parse(attackRange[1]));
		
		hpSlider = TFPKManager.instance.InstantiateBlood();
		// In Riding combat, saved HP is raised by addRate and capped at full HP; e.g. saved 400,
		// addRate 0.25 and max 600 give 500. A hero with no saved entry starts at full HP.
		if (TFPKManager.pkCombatType == TFPKManager.PKCombatType.Riding) {
			if (orient == 1) {
				if (Singleton<TcpPKHero>.instance.dicPlayerSaveHero.ContainsKey(tcpHeroData.heroId)) {
					int tempHp = Singleton<TcpPKHero>.instance.dicPlayerSaveHero[tcpHeroData.heroId].hp;
					tempHp = (int)(tempHp * (1 + Singleton<TcpPKHero>.instance.addRate));
					tempHp = Mathf.Clamp(tempHp, 0, tcpHeroData.hp);
					HPValue = tempHp;
				} else {
					HPValue = tcpHeroData.hp;
				}
			} else if (orient == -1) {
				if (Singleton<TcpPKHero>.instance.dicEnemySaveHero.ContainsKey(tcpHeroData.heroId)) {
					int tempHp = Singleton<TcpPKHero>.instance.dicEnemySaveHero[tcpHeroData.heroId].hp;
					tempHp = (int)(tempHp * (1 + Singleton<TcpPKHero>.instance.addRate));
					tempHp = Mathf.Clamp(tempHp, 0, tcpHeroData.hp);
					HPValue = tempHp;
				} else {
					HPValue = tcpHeroData.hp;
				}
			}
		} else {
			HPValue = tcpHeroData.hp;
		}
		
		atkLaunch = gameObject.AddComponent<TFPKHeroLaunch>();
		
		// Only player-side heroes get the PK collider set up.
		if (orient == 1) SetPKBoxCollider();
		
		// Clip events are bound once per hero id and shared by every instance of that id;
		// isBinding marks the id as done, so later spawns skip the binding.
		if (TFPKManager.instance.dicHeroClipEvent.ContainsKey(aniData.heroId) 
			&& TFPKManager.instance.dicHeroClipEvent[aniData.heroId].isBinding == false)
		{
			TFCharacter.SetHeroClipEvent(aniData.heroId, TFPKManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent, aniData.lsAnimationClip);
			TFPKManager.instance.dicHeroClipEvent[aniData.heroId].isBinding = true;
		}

		SetAnimatorControl();
	}
	
	void OnMouseDown()
	{
		// Dragging works only outside combat.
		if (TFPKManager.instance.isCombatState) return;
		
			TFDragPKHero t_drag = TFDragPKHero.CreateDragInstance(gameObject);
			t_drag.OnClickCharaDrag(this);
			SetMaxHeroDepth();
	}
	
	void LateUpdate()
	{
		// Nothing runs until combat has started and Start has built heroCtrl.
		if (TFPKManager.instance.isCombatState == false || heroCtrl == null) return;
		heroCtrl.CheckAnimation();
		// Heroes in the lane band come first; the opposing master is considered only when that
		// list is empty. Once lsAtkTarget or atkMaster is set, the hero stops moving and attacks.
		if (lsCheckAreaHero.Count > 0)
		{
			if (lsAtkTarget.Count > 0) {
				CheckNullTarget();
				heroCtrl.StartAttack();
			} else {
				CheckMove();
				CheckAttackTarget();
			}
		}
		else if (lsCheckAreaHero.Count <= 0)
		{
			if (null != atkMaster) { 
				heroCtrl.StartAttack();
			} else {
				CheckMove();
				CheckAttackMaster();
			}
		}
	}
	
	public void SetAnimatorControl()
	{
		heroCtrl = new TFBrokenComboCtrl();
		heroCtrl.SetAnimator(gameObject.GetComponent<Animator>());
		
		// 绑定
		heroCtrl.normalAttackCallback = AttackTarget;
		heroCtrl.maxAttackCallback = ClearAttackEnergy;
		
		// One combo stage for each skill-level entry beyond the first; e.g. three entries give a
		// max motion of 2.
		int combinativeTimes = tcpHeroData.dicSkillLevel.Count - 1;
		heroCtrl.SetMaxMotion(combinativeTimes);
		
		// The interval shrinks as speed nears speed_para and is then clamped to [1, 3.5]; e.g.
		// speed 0 with int_speed 4 gives 4, which is clamped to 3.5.
		float interval = (1f - tcpHeroData.speed / TFGameManager.instance.baseData.speed_para) * heroXmlData.int_speed;
		interval = Mathf.Clamp(interval, 1f, 3.5f);
		heroCtrl.SetAttackInterval(interval);
	}

	public void SetSkillData()
	{
		// CurrentHitId is a 1-based index into heroTowerSkillList; an id with no skill level
		// leaves the previous skill data in place.
		if (CurrentHitId > 0 && tcpHeroData.dicSkillLevel.ContainsKey(CurrentHitId)) 
		{
			currentSkillLevel = tcpHeroData.dicSkillLevel[CurrentHitId];
			int towerSkillId = heroXmlData.heroTowerSkillList[CurrentHitId - 1];
			heroSkillData = XHHeroXMLDataManage.Instance.GetTowerSkillData(towerSkillId);
		}
	}

	/// <summary>
	/// Returns the motion event of the current clip whose frame index equals id; it returns null
	/// when there is no controller, no events for the clip, or no match.
	/// </summary>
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
	
	/// <summary>
	/// Drops heroes destroyed since they were listed, which Unity reports as null, from both lists.
	/// </summary>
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
	
	public void InitHeroData()
	{
		// Blocks are numbered three per lane, so blockId / 3 is the lane.
		lineIndex = block.blockId/3;
		if (orient == 1) {
			Object.Destroy(gameObject.GetComponent<BoxCollider2D>());
		}
		
		SetCheckAreaHero();
	}

	private void AttackTarget()
	{
		// Each normal hit adds energy_arg to the attack energy, and maxAttackCallback clears it.
		AddAttackEnergy(heroXmlData.energy_arg);
	}

	private void SetCheckAreaHero()
	{
		// Block key = lane * 3 + slot, visiting slots 2 to 0; e.g. lane 1, slot 2 is key 5.
		// attackArea.y > 1 adds the adjacent lane(s), and y > 2 lets an edge lane reach the lane
		// two away.
		for (int i = 2; i >= 0; i--)
		{
			if (lineIndex == 0) {
				int key = lineIndex * 3 + i;
				AddCheckAreaHero(key);
				
				if (tcpHeroData.attackArea.y > 1) {
					int key_1 = (lineIndex + 1) * 3 + i;
					AddCheckAreaHero(key_1);
				}
				if (tcpHeroData.attackArea.y > 2) {
					int key_2 = (lineIndex + 2) * 3 + i;
					AddCheckAreaHero(key_2);
				}
			} else if (lineIndex == 1) {
				int key = lineIndex * 3 + i;
				AddCheckAreaHero(key);
				if (tcpHeroData.attackArea.y > 1) {
					int key_1 = (lineIndex - 1) * 3 + i;
					AddCheckAreaHero(key_1);
					int key_2 = (lineIndex + 1) * 3 + i;
					AddCheckAreaHero(key_2);
				}
			} else if (lineIndex == 2) {
				int key = lineIndex * 3 + i;
				AddCheckAreaHero(key);
				if (tcpHeroData.attackArea.y > 1) {
					int key_1 = (lineIndex - 1) * 3 + i;
					AddCheckAreaHero(key_1);
				}
				if (tcpHeroData.attackArea.y > 2) {
					int key_2 = (lineIndex - 2) * 3 + i;
					AddCheckAreaHero(key_2);
				}
			}
		}
	}
	
	private void AddCheckAreaHero(int id)
	{
		if (orient == 1) {
			// Player heroes scan the enemy grid and enemy heroes the player grid; empty blocks and
			// heroes already listed are skipped.
			if (null != TFPKManager.instance.lsEnemyBlockInside[id].chara && !lsCheckAreaHero.Contains(TFPKManager.instance.lsEnemyBlockInside[id].chara)) { 
				lsCheckAreaHero.Add(TFPKManager.instance.lsEnemyBlockInside[id].chara);
			}
		} else if (orient == -1) {
			if (null != TFPKManager.instance.lsPlayerBlockInside[id].chara && !lsCheckAreaHero.Contains(TFPKManager.instance.lsPlayerBlockInside[id].chara)) { 
				lsCheckAreaHero.Add(TFPKManager.instance.lsPlayerBlockInside[id].chara);
			}
		}
	}
	
	/// <summary>
	/// Heroes ahead within attackArea.x become targets. A hero found behind is removed and the scan
	/// stops for this frame, then resumes on the next one.
	/// </summary>
	private void CheckAttackTarget()
	{
		for (int i = 0; i < lsCheckAreaHero.Count; i++)
		{
			if (null != lsCheckAreaHero[i])
			{
				if (orient == 1) {
					if (lsCheckAreaHero[i].transform.position.x > this.transform.position.x) {
						if (lsCheckAreaHero[i].transform.position.x - this.transform.position.x <= tcpHeroData.attackArea.x && 
						    !lsAtkTarget.Contains(lsCheckAreaHero[i]))  
						{
							lsAtkTarget.Add(lsCheckAreaHero[i]);
						}
					} else {
						lsCheckAreaHero.RemoveAt(i);
						break;
					}
				} else if (orient == -1) {
					if (lsCheckAreaHero[i].transform.position.x < this.transform.position.x) {
						if (this.transform.position.x - lsCheckAreaHero[i].transform.position.x <= tcpHeroData.attackArea.x && 
						    !lsAtkTarget.Contains(lsCheckAreaHero[i]))
						{
							lsAtkTarget.Add(lsCheckAreaHero[i]);
						}
					} else {
						lsCheckAreaHero.RemoveAt(i);
						break;
					}
				}
			} else {
				lsCheckAreaHero.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Called only while the lane band is empty; it sets atkMaster when the opposing master is
	/// within attackArea.x, and LateUpdate then attacks it.
	/// </summary>
	private void CheckAttackMaster()
	{
		if (orient == 1) {
			if (null != TFPKManager.instance.enemyMaster) {
				if (TFPKManager.instance.enemyMaster.transform.position.x - this.transform.position.x <= tcpHeroData.attackArea.x) {
					atkMaster = TFPKManager.instance.enemyMaster;
				}
			}
		} else if (orient == -1) {
			if (null != TFPKManager.instance.playerMaster) {
				if (this.transform.position.x - TFPKManager.instance.playerMaster.transform.position.x <= tcpHeroData.attackArea.x) {
					atkMaster = TFPKManager.instance.playerMaster;
				}
			}
		}
	}
	
	/// <summary>
	/// The hero translates only while the current clip is "walk", and the HP bar is moved to follow
	/// topPoint.
	/// </summary>
	private void CheckMove()
	{
		GetBetweenDistance();
		if (isMove) {
			heroCtrl.StartWalk();
			if (heroCtrl.GetCurrentClipName() == "walk") {
				transform.Translate(Vector3.right * tcpHeroData.moveSpeed * Time.deltaTime, Space.Self);
			}
			if (null != hpSlider) {
				hpSlider.transform.position = TFGlobal.WorldToUIPostion(topPoint.position);
			}
		} else {
			heroCtrl.StartIdle();
		}
	}
	
	/// <summary>
	/// Keeps spacing within a lane: the front hero always walks, and each other hero walks only
	/// while it is more than 1.1 units from the hero before it in the lane list; e.g. a gap of 1.5
	/// walks and 1.0 stands idle.
	/// </summary>
	private void GetBetweenDistance()
	{
		if (orient == 1) {
			index = TFPKManager.instance.dicLsPlayHero[lineIndex].IndexOf(this);
		} else if (orient == -1) {
			index = TFPKManager.instance.dicLsEnemyHero[lineIndex].IndexOf(this);
		}
		
		if (index == 0) {
			isMove = true;
			return;
		}
		
		if (orient == 1) {
			if (Mathf.Abs(TFPKManager.instance.dicLsPlayHero[lineIndex][index - 1].transform.position.x - 
				this.transform.position.x) > 1.1f) {
				isMove = true;
			} else {
				isMove = false;
			}
		} else if (orient == -1) {
			if (Mathf.Abs(TFPKManager.instance.dicLsEnemyHero[lineIndex][index - 1].transform.position.x - 
				this.transform.position.x) > 1.1f) {
				isMove = true;
			} else {
				isMove = false;
			}
		}
	}

	void OnDestroy()
	{
		// Skips cleanup when TFPKManager.instance is already gone.
		if (null == TFPKManager.instance) return;
		
		if (null != hpSlider) Object.Destroy(hpSlider.gameObject);
		
		if (orient == 1)
		{
			// The hero is removed from its lane and counted as dead only if its lane is
			// registered.
			if (TFPKManager.instance.dicLsPlayHero.ContainsKey(lineIndex)) {
				TFPKManager.instance.dicLsPlayHero[lineIndex].Remove(this);
				TFPKManager.instance.playerDieCount++;
			}

			// The check runs only during combat.
			if (TFPKManager.instance.isCombatState && IsAllHeroDie()) TFPKCombatPanel.instance.SetFailResult();
		}
		else if (orient == -1)
		{
			if (TFPKManager.instance.dicLsEnemyHero.ContainsKey(lineIndex)) {
				TFPKManager.instance.dicLsEnemyHero[lineIndex].Remove(this);
				TFPKManager.instance.enemyDieCount++;
			}
			
			if (TFPKManager.instance.isCombatState && IsAllHeroDie()) TFPKCombatPanel.instance.SetFailResult();
		}

		atkLaunch.ClearEffect();
	}
	
	/// <summary>
	/// True only when both sides' death counts equal their registered hero counts.
	/// </summary>
	private bool IsAllHeroDie()
	{
		if (TFPKManager.instance.playerDieCount == TFPKManager.instance.dicPlayerHero.Count &&
		    TFPKManager.instance.enemyDieCount == TFPKManager.instance.dicEnemyHero.Count)
		{
			return true;
		}
		
		return false;
	}
}
