/*
 * Drives a character detail window for either a hero or a master, switching among five tab panels
 * and filling the attribute, equipment, star and skill views from the current heroAttribute. Init
 * must run first: it caches the window's objects, fills the tab list, registers button handlers in
 * the shared uiButtDict and starts loading the UI. Most actions set btnType and roleState and then
 * call a Fill method or a virtual hook, and the hooks do the role-specific work such as server
 * requests and upgrades. Button handlers often branch on the clicked object's name, and some of
 * those names are rewritten at runtime by the fill methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class XHRolePanelBase : XHArrangeBase
{
	/// <summary>
	/// Chooses how much FillAttributePanel redraws: all equipment, only stars, one equipment slot,
	/// or everything.
	/// </summary>
	protected XHSingleHeroState roleState = XHSingleHeroState.UpdateHero;
	/// <summary>
	/// The tab now shown; tab clicks compare against it to skip redrawing a tab that is already
	/// open.
	/// </summary>
	protected XHHeroBtnType btnType;
	protected XHHeroWearEquip heroWearEquipScr;
	public XHHeroAttribute heroAttribute;
	protected List<Transform> skillGridList = new List<Transform> ();
	/// <summary>
	/// Equipment part of the slot last clicked in BtnEquipEvent; UpdateSingleEquip uses it minus
	/// one as an index into the colour data's rise-equip list.
	/// </summary>
	protected int wearEquipPart;
	protected GameObject wearEquipPanel;
	public WearEquipDelegate wearEquipEvent;
	public ChipEquipDelegate chipEquipEvent;

	/// <summary>
	/// Slot transform that a single-equip refresh redraws; BtnEquipEvent sets it to the clicked
	/// slot and FillAttributePanel resets it to Equip_1.
	/// </summary>
	protected Transform nowEquipConten;
	/// <summary>
	/// Star count last drawn, so UpdateStarPanel rebuilds the stars only when the count changes; it
	/// starts at 0.
	/// </summary>
	private int beforeStar;
	protected Transform clickSkill;
	protected int skillIndex;
	protected RoleAttributeDelegate roleFinsh;

	protected GameObject btnAKey;
	protected Transform skillPanel;
	protected GameObject gridPrefab;
	protected GameObject skillPrefab;

	protected XHHeroDesc heroDesc = new XHHeroDesc ();
	protected  XHRoleType roleType;

	/// <summary>
	/// The five tab panels in order One to Five, so SetEnable's index 0 to 4 picks the panel.
	/// </summary>
	protected List<GameObject> panelTypeTarget = new List<GameObject> ();
	protected Vector3 starPanelPos = new Vector3 ();
	protected Transform btnStar;
	private GameObject SttributeTwo;
	private bool isAttributeInfo;

	private GameObject skillDialogPrefab;
	private Transform skillDialogTarget;
	public UITexture roleTexture;

	protected AudioSource audioSource;
	protected Transform skillTarget;
	protected Transform btnMoveBg;
	/// <summary>
	/// Set in Init and cleared the first time SkillBtnEvent takes the guide branch, so that branch
	/// runs at most once per Init.
	/// </summary>
	private bool isNewPlayer;

	/// <summary>
	/// Order matters here: SaveEnable fills panelTypeTarget before SetEnable can index it, and
	/// InitEquipBtn reads btnAKey, which is found just above. roleType must already hold its value
	/// when Init runs, because SaveEnable reads it to choose a level threshold.
	/// </summary>
	protected virtual void Init()
	{
		isNewPlayer = true;
		gameTargetPanel = this.gameObject.GetComponent<UIPanel> ();
		gameTargetPanel.alpha = 0;
		audioSource = this.gameObject.GetComponent<AudioSource> ();
		gridPath = "XHUI/HeroPanelUI/ItemSkill";
		panelDepth = 4;
		roleTexture = this.transform.Find ("MainElement/Master").GetComponent<UITexture > ();

		btnAKey = this.transform.Find("MainElement/PanelType/OnePanel/Equip").gameObject;
		btnMoveBg = this.transform.Find ("MainElement/BtnType/BtnOne/Background");

		wearEquipEvent += WearEquipSuccessed;
		chipEquipEvent += ChipEquip;
		XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2 (36, 36);
		SaveEnable ();
		InitEquipBtn ();
		LoadUIElement ();
	}

	public XHRolePanelBase()
	{

	}

	/// <summary>
	/// Hides every other panel, then shows the chosen one; index must be 0 to 4 once SaveEnable has
	/// run, or the indexer throws.
	/// </summary>
	protected void SetEnable(int index)
	{
		for (int i = 0; i < panelTypeTarget.Count; i++) {
			if(index != i)
			{
				panelTypeTarget[i].SetActive(false);
			}
		}

		panelTypeTarget [index].SetActive (true);
	}

	/// <summary>
	/// The level thresholds used here (25 or 35 for BtnFive, 30 for BtnFour) are the same ones
	/// PanelTypeEvent passes to FunctionCondition, so a tab is tinted white once the player can use
	/// it.
	/// </summary>
	private void SaveEnable()
	{
		panelTypeTarget.Add (this.transform.Find ("MainElement/PanelType/OnePanel").gameObject);
		panelTypeTarget.Add (this.transform.Find ("MainElement/PanelType/TwoPanel").gameObject);
		panelTypeTarget.Add (this.transform.Find ("MainElement/PanelType/ThreePanel").gameObject);
		panelTypeTarget.Add (this.transform.Find ("MainElement/PanelType/FourPanel").gameObject);
		panelTypeTarget.Add (this.transform.Find ("MainElement/PanelType/FivePanel").gameObject);

		if (roleType == XHRoleType.Hero) {
			SetColorWhite (25, "MainElement/BtnType/BtnFive");
		} else {
			SetColorWhite (35, "MainElement/BtnType/BtnFive");
		}
		SetColorWhite (30, "MainElement/BtnType/BtnFour");

		SetEnable (0);
	}

	/// <summary>
	/// Only tints when the player level meets the threshold; below it the sprite keeps its prefab
	/// colour.
	/// </summary>
	private void SetColorWhite(int level, string path)
	{
		if (Singleton<TcpPlayerBaseData>.instance.lv >= level) {
			UISprite sprite = transform.Find (path).GetComponentInChildren<UISprite> ();
			sprite.color = Color.white;
		}
	}

	/// <summary>
	/// btnAKey is registered through BtnTypeTwo, which reads the object's current name, so one
	/// button can act as either one-key equip or advance.
	/// </summary>
	protected virtual void InitEquipBtn()
	{
		uiButtDict.Add(btnAKey.GetComponent<UIButton> (), new XHDelegateListen.UIPanelBtnHandle(BtnTypeTwo));

		btnStar = this.transform.Find ("MainElement/PanelType/OnePanel/SttributeOne/RoleStar");
		uiButtDict.Add(btnStar.GetComponent<UIButton> (), new XHDelegateListen.UIPanelBtnHandle(UnlockStar));

		Transform AttributeInfoObj = transform.Find ("MainElement/PanelType/OnePanel/AttributeInfo");
		uiButtDict.Add(AttributeInfoObj.gameObject.GetComponent<UIButton> (), new XHDelegateListen.UIPanelBtnHandle(LookAttributeEvent));

		SttributeTwo = transform.Find ("MainElement/PanelType/OnePanel/SttributeTwo").gameObject;
	}

	/// <summary>
	/// Each click flips the secondary attribute block between shown and hidden.
	/// </summary>
	private void LookAttributeEvent(GameObject obj)
	{
		if (isAttributeInfo)
		{
			isAttributeInfo = false;
			SttributeTwo.SetActive(false);
		}
		else
		{
			isAttributeInfo = true;
			SttributeTwo.SetActive(true);
		}
	}
	/// <summary>
	/// The prefab loads asynchronously; LoadRoleGridFinsh runs only after the callback has stored
	/// gridPrefab.
	/// </summary>
	protected override void LoadGridFinsh()
	{
		LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target) {
			gridPrefab = target as GameObject;
			LoadRoleGridFinsh ();
		};
	
		TFResources.LoadUIPrefabs ("XHUI/Public/ItemBasicNoName", callBack, true);
	}

	protected virtual void LoadRoleGridFinsh()
	{

	}

	protected virtual void RolePanelBtnEvent()
	{
		// Passing true also collects inactive buttons, so buttons on hidden tab panels are
		// registered too. Dictionary.Add throws on a duplicate key, so a button can be registered
		// only once.
		btnBaseS = this.gameObject.GetComponentsInChildren<UIButton> (true);
		for (int i = 0, max = btnBaseS.Length; i < max; i++) {
			switch (btnBaseS [i].name) {
			case "BtnClose":
				uiButtDict.Add (btnBaseS [i], new XHDelegateListen.UIPanelBtnHandle (CloseWindow));
				break;
			case "BtnOne":
			case "BtnTwo":
			case "BtnThree":
			case "BtnFour":
			case "BtnFive":	
			case "TowerSkillBtn":
			case "PKSkillBtn":
				uiButtDict.Add (btnBaseS [i], new XHDelegateListen.UIPanelBtnHandle (PanelTypeEvent));
				break;
			case "Equip_1":
			case "Equip_2":
			case "Equip_3":
			case "Equip_4":
			case "Equip_5":
			case "Equip_6":
				uiButtDict.Add(btnBaseS [i], new XHDelegateListen.UIPanelBtnHandle(BtnEquipEvent));
				break;
			case "Right":
			case "Left":
				uiButtDict.Add(btnBaseS [i], new XHDelegateListen.UIPanelBtnHandle(PageChange));
				break;
			}
		}

		// Routes every registered button through XHUIButtonEvent, with the handlers keyed by this
		// object's name.
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict, new EventDelegate.Callback(XHUIButtonEvent), this.gameObject.name);
	}


	/// <summary>
	/// Lays out the skill grid as one vertical column of four rows spaced 110 apart, starting at y
	/// 200 and clipped to 470 by 500.
	/// </summary>
	protected override void ArrangeElement()
	{
		arrange.line = 4;
		arrange.column = 1;
		arrange.startPos = new Vector3 (0, 200, 0);
		arrange.lineDis = 110;
		
		arrange.isVertical = true;
		arrange.clipSize = new Vector2 (470, 500);
		
		arrange.totalCount = totalCount;
	}

	protected virtual void RestorePanel()
	{

	}

	/// <summary>
	/// Any name other than "Left" steps forward. After moving, the view always returns to the
	/// attribute tab with a full refresh, and the highlight is set to a fixed position instead of
	/// being re-parented.
	/// </summary>
	protected virtual void PageChange(GameObject obj)
	{
		if (obj.name == "Left") {
			GetHeroDataByIndex (-1);
		} else {
			GetHeroDataByIndex (1);
		}

		btnType = XHHeroBtnType.Attribute;
		roleState = XHSingleHeroState.UpdateHero;
		SetEnable (0);
		RequestSingleRole ();
		btnMoveBg.localPosition = new Vector3 (-341, -514, 0);
	}

	/// <summary>
	/// 获取下本武将的信息.
	/// </summary>
	/// <param name="number">Number.</param>
	public void GetHeroDataByIndex(int number)
	{
		// For heroes only entries whose heroState is 0 can be paged to; masters page through the
		// whole master list.
		List<XHHeroAttribute> heroList = new List<XHHeroAttribute> ();
		int length = heroList.Count;
		if (roleType == XHRoleType.Hero) {
			List<XHHeroAttribute> list = XHHeroDataManage.Instance.GetAllheroList;
			length = list.Count;
			for(int i = 0; i < length; i++) {
				if(list[i].heroState == 0)
				{
					heroList.Add(list[i]);
				}
			}

		} else {
			heroList = XHMasterDataManage.Instance.GetMasterList;
		}
		
		length = heroList.Count;
		
		// Wraps around at both ends: with 5 entries, stepping -1 from index 0 gives 4 and stepping
		// +1 from 4 gives 0. If the current heroID is not in the list, or the list is empty,
		// heroAttribute is left unchanged.
		int index = 0;
		for (int i = 0; i < length; i++) {
			if (heroList [i].heroXml.heroID == heroAttribute.heroXml.heroID) {
				if (i + number < 0) {
					index = length - 1;
				} else if (i + number >= length) {
					index = 0;
				} else {
					index = i + number;
				}
				heroAttribute = heroList [index];
				break;
			}
		}
	}

	/// <summary>
	/// 界面按钮事件
	/// </summary>
	/// <param name="obj">Object.</param>
	protected void PanelTypeEvent(GameObject obj)
	{
		// Every tab click requests a full refresh of whichever panel is filled next.
		roleState = XHSingleHeroState.UpdateHero;
		switch (obj.name) {
		case "BtnOne":
			// Re-parenting the highlight background and zeroing its local position at the end
			// moves the highlight under the clicked button.
			btnMoveBg.parent = obj.transform;
			btnMoveBg.gameObject.SetActive(true);
			// Re-clicking the open tab does nothing. A master leaving the wing tab also
			// re-requests its data before the attribute panel is filled.
			if (btnType != XHHeroBtnType.Attribute) {
				if(roleType == XHRoleType.Master && btnType == XHHeroBtnType.MasterWing)
				{
					RequestSingleRole();
				}
				btnType = XHHeroBtnType.Attribute;
				SetEnable(0);
				FillAttributePanel();
			}
			break;
		case "BtnTwo":
			btnMoveBg.parent = obj.transform;
			btnMoveBg.gameObject.SetActive(true);
			// The PK and tower skill views count as the same tab; entering it always starts on
			// tower skills.
			if (btnType != XHHeroBtnType.PKSkill && btnType != XHHeroBtnType.TowerSkill) {
				btnType = XHHeroBtnType.TowerSkill;
				SetEnable(1);
				FillSkillPanel();
			}
			break;
		case "BtnThree":
			// No check against the current tab here, so every click calls ArtOfPanel again.
			btnType = XHHeroBtnType.ArtOf;
			ArtOfPanel();
			break;
		case "BtnFour":
			btnMoveBg.gameObject.SetActive(false);
			if (roleType == XHRoleType.Hero) {
				if (btnType != XHHeroBtnType.Fate) {
					SetEnable(3);
					btnType = XHHeroBtnType.Fate;
					FatePanel();
				}
			} else {
				// Masters get wings at level 30. When the feature is locked, no tab switch
				// happens, and the highlight hidden above is shown again unless btnType is
				// Artifact.
				if(XHScenePanelManager.instance.FunctionCondition(30))
				{
					if (btnType != XHHeroBtnType.MasterWing) {
						SetEnable(3);
						btnType = XHHeroBtnType.MasterWing;
						WingsPanel();
					}
				}
				else
				{
					if (btnType != XHHeroBtnType.Artifact) {
						btnMoveBg.gameObject.SetActive(true);
					}
				}
			}
			break;
		case "BtnFive":
			btnMoveBg.gameObject.SetActive(false);
			if (roleType == XHRoleType.Hero) {
				// Heroes get the star map at level 25 and masters the artifact tab at level 35.
				// When locked, the highlight is shown again unless the current tab matches the
				// type named in each branch.
				if(XHScenePanelManager.instance.FunctionCondition(25))
				{
					if (btnType != XHHeroBtnType.Map) {
						btnType = XHHeroBtnType.Map;
						SetEnable(4);
						StarMapPanel();
					}
				}
				else
				{
					if (btnType != XHHeroBtnType.Fate) {
						btnMoveBg.gameObject.SetActive(true);
					}
				}
			} else {
				if(XHScenePanelManager.instance.FunctionCondition(35))	
				{
					if (btnType != XHHeroBtnType.Artifact) {
						SetEnable(4);
						btnType = XHHeroBtnType.Artifact;
						ArtifactPanel();
					}
				}
				else
				{
					if (btnType != XHHeroBtnType.MasterWing) {
						btnMoveBg.gameObject.SetActive(true);
					}
				}
			}
			break;
		}
		btnMoveBg.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Refreshes whichever tab is open; the PK skill, wing and artifact states have no case here
	/// and only update the portrait.
	/// </summary>
	protected virtual void HeroMessage()
	{
		switch (btnType) {
		case XHHeroBtnType.Attribute:
			FillAttributePanel();
			break;
		case XHHeroBtnType.TowerSkill:
			FillSkillPanel();
			break;
		case XHHeroBtnType.ArtOf:
			ArtOfPanel();
			break;
		case XHHeroBtnType.Fate:
			FatePanel();
			break;
		case XHHeroBtnType.Map:
			StarMapPanel();
			break;
		}

		if (roleType == XHRoleType.Master) {
			// The master's icon entry for its state must split on '|' into at least two parts,
			// which are passed as the two extra texture arguments.
			string[] iconArray = XHPublicFunction.GetStrArray(XHMasterDataManage.Instance.GetIconId(heroAttribute.heroState), '|');
			TFCharacter.SetHeroUITexture(roleTexture, heroAttribute.heroXml.heroID, 450, true, iconArray[0], iconArray[1]);
		} else {
			TFCharacter.SetHeroUITexture(roleTexture, heroAttribute.heroXml.heroID, 450, true, string.Empty, string.Empty);
		}
	}

	protected virtual void RequestSingleRole()
	{	
		
	}

	protected void FillAttributePanel()
	{
		// If any worn slot has a non-zero eqState, the button becomes one-key equip; only when
		// every slot is 0 (or the list is empty) does it become advance. The renamed object is
		// what BtnTypeTwo branches on.
		int length = heroAttribute.wearList.Count;
		bool result = true;
	
		for (int i = 0; i < length; i++) {
			if (heroAttribute.wearList [i].eqState != 0) {
			   	result = false;
				break;
			} 
		}
	
		if (!result) {
			XHPublicFunction.SetUILabelContentPath (btnAKey.transform, "Label", "一键装备");
			XHPublicFunction.SetButtonImage (btnAKey.transform, "anjian", "anjian");
			btnAKey.name = "BtnAKeyEquip";
		} else {
			XHPublicFunction.SetUILabelContentPath (btnAKey.transform, "Label", "升   阶");
			XHPublicFunction.SetButtonImage (btnAKey.transform, "myRedBtn", "myRedBtn");
			btnAKey.name = "BtnAdvance";
		}

		string path = "MainElement/PanelType/OnePanel/EquipList/Equip_";
		XHHeroXMLColor colorData = null;
		if (roleType == XHRoleType.Hero) {
			colorData = XHHeroXMLDataManage.Instance.GetHeroColorXmlDataByColor (heroAttribute.heroXml.heroID, heroAttribute.heroXml.heroColor);
		} else {
			colorData = XHMasterXmlDataManage.Instance.GetMasterColorXmlDataByColor(heroAttribute.heroXml.heroID, heroAttribute.heroXml.heroColor);
		}


		// UpdateSingleEquip redraws only the slot in nowEquipConten and reads the colour data at
		// wearEquipPart - 1, so both must come from BtnEquipEvent. DelegateEvent and UpdateHero
		// redraw everything, including stars.
		switch (roleState) {
		case XHSingleHeroState.UpdateAllEquip:
			XHHeroPublicFunction.Instance.RestoreEquipElement(transform, path);
			XHHeroPublicFunction.Instance.FillEquipElement(transform, heroAttribute, path, roleType);
			break;
		case XHSingleHeroState.UpdateStar:
			UpdateStarPanel(heroAttribute);
			break;
		case XHSingleHeroState.UpdateSingleEquip:
			XHHeroPublicFunction.Instance.SingleEquip(0, colorData.riseEquipList[wearEquipPart - 1], nowEquipConten);
			break;
		case XHSingleHeroState.DelegateEvent:
		case XHSingleHeroState.UpdateHero:
			XHHeroPublicFunction.Instance.RestoreEquipElement(transform, path);
			XHHeroPublicFunction.Instance.FillEquipElement (transform, heroAttribute, path, roleType);
			UpdateStarPanel(heroAttribute);
			break;
		}

		path = "MainElement/PanelType/OnePanel/HeroInfo/";
		XHPublicFunction.SetUILabelContentPath(transform, path + "Name", "[ECDCD6]" + heroAttribute.heroXml.heroName);
		XHPublicFunction.SetUILabelContentPath(transform, path + "LV", "[AC8A6E]等  级: " + heroAttribute.heroXml.heroLevel);
		
		// The quality number picks the frame and mark sprites; for example, quality 3 gives
		// "item_3" and "mark_3".
		length = XHWordTextDesc.Instance.Quality(heroAttribute.heroXml.heroColor);
		XHPublicFunction.SetUISpriteContentPath(transform, path + "HeroBox", "item_" + length.ToString(), false);
		XHPublicFunction.SetUISpriteContentPath(transform, path + "MarkTwo", "mark_" + length.ToString(), false);
		
		XHPublicFunction.SetUILabelContentPath(transform, path + "Exp", "[AC8A6E]经  验: " + heroAttribute.heroExp.ToString() + "/" + heroAttribute.heroNextExp.ToString());
		
		XHPropType type = XHPropType.heroType;
		if (roleType == XHRoleType.Master) {
			type = XHPropType.master;
		}
		UITexture textrue = transform.Find (path + "Texture").GetComponent<UITexture> ();
		XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(heroAttribute.heroXml.heroHeadIcon, type), 
		                                  (UnityEngine.Object texture) => {
			textrue.mainTexture = texture as Texture;
			textrue.MakePixelPerfect();
		});
		XHPublicFunction.SetUISpriteContentPath (transform, path + "Profess", "profess_" + heroAttribute.heroXml.heroProfess, false);
		heroDesc = XHGameDescInfo.Instance.GetHeroFightDesc (heroAttribute, roleType);
		
		path = "MainElement/Power/PowerValue";
		// The green bonus is appended only when addPower is positive.
		if (heroDesc.addPower > 0) {
			XHPublicFunction.SetUILabelContentPath(transform, path, "[FFFCF7]" + heroDesc.power.ToString() + " [2ED853]+" + heroDesc.addPower.ToString());
		} else {
			XHPublicFunction.SetUILabelContentPath(transform, path, "[FFFCF7]" + heroDesc.power.ToString());
		}
		
		path = "MainElement/PanelType/OnePanel/SttributeOne/ProgressBar";
		XHPublicFunction.SetProgressValue (transform, path, heroAttribute.sNum, heroAttribute.nNum);
		
		// Both descriptions are split into lines, and the equipment list is indexed by the same i
		// as the fight list, so it needs at least as many entries. An empty equipment line still
		// adds a line break to keep the two columns aligned.
		List<string> fightList = XHPublicFunction.GetStrInterception(heroDesc.fightBascDesc, '\n');
		List<string> equipList = XHPublicFunction.GetStrInterception(heroDesc.equipDesc, '\n');
		String tmpStr = String.Empty;
		String content = String.Empty;
		length = fightList.Count;
		for(int i = 0; i < length; i++)
		{
			tmpStr = tmpStr + fightList[i] + "\n[-]";
			if (!String.IsNullOrEmpty(equipList[i])) {
				content = content + "[33D951]+" + equipList[i] + "\n[-]";
			} else {
				content += "\n[-]";
			}
			// The first label pair gets the text once five lines have built up; the secondary
			// block further down gets all lines.
			if(i == 4)
			{
				XHPublicFunction.SetUILabelContentPath (transform, "MainElement/PanelType/OnePanel/SttributeOne/Value", tmpStr);
				XHPublicFunction.SetUILabelContentPath (transform, "MainElement/PanelType/OnePanel/SttributeOne/AddValue", content);
			}		
		}
		
		path = "MainElement/PanelType/OnePanel/SttributeTwo/";
		XHPublicFunction.SetUILabelContentPath (transform, path + "Sliding/Value", tmpStr);
		XHPublicFunction.SetUILabelContentPath (transform, path + "Sliding/AddValue", content);
		
		XHPublicFunction.SetUILabelContentPath (transform, path + "Desc", heroAttribute.heroXml.heroDesc);
		
		// Growth values are shown as attack, defense and HP on three lines.
		tmpStr = colorData.heroBasicAttk.ToString() + "\n" + colorData.heroBasicDefense.ToString() + "\n" + colorData.heroBasicHP.ToString();
		
		XHPublicFunction.SetUILabelContentPath (transform, "MainElement/PanelType/OnePanel/SttributeTwo/Sliding/czValue", tmpStr);
		
		path = "MainElement/PanelType/OnePanel/EquipList/Equip_1";
		nowEquipConten = transform.Find (path);
		
		if (roleType == XHRoleType.Hero) {
			XHPublicFunction.SetUILabelContentPath (transform, "Name/name", XHWordTextDesc.Instance.GetNameRGB (heroAttribute.heroXml.heroColor, heroAttribute.heroXml.heroName, 21));
		} else {
			XHPublicFunction.SetUILabelContentPath (transform, "Name/name", XHWordTextDesc.Instance.GetNameRGB (heroAttribute.heroXml.heroColor, heroAttribute.heroXml.heroName, 120));
		}
		XHPublicFunction.SetUISpriteContentPath (transform, "Name/profess", "profess_" + heroAttribute.heroXml.heroProfess, false);

		// Masters tell a listener once the panel is filled; heroes never call roleFinsh here.
		if (roleType == XHRoleType.Master && roleFinsh != null)
		{
			roleFinsh();
		}
	}
	/// <summary>
	/// Adds to the cached power and redraws the label without the green bonus part.
	/// </summary>
	public void UpdatePow(int value)
	{
		heroDesc.power += value;
		XHPublicFunction.SetUILabelContentPath (transform, "MainElement/Power/PowerValue", "[FFFCF7]" + heroDesc.power.ToString());
	}
	
	protected void UpdateStarPanel(XHHeroAttribute hero)
	{
		// Because beforeStar starts at 0, a first hero with zero stars is not redrawn.
		if (beforeStar != hero.star) {
			XHHeroPublicFunction.Instance.FillStarElement (transform.Find("MainElement"), hero.star, 38, 7, 2, false);
		}

		beforeStar = hero.star;
	}

	/// <summary>
	/// Skill type 1 marks PK skills and 0 marks tower skills. Masters always read tower skill data,
	/// even on the PK view.
	/// </summary>
	protected virtual void FillSkillPanel()
	{
		List<int> skillIdList = new List<int> ();
		List<XHHeroGetSkill> getSkillList = new List<XHHeroGetSkill> ();
		int skillType = 0;
		
		if (btnType == XHHeroBtnType.PKSkill) {
			skillType = 1;
			skillIdList = heroAttribute.heroXml.heroPKSkillList;
			getSkillList = heroAttribute.getPKSkillList;
		} else {
			skillIdList = heroAttribute.heroXml.heroTowerSkillList;
			getSkillList = heroAttribute.getTowerSkillList;
		}
		
		// The dictionary is new and gets only the one key, so the loop below runs its body exactly
		// once.
		Dictionary<int, List<XHTowerSkill>> dict = new Dictionary<int, List<XHTowerSkill>> ();
		if (!dict.ContainsKey (skillType)) {
			List<XHTowerSkill> list = new List<XHTowerSkill>();
			dict.Add(skillType, list);
		}
		
		// The last four ids in the list are skipped: 10 ids give 6 skills. With fewer than four
		// ids the loop does not run.
		int length = skillIdList.Count - 4;
		List<XHTowerSkill> skillList = new List<XHTowerSkill> ();
		XHTowerSkill skillData = null;
		
		foreach (KeyValuePair<int, List<XHTowerSkill>> item in dict) {
			if (item.Key == skillType) {
				for (int j = 0; j < length; j++) {
					if (roleType == XHRoleType.Hero) {
						if (btnType == XHHeroBtnType.PKSkill) {
							skillData = XHHeroXMLDataManage.Instance.GetPKSkillData(skillIdList [j]);
						} else {
							skillData = XHHeroXMLDataManage.Instance.GetTowerSkillData(skillIdList [j]);
						}
					} else {
						skillData = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(skillIdList [j]);
					}
								
					// A null lookup is still added, so list positions stay aligned with the ids;
					// only non-null skills queue their icon for loading.
					item.Value.Add(skillData);				
					skillList.Add(skillData);
					
					if(skillData != null)
					{
						XHLoadAssetBundle.SaveSingleLoadElement(100, skillData.skillIcon);
					}
				}				
				break;
			}
		}

		FillSkill (getSkillList, skillList, length);
	}
	
	private void FillSkill(List<XHHeroGetSkill> getSkillList, List<XHTowerSkill> skillDataList, int length)
	{
		// Rotates the last skill to the front: [A, B, C, D, E, F] becomes [F, A, B, C, D, E].
		List<XHTowerSkill> skillList = new List<XHTowerSkill> ();
		skillList.Add (skillDataList [skillDataList.Count - 1]);
		
		for (int i = 0; i < (skillDataList.Count - 1); i++) {
			skillList.Add(skillDataList[i]);
		}
		
		

		// Runs once LoadAssetResIcon has loaded the icons queued in FillSkillPanel. The grid items
		// are built only the first time; later calls reuse skillGridList.
		XHLoadAssetBundle.loadFinshHandle = delegate(){

			if (skillGridList.Count == 0) {
				panelPath = "MainElement/PanelType/TwoPanel/SkillPanel";
				totalCount = length;
				ArrangeElement ();
				arrange.gridPrefab = skillPrefab;
				CreateGridPanel ();
				
				for (int i = 0; i < itemList.Count; i++) {
					skillGridList.Add (itemList [i]);
				}
			}
			   
			length = skillList.Count;
			// Icon callbacks fill grid slots by a shared counter, not by i, so textures go to
			// slots in the order the callbacks arrive.
			int index = 0;
			for (int i = 0; i < length; i++) {	
				XHTowerSkill skill = skillList [i];
				if (skill != null) {
					
					XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(skill.skillIcon, XHPropType.skill), 
					                                  (UnityEngine.Object texture) => {
						UITexture[] array = skillGridList[index].GetComponentsInChildren<UITexture>(true);
						// The texture object is renamed to the skill id; SkillIconBtnEvent later
						// parses that name back into the id.
						array[0].name = skill.skillId.ToString();
						
						array[0].mainTexture = texture as Texture;
						array[0].MakePixelPerfect();
						index++;
					
					});
				
					skillGridList[i].gameObject.SetActive(true);
					
					XHHeroGetSkill getSkill = new XHHeroGetSkill ();					
					// Matches the owned-skill entry by its skill number: slot 0 holds the last
					// skill, slot i skill i. If no entry exists, a new XHHeroGetSkill is used and
					// the skill shows as locked.
					for (int j = 0; j < getSkillList.Count; j++) {
						if (getSkillList [j].skillIndex == (i == 0 ? length : i)) {
							getSkill = getSkillList [j];
							break;
						}
					}
					
					XHPublicFunction.SetUILabelContentPath (skillGridList[i], "Name", skill.skillName);
					
					Transform btnTarget = skillGridList[i].GetComponentsInChildren<UITexture>()[0].transform;
					UIButton button = btnTarget.GetComponent<UIButton>();
					// Listeners are added only while none exist, so refilling the grid never
					// stacks duplicate handlers.
					if(button.onClick.Count == 0)
					{
						EventDelegate.Add(button.onClick, SkillIconBtnEvent);
					}
					
					Transform huiTran = skillGridList[i].Find("huiBg");
					// skillIndex 0 means no owned entry matched, so the slot shows its unlock
					// colour and hides the level and upgrade controls.
					if (getSkill.skillIndex == 0) {						
						string desc = "武将进阶到" + XHWordTextDesc.Instance.GetColorName (skill.skillNeedColor) + "解锁";						
						XHPublicFunction.SetUILabelContentPath (skillGridList[i], "Lock/Desc", desc);
					
						huiTran.gameObject.SetActive(true);
						SetSkillGridElable (skillGridList[i], false);
						
					} else {		
						XHPublicFunction.SetUILabelContentPath (skillGridList[i], "Value/LV", "Lv." + getSkill.skillLevel);
						List<int> itemCost = XHPublicFunction.GetIntInterception (skill.costItem, ':');
						// Cost grows linearly with level: with parts 2 and 3 equal to 100 and 50,
						// level 3 costs 100 + 2 × 50 = 200. The cost string must split on ':' into
						// at least four integers.
						int cost = itemCost [2] + ((getSkill.skillLevel - 1) * itemCost [3]);
						
						XHPublicFunction.SetUILabelContentPath (skillGridList[i], "Value/Gold/Value", cost.ToString ());
						huiTran.gameObject.SetActive(false);
						
						btnTarget = skillGridList[i].Find("BtnAdd");
						button = btnTarget.GetComponent<UIButton>();
						if(button.onClick.Count == 0)
						{
							EventDelegate.Add(button.onClick, SkillBtnEvent);
						}
						
						SetSkillGridElable (skillGridList[i], true);
					}
				}
			}
			
			if (roleType == XHRoleType.Master && roleFinsh != null)
			{
				roleFinsh();
			}

		};


		XHLoadAssetBundle.LoadAssetResIcon();
	}
	
	/// <summary>
	/// Unlocked slots show the value and add button; locked slots show only the lock.
	/// </summary>
	private void SetSkillGridElable(Transform item, bool result)
	{
		Transform target = item.Find ("Value");
		target.gameObject.SetActive (result);
		
		target = item.Find ("BtnAdd");
		target.gameObject.SetActive (result);
		
		target = item.Find ("Lock");
		target.gameObject.SetActive (!result);	
		
		target = item.Find("Sprite");
	}
	
	
	/// <summary>
	/// 技能升级
	/// </summary>
	public void SkillBtnEvent ()
	{
		UIButton button = UIButton.current;
		bool result = true;
		// During guide wave 10, the first click is forced onto grid slot 0 as skill 6, whatever
		// button was pressed.
		if (TFGuideManager.guideWave == 10 && isNewPlayer) {
			isNewPlayer = false;
			result = false;
			skillIndex = 6;
			clickSkill = skillGridList[0];
			skillTarget = skillGridList[0];
		}
		if (result) {
			clickSkill = button.transform.parent;
			string number = clickSkill.name;
			// The parent's name must have an integer after its first five characters. A suffix of
			// 0 becomes 6, because slot 0 holds the rotated last skill; suffix 2 stays 2.
			skillIndex = int.Parse (number.Substring (5, number.Length - 5));
			if (skillIndex == 0) {
				skillIndex = 6;
			}
			skillTarget = button.transform.parent;
		}

		SkillUpGround ();
	}

	private void SkillIconBtnEvent()
	{
		// Parses the skill id from the texture's name (set in FillSkill) and the slot from the
		// parent's name.
		UIButton button = UIButton.current;
		string number = button.transform.parent.name;
		
		// The dialog prefab is loaded once and cached; each click creates a fresh dialog instance
		// from it.
		if (skillDialogPrefab == null) {
			LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target) {
				skillDialogPrefab = target as GameObject;
				skillDialogTarget = XHPublicFunction.CreateObjReture(transform, skillDialogPrefab, Vector3.zero, "SkillDialog").transform;
				SetStarmapPanelBtnEvent (int.Parse(button.name), int.Parse (number.Substring (5, number.Length - 5)));
			};
			
			TFResources.LoadUIPrefabs("XHUI/SmallDialog/SkillDialog", callBack, true);
		} else {

			skillDialogTarget = XHPublicFunction.CreateObjReture(transform, skillDialogPrefab, Vector3.zero, "SkillDialog").transform;
			SetStarmapPanelBtnEvent (int.Parse(button.name), int.Parse (number.Substring (5, number.Length - 5)));
		}
	}
	
	private void SetStarmapPanelBtnEvent(int skillId, int index)
	{
		UIButton[] btns = skillDialogTarget.GetComponentsInChildren<UIButton> (true);
		// This local dictionary is separate from the panel's field, so the dialog's handlers are
		// kept under the dialog's own name.
		Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> uiButtDict = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> ();
		
		for (int i = 0, max = btns.Length; i < max; i++) {
			switch (btns [i].name) {
			case "BtnClose":
			case "BoxCollider":
				// The close button and the background collider both close the dialog.
				uiButtDict.Add (btns [i], new XHDelegateListen.UIPanelBtnHandle (CloseSkillWindow));
				break;
			}
		}
		
		XHDelegateListen.AddBtnEventByUIButton (uiButtDict, new EventDelegate.Callback (StarSkillButtonEvent), skillDialogTarget.name);
		
		FillSkillDialogPanel (skillId, index);
	}
	
	private void StarSkillButtonEvent()
	{
		UIButton btn = UIButton.current;		
		// Looks up the handler registered for this button under the dialog's name and runs it.
		XHDelegateListen.PerformUIPanelBtnEvent (skillDialogTarget.name, btn);
	}
	
	/// <summary>
	/// 关闭窗口.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CloseSkillWindow (GameObject obj)
	{			
		// Handlers are removed before the dialog is destroyed so no entry keyed by its name is
		// left behind.
		XHDelegateListen.RemoveUIPanelBtnEvent (skillDialogTarget.name);		
		StartCoroutine(XHPublicFunction.ShootDestroy(skillDialogTarget.gameObject));
	}
	
	/// <summary>
	/// 填充技能弹框内容信息.
	/// </summary>
	/// <param name="skillId">Skill identifier.</param>
	/// <param name="index">Index.</param>
	private void FillSkillDialogPanel(int skillId, int index)
	{
		// Always reads tower skill data and the tower skill list, so the dialog shows tower
		// values.
		XHTowerSkill skillData = null;
		if (roleType == XHRoleType.Hero) {
			skillData = XHHeroXMLDataManage.Instance.GetTowerSkillData (skillId);
		} else {
			skillData = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData (skillId);
		}

		
		// Looks up the level by the slot's skill number. If no entry matches, the level stays 0.
		int length = heroAttribute.getTowerSkillList.Count;
		int skillLevel = 0;
		for (int i = 0; i < length; i++) {
			// Dialog index is the slot: slot 0 holds skill 6 and slot i skill i, as in SkillBtnEvent.
			if (heroAttribute.getTowerSkillList [i].skillIndex == (index == 0 ? 6 : index)) {
				skillLevel = heroAttribute.getTowerSkillList [i].skillLevel;
				break;
			}
		}
		
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "Name", skillData.skillName);
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "LV", "Lv." + skillLevel.ToString ());
		
		List<int> itemCost = XHPublicFunction.GetIntInterception (skillData.costItem, ':');
		
		// Shows the cost of learning the next level: at level 0 the cost is part 2 alone, and the
		// target level shown is 1.
		int cost = itemCost [2] + (skillLevel * itemCost [3]);
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "Bottom/Cost", "升级需要的银币: " + cost.ToString ());
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "Bottom/Level", "将要学习的等级: " + (skillLevel+ 1).ToString ());
		XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(skillData.skillIcon, XHPropType.skill), 
		                                      (UnityEngine.Object texture) => {
			UITexture[] array = skillDialogTarget.GetComponentsInChildren<UITexture>(true);
			array[0].mainTexture = texture as Texture;
			array[0].MakePixelPerfect();
		});
		
		// The upper text describes the current level and the lower text the next one.
		string desc = XHGameDescInfo.Instance.CompSkillValueDesc (skillData, skillLevel, heroDesc);
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "Up/Desc", desc);
		
		desc = XHGameDescInfo.Instance.CompSkillValueDesc (skillData, (skillLevel + 1), heroDesc);
		XHPublicFunction.SetUILabelContentPath (skillDialogTarget, "Down/Desc", desc);
	}
	
	/// <summary>
	/// 技能升级操作
	/// </summary>
	protected virtual void SkillUpGround()
	{
	}

	protected virtual void ArtOfPanel()
	{
		XHUIViewPublicFunction.LoadRemind("暂未开放该功能");
	}
	
	protected virtual void FatePanel()
	{
	}
	
	/**************************************** 星图  ****************************************/
	
	protected virtual void StarMapPanel()
	{
		
	}	
	
	protected virtual void ArtifactPanel()
	{
		
	}

	protected virtual void WingsPanel()
	{

	}
	
	/// <summary>
	/// The star button's name decides the action: "RoleStar" runs StarEvent, and any other name
	/// unlocks the master.
	/// </summary>
	protected void UnlockStar(GameObject obj)
	{
		if (obj.name == "RoleStar") {
			StarEvent();
		} else {
			UnLockMaster();
		}
	}
	
	/// <summary>
	/// 解锁星级.
	/// </summary>
	protected virtual void StarEvent()
	{
		
	}
	protected virtual void UnLockMaster()
	{
		
	}

	/// <summary>
	/// 进阶操作
	/// </summary>
	protected virtual void RoleAdvance()
	{
	}

	/// <summary>
	/// 输入芯片事件
	/// </summary>
	/// <param name="equipList">Equip list.</param>
	protected virtual void ChipEquip(List<XHHeroServerWearEquip> equipList)
	{
		
	}

	/// <summary>
	/// The name comes from FillAttributePanel: "BtnAKeyEquip" equips all, and any other name
	/// advances.
	/// </summary>
	protected void BtnTypeTwo(GameObject obj)
	{
		if (obj.name == "BtnAKeyEquip") {
			AKeyEquipEvent ();
		} else {
			RoleAdvance ();
		}
	}

	protected virtual void AKeyEquipEvent()
	{

	}

	protected virtual void WearEquipSuccessed(XHHeroAttribute hero)
	{
	}

	/// <summary>
	/// The slot name's characters from index 6 on give a 1-based slot: "Equip_3" reads wearList[2].
	/// </summary>
	protected virtual void BtnEquipEvent(GameObject obj)
	{
		nowEquipConten = obj.transform;
		string str = obj.name;
		int index = int.Parse (str.Substring (6, str.Length - 6));
		wearEquipPart = heroAttribute.wearList [index - 1].eqPart;
		// The wear panel is created once under the shared UI parent and later reused by
		// reactivating it; either way it is re-initialised for the clicked slot.
		if (wearEquipPanel == null) {
			LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target) {
				wearEquipPanel = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "XHHeroWearEquipPanel");
				heroWearEquipScr = wearEquipPanel.GetComponent<XHHeroWearEquip>();
				heroWearEquipScr.InitElement(heroAttribute.wearList [index - 1].eqState, heroAttribute, wearEquipPart, roleType);
			};
			
			TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/HeroWearEquip", callBack, true);
		} else {
			wearEquipPanel.SetActive(true);
			heroWearEquipScr.InitElement(heroAttribute.wearList [index - 1].eqState, heroAttribute, wearEquipPart, roleType);
		}
	}
}
