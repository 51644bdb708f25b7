/*
 * Drives a hero or master detail panel through its server requests: fetch, one-key equip, star
 * upgrade, advancement and skill upgrade. Each request picks an action code and serverModel by
 * roleType, registers a handler under that code, and sends the action and role id via
 * ValteTra.SendData(act, ...). Handlers check the reply with ReceieveResult, parse a new
 * XHHeroAttribute, update the data manager, set roleState and call HeroMessage to redraw. Because
 * action and serverModel are shared fields, each reply is checked against the most recent
 * request's model. heroState 0 means unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class XHRoleElementBase : XHRolePanelBase
{

	public static XHRoleElementBase Instance;
	private Transform advancedPanel;//进阶界面

	protected string roleIdkey;//武将Key，使用个脚本均需声明
	/// <summary>
	/// Endpoint passed to ValteTra.SendData. It is not assigned here, so subclasses must set it
	/// along with roleIdkey.
	/// </summary>
	protected string act;
	/// <summary>
	/// Action code of the latest request; its reply handler is registered under the same code.
	/// </summary>
	protected string action;
	protected XHServerModel serverModel;
	private GameObject effectSkillPrefab;
	private GameObject effectAdvancedPrefab;

	/// <summary>
	/// 请求武将数据
	/// </summary>
	protected override void RequestSingleRole()
	{
		// The artifact tab opens its own panel and sends nothing. A locked master only calls the
		// MasterNoUnlock hook.
		if(btnType == XHHeroBtnType.Artifact)
		{
			ArtifactPanel();
		}
		else
		{
			if(roleType == XHRoleType.Master && heroAttribute.heroState!=0)
			{
				MasterNoUnlock();
				return;
			}
			Dictionary <string,object> dic = new Dictionary<string, object>();
			if(roleType == XHRoleType.Hero)
			{
				action = "act_6003";
				serverModel = XHServerModel.HeroSingle;
			}
			else
			{
				action = "act_9003";
				serverModel = XHServerModel.MasterSingle;
			}
			dic.Add("action",action);
			dic.Add(roleIdkey,heroAttribute.heroXml.heroID);
			
			ValteTra.RegisterReceiveEvent(action,new ValteTra.ReceiveDelegate(ReceieveSingleHeroMesg));
			ValteTra.SendData(act,dic);
		}
	}
	private void ReceieveSingleHeroMesg(string mesg)
	{
		// Unlike the other handlers, this one only replaces heroAttribute and redraws; the data
		// manager is not updated.
		if(ReceieveResult(mesg,serverModel))
		{
			XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg,XHHeroModel.SingSkill,roleType);
			heroAttribute = hero;
			HeroMessage();
		}
	}
	/// <summary>
	/// Empty hook for subclasses, called instead of a fetch when a master is still locked.
	/// </summary>
	protected virtual void MasterNoUnlock()
	{

	}



	protected override void AKeyEquipEvent()
	{
		if(heroAttribute.heroState == 0)
		{
			if(roleType == XHRoleType.Hero)
			{
				action = "act_6011";
				serverModel = XHServerModel.HeroWearEquip;
			}
			else
			{
				action = "act_9011";
				serverModel = XHServerModel.MasterWearEquip;
			}
			Dictionary <string,object> dic = new Dictionary<string, object>();
			dic.Add("action",action);
			dic.Add(roleIdkey,heroAttribute.heroXml.heroID);
			// Heroes also carry an extra field added by XHServerCommData.AddField, which returns
			// the dictionary to use from then on.
			if(roleType == XHRoleType.Hero)
			{
				dic = XHServerCommData.AddField(dic,"7-3.0");
			}
			ValteTra.RegisterReceiveEvent(action,new ValteTra.ReceiveDelegate(ReceieveAKeyWearEquipMesg));
			ValteTra.SendData(act,dic);
		}
		else
		{
			RoleUnlockRemind();
		}
	}

	/// <summary>
	/// 武将未解锁提示
	/// </summary>
	private void RoleUnlockRemind()
	{
		if(roleType == XHRoleType.Hero)
		{
			XHUIViewPublicFunction.LoadRemind("武将未解锁");
		}
		else
		{
			XHUIViewPublicFunction.LoadRemind("主公未解锁");
		}
	}

	protected void ReceieveAKeyWearEquipMesg(string mesg)
	{
		if(ReceieveResult(mesg,serverModel))
		{
			XHScenePanelManager.instance.AddAudio("zhuangbeichuanshang");
			XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg,XHHeroModel.SingSkill,roleType);

			XHHeroDataManage.Instance.UpdateHeroData(hero);

			// roleState marks this as a full-equip update and is set before HeroMessage runs.
			roleState = XHSingleHeroState.UpdateAllEquip;

			heroAttribute = hero;
			HeroMessage();
		}
	}

	/// <summary>
	/// 一键强化 装备上阵
	/// </summary>
	protected override void WearEquipSuccessed(XHHeroAttribute hero)
	{
		XHHeroDataManage.Instance.UpdateHeroData(hero);
		// Same path as the one-key handler, but marked as a single-equip update.
		roleState = XHSingleHeroState.UpdateSingleEquip;
		
		heroAttribute = hero;
		HeroMessage();
	}
	
	protected override void ChipEquip(List<XHHeroServerWearEquip> equipList)
	{
		int _length = equipList.Count;
		// wearList is cleared and refilled in place, so other holders of the same list see the new
		// equipment. The slot widgets under itemPath are reset before being filled again.
		heroAttribute.wearList.Clear();
		for(int i = 0;i<_length;i++)
		{
			heroAttribute.wearList.Add(equipList[i]);
		}
		XHHeroDataManage.Instance.UpdateHeroData(heroAttribute);

		string itemPath = "MainElement/PanelType/OnePanel/EquipList/Equip_";
		XHHeroPublicFunction.Instance.RestoreEquipElement(transform,itemPath);
		XHHeroPublicFunction.Instance.FillEquipElement(transform,heroAttribute,itemPath,roleType);
	}

	/// <summary>
	/// 武将星级提升
	/// </summary>
	protected override void StarEvent()
	{
		if(heroAttribute.heroState == 0)
		{
			// Input is blocked while the request is out. The reply handler releases it in the
			// reward panel callback on success, or directly on failure.
			XHScenePanelManager.instance.LoadBoxcollider(true);
			if(roleType == XHRoleType.Hero)
			{
				action = "act_6004";
				serverModel = XHServerModel.HeroStar;
			}
			else
			{
				action = "act_9004";
				serverModel = XHServerModel.MasterStar;
			}
			Dictionary <string,object> dic = new Dictionary<string, object>();
			dic.Add("action",action);
			// The id is sent as a string here, while the other requests pass heroID unconverted.
			dic.Add(roleIdkey,heroAttribute.heroXml.heroID.ToString());
			ValteTra.RegisterReceiveEvent(action,new ValteTra.ReceiveDelegate(ReceieveHeroStarMesg));
			ValteTra.SendData(act,dic);
		}
		else
		{
			RoleUnlockRemind();
		}
	}

	private void ReceieveHeroStarMesg(string mesg)
	{
		if(ReceieveResult(mesg,serverModel))
		{
			XHScenePanelManager.instance.AddAudio("wujiangshengxing");
			// Stats for the current star are read before heroAttribute is replaced, and again for
			// the new star afterwards. This gives attack, defense and HP as three lines for the
			// before and after columns.
			int _star = heroAttribute.heroXml.heroStar;
			int _id = heroAttribute.heroXml.heroID;
			XHHeroXMLStar _starData = null;
			if(roleType == XHRoleType.Hero)
			{
				_starData = XHHeroXMLDataManage.Instance. GetHeroStarDataByStar(_id,_star);
			}
			else
			{
				_starData = XHMasterXmlDataManage.Instance.GetMasterStarDataByStar(_id,_star);
			}
			string before = _starData.heroArgAttk + "\n" + _starData.heroArgDefense + "\n" + _starData.heroArgHP;


			roleState = XHSingleHeroState.UpdateStar;
			XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg,XHHeroModel.SingSkill,roleType);

			XHHeroDataManage.Instance.UpdateHeroData(hero);
			heroAttribute = hero;
			HeroMessage();
			_star = heroAttribute.heroXml.heroStar;
			_id = heroAttribute.heroXml.heroID;
			XHHeroXMLStar _starDataNext = null;
			if(roleType == XHRoleType.Hero)
			{
				_starDataNext = XHHeroXMLDataManage.Instance. GetHeroStarDataByStar(_id,_star);
			}
			else
			{
				_starDataNext = XHMasterXmlDataManage.Instance.GetMasterStarDataByStar(_id,_star);
			}
			string next = _starDataNext.heroArgAttk + "\n" + _starDataNext.heroArgDefense + "\n" + _starDataNext.heroArgHP;

			// The callback is assigned before FillHero is called. When it runs with the panel
			// root, it keeps that root in advancedPanel for UIButtonHandle, releases input, fills
			// the before and after stats, and starts the star tween.
			XHRewardFunction.Instance.rewardHeroPanel = (Transform root)=>{
				advancedPanel = root;
				
				XHScenePanelManager.instance.LoadBoxcollider(false);
				XHPublicFunction.SetUILabelContentPath(root,"Hero/Value",before);
				XHPublicFunction.SetUILabelContentPath(root,"Hero/ValueTwo",next);
				
				StartCoroutine(XHUIViewPublicFunction.SetStarTweenAnimation(advancedPanel));
			};
			XHRewardFunction.Instance.FillHero(new Vector3(14,70,2),hero.heroXml,transform,UIButtonHandle,XHAdvancedButtonEvent,"HeroUpgroundStar");

		}
		else
		{
			XHScenePanelManager.instance.LoadBoxcollider(false);
			// On failure a source panel is opened. UpdateSource is subscribed first so the role
			// can be refetched when that panel reports back.
			XHDelegateListen.performOpenFinsh+=UpdateSource;
			if(roleType == XHRoleType.Hero)
			{
				XHUIViewPublicFunction.LoadSourcePanel(null,XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(heroAttribute.heroXml.heroID),31,heroAttribute.heroXml.heroID);
			}
			else
			{
				XHUIViewPublicFunction.LoadSourcePanel(null,XHMasterXmlDataManage.Instance.GetMasterDataById(heroAttribute.heroXml.heroID),81,heroAttribute.heroXml.heroID);
			}
		}

	}
	private void UpdateSource(bool isUpdate)
	{
		// Refetches only when a change is reported, and unsubscribes either way, so the handler
		// runs once per failure.
		if(isUpdate)
		{
			RequestSingleRole();
		}
		XHDelegateListen.performOpenFinsh-=UpdateSource;
	}


	/// <summary>
	/// 武将阶级提升
	/// </summary>
	protected override void RoleAdvance()
	{
		if(heroAttribute.heroState == 0)
		{
			if(roleType == XHRoleType.Hero)
			{
				action = "act_6005";
				serverModel = XHServerModel.HeroColor;
			}
			else
			{
				action = "act_9005";
				serverModel = XHServerModel.MasterColor;
			}
			
			Dictionary <string,object> dic = new Dictionary<string, object>();
			dic.Add("action",action);
			dic.Add(roleIdkey,heroAttribute.heroXml.heroID);
			if(roleType == XHRoleType.Hero)
			{
			dic = XHServerCommData.AddField(dic,"7-4.0");
			}
			ValteTra.RegisterReceiveEvent(action,new ValteTra.ReceiveDelegate(ReceieveAdvanceHeroMesg));
			ValteTra.SendData(act,dic);
		}
		else
		{
			RoleUnlockRemind();
		}
	}

	protected void ReceieveAdvanceHeroMesg(string mesg)
	{
		// Success blocks input and plays the advancement effect; the result panel is filled later
		// by WaitAdvancedPanel.
		if(ReceieveResult(mesg,XHServerModel.HeroColor))
		{
			XHScenePanelManager.instance.AddAudio("wujiangjinjie");
			XHScenePanelManager.instance.LoadBoxcollider(true);
			AddAdvancedEffect(mesg);
		}
	}
	/// <summary>
	/// 添加进阶特效
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	private void AddAdvancedEffect(string mesg)
	{
		// The effect prefab is loaded once and cached. Both paths spawn it under effect2DParent
		// and then start the delayed panel.
		if(effectAdvancedPrefab == null)
		{
			LoaderInfo.CallBack Loadmodle = (UnityEngine.Object target)=> {
				effectAdvancedPrefab = target as GameObject;
				XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,effectAdvancedPrefab,Vector3.zero,"AdvancedEffect");
				StartCoroutine(WaitAdvancedPanel(mesg));
			};
			TFResources.LoadUIPrefabs("XHUI/UIEffect/Advanced/AdvancedEffect",Loadmodle,true);
		}
		else
		{
			XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,effectAdvancedPrefab,Vector3.zero,"AdvancedEffect");
			StartCoroutine(WaitAdvancedPanel(mesg));
		}
	}

	private IEnumerator WaitAdvancedPanel(string mesg)
	{
		
		// Waits 2.5 seconds after the effect is spawned before opening the result panel.
		yield return new WaitForSeconds(2.5f);
		roleState = XHSingleHeroState.UpdateHero;
		// The parsed hero is held aside. heroAttribute keeps the old data until the panel callback
		// runs, so the before values can still be read there.
		XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg,XHHeroModel.SingSkill,roleType);
		

		XHRewardFunction.Instance.rewardHeroPanel = (Transform root)=>{
			advancedPanel = root;

			// Old color, name, skill list and description are captured before heroAttribute is
			// replaced. The right-hand power label reads heroDesc again after HeroMessage.
			int beforeC = heroAttribute.heroXml.heroColor;
			string beforeN = heroAttribute.heroXml.heroName;
			List<XHHeroGetSkill> beforeSkillList = heroAttribute.getTowerSkillList;
			XHHeroDesc beforeInfo = new XHHeroDesc();
			beforeInfo = heroDesc;

			heroAttribute = hero;
			HeroMessage();
			// Name size is 21 for heroes and 120 for masters, and each is saved to its own data
			// manager.
			int fontSize = 21;
			if(roleType == XHRoleType.Hero)
			{
				XHHeroDataManage.Instance.UpdateHeroData(hero);
			}
			else
			{
				fontSize = 120;
				XHMasterDataManage.Instance.UpdateMasterData(hero);
			}
			string str = XHWordTextDesc.Instance.GetNameRGB(beforeC,beforeN,fontSize);
			XHPublicFunction.SetUILabelContentPath(root,"Hero/leftName",str);
			str = XHWordTextDesc.Instance.GetNameRGB(hero.heroXml.heroColor,hero.heroXml.heroName,fontSize);
			XHPublicFunction.SetUILabelContentPath(root,"Hero/rightName",str);


			str ="战斗力:" +beforeInfo.power;
			XHPublicFunction.SetUILabelContentPath(root,"Hero/leftFight",str);
			str ="战斗力:" +heroDesc.power;
			XHPublicFunction.SetUILabelContentPath(root,"Hero/rightFight",str);

			int skillId = GetSkillId(beforeSkillList,heroAttribute.getTowerSkillList,heroAttribute.heroXml.heroTowerSkillList);
			XHTowerSkill tSkill = null;
			if(roleType == XHRoleType.Hero)
			{
				tSkill = XHHeroXMLDataManage.Instance.GetTowerSkillData(skillId);
			}
			else
			{
				tSkill = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(skillId);
			}
			// Input is released before the null check, so the panel is usable even when no new
			// tower skill is found.
			XHScenePanelManager.instance.LoadBoxcollider(false);
			if(tSkill == null){return;}
			str = tSkill.skillIcon;
			TFResources.LoadImage(XHLoadAssetBundle.ResultPatn(str,XHPropType.skill),(UnityEngine.Object texture)=>{
				if(str !=tSkill.skillIcon)
				{
					TFResources.LoadImage(XHLoadAssetBundle.ResultPatn(tSkill.skillIcon,XHPropType.skill),(UnityEngine.Object pkskill)=>{
						XHPublicFunction.SetUITextureContentPath(root,"Hero/RightSkill/Texture",pkskill as Texture,false);
					
					},false);
					
				}
				else
				{
					XHPublicFunction.SetUITextureContentPath(root,"Hero/RightSkill/Texture",texture as Texture,false);
				}
				XHPublicFunction.SetUILabelContentPath(root,"Hero/RightSkill/name",tSkill.skillName);

			},false);

			// The tween starts without waiting for the skill icon load.
			StartCoroutine(XHUIViewPublicFunction.SetStarTweenAnimation(advancedPanel));
		};
		XHRewardFunction.Instance.FillHero(new Vector3(14,70,2),hero.heroXml,transform,UIButtonHandle,XHAdvancedButtonEvent,"HeroAdvanced");
	}
	/// <summary>
	/// 获取进阶获得技能ID
	/// </summary>
	/// <returns>The skill identifier.</returns>
	/// <param name="beforeSkill">武将进阶前技能列表.</param>
	/// <param name="nowSkill">Now skill.</param>
	/// <param name="heroSkillList">武将技能.</param>
	private int GetSkillId(List<XHHeroGetSkill> beforeSkill,List<XHHeroGetSkill> nowSkill,List<int> heroSkillList)
	{
		// Finds the first entry in nowSkill whose skillIndex is absent from beforeSkill, then
		// treats that index as a 1-based position in heroSkillList. With before indices 1 and 2,
		// now indices 1, 2 and 3, and heroSkillList 101, 102, 103, act is 3 and 103 is returned.
		// When nothing is new, act stays 0 and 0 is returned.
		bool isHaveSkill = false;
		int _length = nowSkill.Count;
		int act = 0;
		for(int i = 0;i<_length;i++)
		{
			isHaveSkill = true;
			for(int j = 0;j<beforeSkill.Count;j++)
			{
				if(nowSkill[i].skillIndex==beforeSkill[j].skillIndex)
				{
					isHaveSkill =false;
					break;
				}
			}
			if(isHaveSkill)
			{
				act = nowSkill[i].skillIndex;
				break;
			}
		}
		_length = heroSkillList.Count;
		for(int i = 0;i<_length;i++)
		{
			if(act ==i+1)
			{
				return heroSkillList[i];
			}
		}
		return 0;
	}
	private void UIButtonHandle(GameObject obj)
	{
		// Only the object named BoxCollider closes the result panel; it restores effects and
		// destroys the panel kept in advancedPanel.
		if(obj.name =="BoxCollider")
		{
			XHScenePanelManager.instance.EffectOperation(true,true);
			GameObject.Destroy(advancedPanel.gameObject);
		}
		
	}
	/// <summary>
	/// 进阶成功回调
	/// </summary>
	public void XHAdvancedButtonEvent()
	{
		// UIButton.current is only set during an NGUI click, so this must run as a click handler.
		// The clicked button and the panel name go to the shared panel button event.
		UIButton btn = UIButton.current;
		XHDelegateListen.PerformUIPanelBtnEvent(advancedPanel.name,btn);
		
	}
	private void SetItemElable(Transform item,bool result)
	{
		// A result of true shows Value and BtnAdd and hides Bg and Desc; false does the reverse.
		// All four children must exist.
		Transform value = item.Find("Value");
		value.gameObject.SetActive(result);
		value = item.Find("BtnAdd");
		value.gameObject.SetActive(result);
		value = item.Find("Bg");
		value.gameObject.SetActive(!result);
		value = item.Find("Desc");
		value.gameObject.SetActive(!result);
	}

	/// <summary>
	/// 主动武将技能升级
	/// </summary>
	protected override void SkillUpGround()
	{
		if(heroAttribute.heroState == 0)
		{
			Dictionary <string,object> dic = new Dictionary<string, object>();
			if(roleType == XHRoleType.Hero)
			{
				// For heroes the extra field is added before action and the other keys. type is 1,
				// and num carries skillIndex.
				dic = XHServerCommData.AddField(dic,"10-1.0");
				action = "act_6020";
				serverModel = XHServerModel.HeroUpgradeSkill;
			}
			else
			{
				action = "act_9020";
				serverModel = XHServerModel.MasterUpgradeSkill;
			}
			dic.Add("action",action);
			dic.Add(roleIdkey,heroAttribute.heroXml.heroID);
			dic.Add("type",1);
			dic.Add("num",skillIndex);
			ValteTra.RegisterReceiveEvent(action,new ValteTra.ReceiveDelegate(ReceieveSkillMesg));
			ValteTra.SendData(act,dic);
		}
		else
		{
			RoleUnlockRemind();
		}
	}

	private void ReceieveSkillMesg(string mesg)
	{
		if(ReceieveResult(mesg,serverModel))
		{
			XHScenePanelManager.instance.AddAudio("jinengshengji");
			AddSkillEffect();
			
			int _length = 0;
			XHHeroGetSkill skill = new XHHeroGetSkill();
			// The level is raised locally rather than reparsed from the reply. Tower skills are
			// matched by their skillIndex and other skills by list position, so there skillIndex
			// is a 0-based position.
			if(btnType == XHHeroBtnType.TowerSkill)
			{
				_length = heroAttribute.getTowerSkillList.Count;
				for(int i = 0;i<_length;i++)
				{
					if(skillIndex == heroAttribute.getTowerSkillList[i].skillIndex)
					{
						heroAttribute.getTowerSkillList[i].skillLevel +=1;
						skill = heroAttribute.getTowerSkillList[i];
						break;
					}
				}
			}
			else
			{
				_length = heroAttribute.getPKSkillList.Count;
				for(int i = 0;i<_length;i++)
				{
					if(skillIndex == i)
					{
						heroAttribute.getPKSkillList[i].skillLevel +=1;
						skill = heroAttribute.getPKSkillList[i];
						break;
					}
				}
			}


			XHTowerSkill towerSkill = null;
			if(roleType == XHRoleType.Hero)
			{
				// Both branches look up the cost from heroTowerSkillList at skillIndex minus 1.
				towerSkill = XHHeroXMLDataManage.Instance.GetTowerSkillData(heroAttribute.heroXml.heroTowerSkillList[skillIndex-1]);
			}
			else
			{
				towerSkill = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(heroAttribute.heroXml.heroTowerSkillList[skillIndex-1]);
			}
			if(towerSkill!=null)
			{
				// costItem is split on ':' into integers. The cost shown is the third value plus
				// the fourth value per level above 1, so with 100 and 20 there at level 3 it shows
				// 140.
				List<int> costList = XHPublicFunction.GetIntInterception(towerSkill.costItem,':');
				int valueC = costList[2] + (skill.skillLevel-1) * costList[3];
				XHPublicFunction.SetUILabelContentPath(clickSkill,"Value/Gold/Value",valueC.ToString());
				
				
				XHPublicFunction.SetUILabelContentPath(clickSkill,"Value/LV","Lv."+skill.skillLevel.ToString());
			}
		}
	}

	/// <summary>
	/// 添加技能升级特效
	/// </summary>
	private void AddSkillEffect()
	{
		// The prefab is loaded once and cached. Each upgrade spawns an effect under skillTarget
		// and positions it there.
		if(effectSkillPrefab == null)
		{
			LoaderInfo.CallBack Loadmodle = (UnityEngine.Object target)=> {
				effectSkillPrefab = target as GameObject;
				Transform effect = XHPublicFunction.CreateObj(skillTarget.transform,effectSkillPrefab,Vector3.zero,"SkillUpgrade");
				XHScenePanelManager.instance.EffectPosition(skillTarget,effect);
			};
			TFResources.LoadUIPrefabs("XHUI/UIEffect/SkillUpgrade",Loadmodle,true);
		}
		else
		{
			Transform effect = XHPublicFunction.CreateObj(skillTarget.transform,effectSkillPrefab,Vector3.zero,"SkillUpgrade");
			XHScenePanelManager.instance.EffectPosition(skillTarget,effect);
		}
	}
}
