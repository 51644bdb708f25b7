/*
 * Shows the master (lead hero) roster as a row of clickable heads and keeps the shared role panel
 * in sync with the selected master. A prefab load followed by an icon bundle load builds the
 * heads. Then FillMasterHead selects the current master and HeroMessage refreshes the buttons.
 * Selecting a head, unlocking a master or sending one to battle all go through the inherited
 * heroAttribute field, which every handler reads and rewrites. Server requests register their
 * reply handler before sending. heroState 0 is read as unlocked, and any other value as locked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XHMasterNewView : XHRoleElementBase
{
	GameObject masterHeadPrefab;
	
	Transform masterHeadParent;

	TweenPosition zoomPosition;
	
	TweenRotation zoomRoattion;
	
	Transform masterPanelTarget;
	
	Transform unlockHeroPanel;
	
	UILabel starLabel;
	
	int hasToPlayId;
	
	bool isZoom = false;
	
	Transform headMoveBg;
	
	/// <summary>
	/// Filled from XHMasterDataManage when the head prefab arrives. Read again after an unlock so
	/// that lookups see the updated entry.
	/// </summary>
	List<XHHeroAttribute> masterList = new List<XHHeroAttribute>();

	/// <summary>
	/// Sets the static instance, role type and request keys before Init() runs, so Init and later
	/// requests see the master-specific values.
	/// </summary>
	protected override void Awake ()
	{
		XHRoleElementBase.Instance = this;
		roleType = XHRoleType.Master;
		
		starPanelPos = new Vector3(-250,-105,0);
		
		act = "act9";
		roleIdkey = "majestyId";
		Init ();
	}
	
	/// <summary>
	/// Sets isEffectType to true. OnDestroy sets it back to false, so the reward effect mode lasts
	/// only while this view exists.
	/// </summary>
	void Start()
	{
		XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
		panelDepth = 7;
		
		RolePanelBtnEvent();
		
		XHRewardFunction.Instance.isEffectType = true;
	}
	
	/// <summary>
	/// Unsubscribes the equip events and destroys the wear-equip panel, so no callback reaches a
	/// destroyed view.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		
		wearEquipEvent -= WearEquipSuccessed;
		chipEquipEvent -= ChipEquip;
		
		Destroy(wearEquipPanel);
		
		XHRewardFunction.Instance.isEffectType = false;
		
		TFCharacter.ClearHeroUITexture();
	}
	
	/// <summary>
	/// Loads the head prefab asynchronously. The UI node lookups in the callback must happen before
	/// LoadFinsh, because FillMasterHead needs masterHeadParent and HeroMessage needs starLabel.
	/// </summary>
	protected override void LoadRoleGridFinsh ()
	{
		LoaderInfo.CallBack callback = delegate (UnityEngine.Object target) 
		{
			masterList = XHMasterDataManage.Instance.GetMasterList;
			
			masterHeadPrefab = target as GameObject;
			
			skillPrefab = arrange.gridPrefab;
			
			gameTargetPanel.alpha = 1;
			PanelAlphaFinsh(true,"zhu_gong");
			
			Transform title =  btnStar.Find("Label");
			
			starLabel = title.GetComponent<UILabel>();
			
			masterPanelTarget = transform.Find("MasterHeadPanel");
			
			masterHeadParent = masterPanelTarget.Find("Zoom");
			
			zoomPosition = masterHeadParent.GetComponent<TweenPosition>();
			
			zoomRoattion = masterHeadParent.transform.Find("ZoomBtnJianTou").GetComponent<TweenRotation>();
			
			LoadFinsh();
		};
			
		TFResources.LoadUIPrefabs("XHUI/Public/ItemMasterHead",callback,true);
	}
	
	/// <summary>
	/// Toggles the head strip between the expanded and collapsed states. isZoom records which
	/// direction the position and arrow-rotation tweens last played.
	/// </summary>
	void ZoomBtnEvent(GameObject obj)
	{
		if(isZoom)
		{
			isZoom = false;
			zoomPosition.PlayReverse();
			zoomRoattion.PlayReverse();
		}
		else
		{
			isZoom = true;
			zoomPosition.PlayForward();
			zoomRoattion.PlayForward();
		}
	}
	
	/// <summary>
	/// Restores the wing and weapon data before the base class switches pages. It then moves the
	/// highlight back onto the current master's head.
	/// </summary>
	protected override void PageChange (GameObject obj)
	{
		XHMasterDataManage.Instance.RestoreWingData();
		XHMasterDataManage.Instance.RestoreWeaponData();
		
		base.PageChange (obj);
		
		FindMasterGrid();
	}
	
	/// <summary>
	/// Queues every master's head icon for bundle loading. The completion handler is set before
	/// LoadAssetResIcon starts, so it exists when loading ends. The loop leaves heroAttribute on
	/// the last master, but FillMasterHead resets it.
	/// </summary>
	void LoadFinsh()
	{
		int num = masterList.Count;
		for(int i = 0;i<num;i++)
		{
			heroAttribute = masterList[i];
			XHLoadAssetBundle.SaveSingleLoadElement(21,heroAttribute.heroXml.heroHeadIcon);
		}
		
		XHLoadAssetBundle.loadFinshHandle = delegate 
		{
			FillMasterHead();
			FindMasterGrid();
			SetEnable(0);
		};
		
		XHLoadAssetBundle.LoadAssetResIcon();
	}
	
	/// <summary>
	/// Finds the head whose name is the current heroID and moves the MoveBg highlight under it.
	/// This relies on FillMasterHead having named each head by ID.
	/// </summary>
	void FindMasterGrid()
	{
		Transform target = masterHeadParent.Find(heroAttribute.heroXml.heroID.ToString());
		
		headMoveBg = transform.Find("MasterHeadPanel/Zoom/MoveBg");
		
		nowClickItem = target;
		headMoveBg.localPosition = nowClickItem.localPosition;
	}
	
	/// <summary>
	/// Creates one head per master in a horizontal row, x = -141 + 63*i (i=0 gives -141, i=3 gives
	/// 48), at half scale. The texture callback captures its own headTex, so each icon lands on its
	/// own head.
	/// </summary>
	void FillMasterHead()
	{
		Transform masterHead = null;
		
		int num = masterList.Count;
		
		for(int i = 0;i<num;i++)
		{
			heroAttribute = masterList[i];
			
			masterHead = XHPublicFunction.CreateObj(masterHeadParent,masterHeadPrefab,new Vector3(-141+63*i,0,0),heroAttribute.heroXml.heroID.ToString());
			
			masterHead.localScale = new Vector3(0.5f,0.5f,1);
			
			itemList.Add(masterHead);
			
			UITexture headTex = masterHead.Find("Texture").GetComponent<UITexture>();
			
			XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(heroAttribute.heroXml.heroHeadIcon,XHPropType.master),delegate(UnityEngine.Object texture) 
			{
				headTex.mainTexture = texture as Texture;
				headTex.MakePixelPerfect();
			});
			
			// A Bg overlay stays only on locked masters. Unlocking hides it in LockMasterEffect.
			if( heroAttribute.heroState == 0)
			{
				Transform bgBtn = masterHead.Find("Bg");
				bgBtn.gameObject.SetActive(false);
			}
			int iquality = XHWordTextDesc.Instance.Quality(heroAttribute.heroXml.heroColor);
			XHPublicFunction.SetUISpriteContentPath(masterHead,"Background","item_"+iquality,false);
			XHPublicFunction.AddBtnEvent(masterHead.gameObject,ItemButtEvent,XHButtonEventType.UIButton);
			XHUIFillFunction.FillMark(masterHead,iquality,120,heroAttribute.heroXml.heroID);
		}
		
		// After the loop, the selection returns to the master held by the data manager, and that
		// master is marked as the one in battle.
		heroAttribute = XHMasterDataManage.Instance.masterAttribute;
		
		hasToPlayId = heroAttribute.heroXml.heroID;
		
		HeroMessage();
	}
	
	/// <summary>
	/// Clicking the already selected head does nothing. Otherwise the view selects the master,
	/// resets to the attribute tab and requests that role's data. The head's name is parsed back
	/// into the heroID.
	/// </summary>
	public void ItemButtEvent()
	{
		UIButton obj = UIButton.current;
		
		if(obj.transform == nowClickItem)
		{
			return;
		}
		
		nowClickItem = obj.transform;
		
		headMoveBg.localPosition = nowClickItem.localPosition;
		
		btnMoveBg.localPosition = new Vector3(-343,-514,0);
		
		GetMasterData(int.Parse(nowClickItem.name));
		
		btnType = XHHeroBtnType.Attribute;
		SetEnable(0);
		
		roleState = XHSingleHeroState.UpdateHero;
		
		RequestSingleRole();
		
		TFCharacter.SetHeroUITexture(roleTexture, heroAttribute.heroXml.heroID, 450, true, string.Empty, string.Empty);
	}
	
	void SelectMaster(Transform root)
	{
		
	}
	
	/// <summary>
	/// Linear search by heroID. If no master matches, heroAttribute is left unchanged.
	/// </summary>
	void GetMasterData(int id)
	{
		int num = masterList.Count;
		for(int i = 0;i<num;i++)
		{
			if(id == masterList[i].heroXml.heroID)
			{
				heroAttribute = masterList[i];
				break;
			}
		}
	}
	
	/// <summary>
	/// Replaces heroAttribute with the masterList entry that has the same heroID, then refreshes.
	/// With no match, nothing changes.
	/// </summary>
	protected override void MasterNoUnlock ()
	{
		int num = masterList.Count;
		for(int i = 0;i<num;i++)
		{
			if(heroAttribute.heroXml.heroID == masterList[i].heroXml.heroID)
			{
				heroAttribute = masterList[i];
				HeroMessage();
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs only on the attribute tab, after the base refresh. The star button's name selects its
	/// action, upgrade for unlocked and unlock for locked. The battle label compares the master
	/// against hasToPlayId.
	/// </summary>
	protected override void HeroMessage ()
	{
		base.HeroMessage ();

		if(btnType == XHHeroBtnType.Attribute)
		{
			if(heroAttribute.heroState == 0)
			{
				btnStar.name = "RoleStar";
				starLabel.text = "升星";
			}
			else
			{
				btnStar.name = "UnLock";
				starLabel.text = "激活";
			}
			
			if(heroAttribute.heroXml.heroID == hasToPlayId)
			{
				ToPlayState("已 出 战",false);
			}
			else
			{
				ToPlayState("出    战",true);
			}
		}
	}
	
	/// <summary>
	/// Sends the unlock request with the selected heroID. The reply goes to
	/// ReceieveUnlockMasterMesg.
	/// </summary>
	protected override void UnLockMaster ()
	{
		Dictionary<string,object> parms = new Dictionary<string, object>()
		{
			{"action","act_9002"},
			{"majestyId",heroAttribute.heroXml.heroID}
		};
		
		ValteTra.RegisterReceiveEvent("act_9002",ReceieveUnlockMasterMesg);
		
		ValteTra.SendData("act9",parms);
	}

	void ReceieveUnlockMasterMesg(string mesg)
	{
		if(ReceieveResult(mesg,XHServerModel.MasterUnlock))
		{
			StartCoroutine(LockMasterEffect(mesg));
		}
	}
	
	/// <summary>
	/// Plays the reward effect and waits 1.5 s. It then parses the unlocked master from the reply.
	/// The rewardHeroPanel callback is assigned before FillHero, so it can run when the panel is
	/// built. That callback updates the shared data, hides the lock overlay on the clicked head and
	/// starts the star tween.
	/// </summary>
	IEnumerator LockMasterEffect(string mesg)
	{
		XHRewardFunction.Instance.LoadRewardEffect();
		
		yield return new WaitForSeconds(1.5f);
		
		heroAttribute = XHParsJsonData.GetSignleHeroAttribute(mesg,XHHeroModel.Master,XHRoleType.Master);
		XHRewardFunction.Instance.rewardHeroPanel = delegate (Transform content)
		{
			unlockHeroPanel = content;
			
			roleState = XHSingleHeroState.UpdateHero;
			
			HeroMessage();
			
			XHMasterDataManage.Instance.UpdateMaster(heroAttribute);
			
			masterList = XHMasterDataManage.Instance.GetMasterList;
			
			nowClickItem.Find("Bg").gameObject.SetActive(false);
			
			XHScenePanelManager.instance.LoadBoxcollider(false);
			
			StartCoroutine(XHUIViewPublicFunction.SetStarTweenAnimation(unlockHeroPanel));
		};
		
		XHRewardFunction.Instance.FillHero(new Vector3(14,70,2),heroAttribute.heroXml,
		base.transform,UIButtonHandle,XHUnlockButtonEvent,"RewardHeroInfo");
	}
	
	/// <summary>
	/// Closes the unlock reward panel that the rewardHeroPanel callback stored.
	/// </summary>
	void UIButtonHandle(GameObject obj)
	{
		Destroy(unlockHeroPanel.gameObject);
	}
	
	/// <summary>
	/// Forwards clicks inside the reward panel, keyed by that panel's name.
	/// </summary>
	void XHUnlockButtonEvent()
	{
		UIButton obj = UIButton.current;
		
		XHDelegateListen.PerformUIPanelBtnEvent(unlockHeroPanel.name,obj);
	}
	
	/// <summary>
	/// Only an unlocked master can be sent to battle. It uses the act and roleIdkey set in Awake.
	/// </summary>
	void MasterToPlay(GameObject obj)
	{
		if(heroAttribute.heroState == 0)
		{
			action = "act_9000";
			
			Dictionary<string,object> parms = new Dictionary<string, object>()
			{
				{"action",action},
				{roleIdkey,heroAttribute.heroXml.heroID.ToString()}
			};
			
			ValteTra.RegisterReceiveEvent(action,ReceieveMasterToPlayMesg);
			
			ValteTra.SendData(act,parms);
		}
	}
	/// <summary>
	/// On success, this master becomes the one matched by hasToPlayId in later HeroMessage calls.
	/// </summary>
	void ReceieveMasterToPlayMesg(string mesg)
	{
		if(ReceieveResult(mesg,XHServerModel.MasterToPlay))
		{
			hasToPlayId = heroAttribute.heroXml.heroID;
			ToPlayState("已 出 战",false);
		}
	}
	
	void ToPlayState(string str,bool enabled)
	{
	}
	
	/// <summary>
	/// Opens page 4 only for an unlocked master. The artifact view is filled only if its instance
	/// already exists. Otherwise a reminder is shown.
	/// </summary>
	protected override void ArtifactPanel()
	{
		if(heroAttribute.heroState == 0)
		{
			SetEnable(4);
			
			if(XHMasterHelpFrtifactView.Instance != null)
			{
				XHMasterHelpFrtifactView.Instance.ArtifactPanel(heroAttribute.heroXml.heroID,heroAttribute.heroXml.weaponId,heroAttribute.heroXml.heroLevel);
			}
		}
		else
		{
			XHUIViewPublicFunction.LoadRemind("主公未解锁");
		}
	}
	
	/// <summary>
	/// Like ArtifactPanel, but for the wings page 3.
	/// </summary>
	protected override void WingsPanel ()
	{
		if(heroAttribute.heroState == 0)
		{
			SetEnable(3);
			
			if(XHMasterWingsView.Instance != null)
			{
				XHMasterWingsView.Instance.InitPerformPanel(heroAttribute);
			}
		}
		else
		{
			XHUIViewPublicFunction.LoadRemind("主公未解锁");
		}
	}
}
