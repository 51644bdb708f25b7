/*
 * Shows one hero's detail panel, with a fate tab and a star-map tab. Awake registers the instance
 * and subscribes to the hero view's single event, and OpenRolePanel fills the panel for the hero
 * it receives. LoadRoleGridFinsh loads three prefabs one after another and shows the panel only
 * when the last one arrives. FatePanel builds or grows a grid of fate rows, collects every hero
 * those fates name into heroFateList, and fills the head icons once the icon assets finish
 * loading. StarMapPanel fills one row per star map from the server's star list; clicking an
 * unlocked row sends act_6031 and opens a star-map window, whose upgrade button sends act_6032 and
 * advances starMapOpenData and hasStarValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 武将信息面板
/// </summary>
public class XHSingleHreoView : XHRoleElementBase
{
	/// <summary>
	/// Set by the chained loads in LoadRoleGridFinsh; FatePanel, AddFateGrid and StarMapPanel read
	/// them, so those loads must finish first.
	/// </summary>
	private GameObject fatePrefab;
	private GameObject fateHeadPrefab;
	private GameObject starPrefab;
	/// <summary>
	/// starMapPrefab is loaded on the first OpenStarMapPanel and reused after that; starMapPanel is
	/// the window instance currently open.
	/// </summary>
	private GameObject starMapPrefab;
	private Transform starMapPanel;
	/// <summary>
	/// Flipped by StarUseTool and sent as shxh 1 or 0 with each upgrade request.
	/// </summary>
	private bool isStarTool = false;

	/// <summary>
	/// The star-map record being worked on: FindStarMap overwrites it for each row, StarMapEvent
	/// sets it for the clicked row, and UpgradeStarMap advances it.
	/// </summary>
	private XHStarMap starMapOpenData;
	private XHStarMapSoul starMapSoul;
	/// <summary>
	/// Flat list of every hero named by the current hero's fates, in fate order; the fill delegate
	/// in FatePanel walks it with a running offset, so its order must match fateList.
	/// </summary>
	private List<XHHeroAttribute> heroFateList = new List<XHHeroAttribute>();
	/// <summary>
	/// Row transforms kept across calls; the list only grows, and rows beyond the current fate
	/// count are hidden.
	/// </summary>
	private List<Transform> fateItemList = new List<Transform>();
	private List<int> hasHeroFateIdList = new List<int>();
	private List<Transform> starMapList = new List<Transform>();
	/// <summary>
	/// Sum of star levels over all opened maps, shown on the progress bar against a maximum of 180.
	/// </summary>
	private int hasStarValue = 0;

	private GameObject starPanel;
	private GameObject starAttributePanel;
	private GameObject starAttributeBtn;
	/// <summary>
	/// Set once the attribute totals are filled, so StarInfoBtnEvent recomputes them only after
	/// PageChange clears it.
	/// </summary>
	private bool isOpenStarMap = false;
	/// <summary>
	/// The star point currently highlighted, and the sprite name it had before, which is restored
	/// when another point is picked.
	/// </summary>
	private GameObject nowClickStar;
	private string spriteName;
	/// <summary>
	/// Point layout placed under the star-map window; while it is non-null, FillStarMapPanel skips
	/// reading the row label and loading the layout again.
	/// </summary>
	private Transform starPointPanel;
	/// <summary>
	/// Twelve sprite-name pairs indexed by starId - 1; they are cleared for each new window, so a
	/// non-empty list marks a refill of the same window.
	/// </summary>
	private List<string> starName = new List<string>();

	protected override void Awake()
	{
		XHRoleElementBase.Instance = this;
		roleType = XHRoleType.Hero;
		// OpenRolePanel removes this subscription after its first call, so only the first hero
		// sent to this instance fills it.
		XHHeroView.Insatnce.singleEvent += OpenRolePanel;
		starPanelPos = new Vector3(-250, -105, 0);
		act = "act6";
		roleIdkey = "heroId";
		Init();
	}

	/// <summary>
	/// The two star panels are found here, after Awake's Init, and StarMapPanel and
	/// StarInfoBtnEvent need them.
	/// </summary>
	void Start()
	{
		XHScenePanelManager.instance.AddTitleTarget(gameObject);
		starPanel = transform.Find("MainElement/PanelType/FivePanel/StarPanel").gameObject;
		starAttributePanel = transform.Find("MainElement/PanelType/FivePanel/AttributePanel").gameObject;
		panelDepth = 6;
		RolePanelBtnEvent();
		XHTitleElementView.Insatnce.SetEnable(true);
	}

	protected override void InitEquipBtn()
	{
		base.InitEquipBtn();
		starAttributeBtn = transform.Find("MainElement/PanelType/FivePanel/ButtonStarInfo").gameObject;
		// Dictionary.Add throws on a duplicate key, so this must run only once per instance.
		uiButtDict.Add(starAttributeBtn.GetComponent<UIButton>(), StarInfoBtnEvent);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Returns to the hero list unless a source panel is open, which is what FindHeroSource
		// opens.
		if(!XHFixedConstFunction.Insatnce.isOpenSourcePanel)
		{
			XHHeroView.Insatnce.SingleBackHeroPanel();
		}
		wearEquipEvent -= this.WearEquipSuccessed;
		chipEquipEvent -= this.ChipEquip;
		Destroy(wearEquipPanel);
	}

	protected virtual void OpenRolePanel(XHHeroAttribute hero)
	{
		heroAttribute = hero; 
		HeroMessage();
		TFCharacter.SetHeroUITexture(roleTexture, heroAttribute.heroXml.heroID, 450, true);
		XHHeroView.Insatnce.singleEvent -= OpenRolePanel;
	}

	protected override void LoadRoleGridFinsh()
	{
		// Takes the skill prefab from arrange before FatePanel and StarMapPanel replace
		// arrange.gridPrefab with their own prefabs.
		skillPrefab = arrange.gridPrefab;
		LoaderInfo.CallBack fateCallBack = delegate(UnityEngine.Object fateTarget)
		{
			fatePrefab = fateTarget as GameObject;
			LoaderInfo.CallBack fateHeadCallBack = delegate(UnityEngine.Object fatehead)
			{
				fateHeadPrefab = fatehead as GameObject;
				LoaderInfo.CallBack starCallBack = delegate(UnityEngine.Object star)
				{
					// Each callback starts the next load, so alpha is raised and the loading
					// dialog ended only after all three prefabs are in.
					gameTargetPanel.alpha = 1;
					starPrefab = star as GameObject;
					XHScenePanelManager.instance.EndUplodeDialog();
				};
				TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/StarMap/ItemStar",starCallBack,true);
			};
			TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/HeroFateHead",fateHeadCallBack,true);
		};
		TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/ItemFate",fateCallBack,true);
	}

	protected override void PageChange(GameObject obj)
	{
		base.PageChange(obj);
		isOpenStarMap = false;
	}

	/// <summary>
	/// Returns true if id was already recorded; otherwise records it and returns false, so calling
	/// twice with 7 gives false, then true.
	/// </summary>
	private bool JudgeFateId(int id)
	{
		int fateCount = hasHeroFateIdList.Count;
		for (int i = 0; i < fateCount; i++)
		{
			if (hasHeroFateIdList[i] == id)
			{
				return true;
			}
		}
		hasHeroFateIdList.Add(id);
		return false;
	}

	/// <summary>
	/// 羁绊界面
	/// </summary>
	protected override void FatePanel()
	{
		// Cleared on each call so it holds only the current hero's fate members.
		heroFateList.Clear();
		List<int> fateList = heroAttribute.heroXml.heroRelationship;
		List<int> fateHeroId = new List<int>();
		int length = fateList.Count;
		// The first call builds the grid with one row per fate, five visible at 113 apart; later
		// calls only add rows.
		if(fateItemList.Count == 0)
		{
			panelPath = "MainElement/PanelType/FourPanel/FatePanel";
			arrange.line = 5;
			arrange.column = 1;
			arrange.startPos = new Vector3(0,119,0);
			arrange.clipSize= new Vector2(450,450);
			arrange.gridPrefab = fatePrefab;
			arrange.lineDis = 113;
			totalCount = length;
			arrange.isVertical = true;
			arrange.totalCount = totalCount;
			panelDepth = 6;
			CreateGridPanel();
			for(int j = 0;j < itemList.Count;j++)
			{
				fateItemList.Add(itemList[j]);
			}
		}
		else 
		{
			// With 3 existing rows and 5 fates, 2 rows are added; with fewer fates nothing is
			// added and the extra rows are hidden by the delegate.
			AddFateGrid(length - fateItemList.Count);
		}
		for (int i = 0; i < length; i++)
		{
			XHHeroFate heroFate = XHHeroXMLDataManage.Instance.GetHeroFateData(fateList[i]);
			fateHeroId = heroFate.heroIdList;
			// Uses the owned hero when there is one; otherwise it builds a placeholder from the
			// XML with nNum 100. Ids found in neither place are not added.
			for (int j = 0; j < fateHeroId.Count; j++)
			{
					XHHeroAttribute hero = XHHeroDataManage.Instance.GetHeroByID(fateHeroId[j]);
					if (hero != null)
					{
						heroFateList.Add(hero);
						XHLoadAssetBundle.SaveSingleLoadElement(21,hero.heroXml.heroHeadIcon);
					}
					else 
					{
						XHHeroXMLAttribute heroXml = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(fateHeroId[j]);
						if(heroXml != null)
						{
							hero = new XHHeroAttribute();
							hero.heroXml = heroXml;
							hero.star = heroXml.heroStar;
							hero.nNum = 100;
							heroFateList.Add(hero);
							XHLoadAssetBundle.SaveSingleLoadElement(21,heroXml.heroHeadIcon);
						}
					}
			}
		}
		// Assigned before LoadAssetResIcon so it is in place when the queued icons finish loading.
		XHLoadAssetBundle.loadFinshHandle = delegate()
		{
			int heroCount = heroFateList.Count;
			int starIndex = 0;
			int heroFateStart = 0;
			int fateCount = fateList.Count;

			// length is reused here as the number of row transforms, not the fate count.
			length = fateItemList.Count;
			for (int i = 0; i < length; i++)
			{
				if (i >= fateCount)
				{
					fateItemList[i].gameObject.SetActive(false);
				}
				else 
				{
					fateItemList[i].gameObject.SetActive(true);
					XHHeroFate heroFate = XHHeroXMLDataManage.Instance.GetHeroFateData(fateList[i]);
					// Places heads from heroFateStart at x = -174 + 74 * slot. For fates with 2
					// and 3 members, row 0 takes entries 0 and 1 at x -174 and -100, then
					// heroFateStart becomes 2 and row 1 takes entries 2 to 4.
					for (int j = heroFateStart; j < heroCount; j++)
					{
						// Heads are reused by their name head_N and created only when missing.
						Transform target = fateItemList[i].Find("head_" + starIndex);
					    if (target == null)
						{
							target = XHPublicFunction.CreateObj(fateItemList[i],fateHeadPrefab,new Vector3(-174 + starIndex * 74,66,0),"head_"+starIndex);
						}
						target.localScale = new Vector3(0.6f,0.6f,1);
						XHUIFillFunction.LoadTextureFill(target,true,heroFateList[j].heroXml.heroID,XHPropType.heroType,heroFateList[j].heroXml.heroHeadIcon);
						XHPublicFunction.SetUISpriteContentPath(target,"Background","item_" + XHWordTextDesc.Instance.Quality(heroFateList[j].heroXml.heroColor),false);
						// Bg is shown whenever nNum is non-zero, which includes the placeholders
						// built with 100.
						if(heroFateList[j].nNum != 0)
						{
							Transform light = target.Find("Bg");
							light.gameObject.SetActive(true);
						}
						// Adds the click handler only when the button has none, so reused heads
						// don't stack handlers.
						AddFateHeadEvent(target);
						XHUIFillFunction.FillMark(target,heroFateList[j].heroXml.heroColor,21,heroFateList[j].heroXml.heroID);
						starIndex++;
						if (starIndex == heroFate.heroIdList.Count)
						{
							// Hides the slots this fate doesn't use, then moves the offset past
							// its members.
							FateFalse(fateItemList[i],starIndex);
							heroFateStart += starIndex;
							starIndex = 0;
							break;
						}
					}
					XHPublicFunction.SetUILabelContentPath(fateItemList[i],"Desc",XHGameDescInfo.Instance.ArgValueStr(heroFate, "+"));
				}
			}
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	private void AddFateHeadEvent(Transform item)
	{
		UIButton btn = item.GetComponent<UIButton>();
		if(btn.onClick.Count == 0)
		{
			EventDelegate.Add(btn.onClick,FindHeroSource);
		}
	}

	private void FindHeroSource()
	{
		// The child UITexture's name is parsed as the hero id; int.Parse throws if that name is
		// not an integer.
		XHUIViewPublicFunction.LoadSourcePanel(null,null,21,int.Parse(UIButton.current.GetComponentInChildren<UITexture>().name));
	}
 
	private void FateFalse(Transform gridParent,int startIndex)
	{
		// Hides slots from startIndex up to slot 4, so five heads is the most one row handles.
		for (int i = startIndex; i < 5; i++)
		{
			Transform target = gridParent.Find("head_" + i);
			if (target != null)
			{
				target.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 增加羁绊显示格子
	/// </summary>
	private void AddFateGrid(int addCount)
	{
		if (addCount <= 0)
			return;
		int count = fateItemList.Count;
		// The new rows go below the last row, lineDis apart: a last row at y -107 with lineDis 113
		// puts them at -220, -333 and so on. This needs at least one row, which holds because
		// FatePanel calls it only after the grid has been built.
		Transform target = fateItemList[fateItemList.Count - 1];
		for (int i = 0; i < addCount; i++)
		{
			Transform grid = XHPublicFunction.CreateObj(target.parent,fatePrefab,new Vector3(0,(target.localPosition.y - arrange.lineDis * (i + 1)),0),"Item_"+count);
			fateItemList.Add(grid);
		}
	}

	public XHHeroAttribute GetHeroAttribute(int heroId)
	{
		// Linear search by hero id; returns the first match, or null when none is found.
		int length = heroFateList.Count;
		for (int i = 0; i < length; i++)
		{
			if (heroId == heroFateList[i].heroXml.heroID)
				return heroFateList[i];
		}
		return null;
	}

	#region 星图
	protected override void StarMapPanel()
	{
		starPanel.SetActive(true);
		starAttributePanel.SetActive(false);
		starAttributeBtn.name = "ButtonStarInfo";
		int count = XHHeroDataManage.Instance.heroStarInfoList.Count;
		// Reset and recounted by FindStarMap for every row on each call.
		hasStarValue = 0;
		// The first call builds a grid configured for 12 entries; later calls refill the stored
		// rows.
		if(starMapList.Count == 0)
		{
			panelPath = "MainElement/PanelType/FivePanel/StarPanel";
			arrange.line = 4;
			arrange.column = 1;
			arrange.startPos = new Vector3(3,170,0);
			arrange.clipSize= new Vector2(450,455);
			arrange.gridPrefab = starPrefab;
			arrange.lineDis = 114;
			totalCount = 12;
			arrange.isVertical = true;
			arrange.totalCount = totalCount;
			panelDepth = 6;
			CreateGridPanel();
			for (int i = 0; i < itemList.Count; i++)
			{
				FindStarMap(itemList[i],count,i);
				starMapList.Add(itemList[i]);
			}
		}
		else 
		{
			for (int i = 0; i < starMapList.Count; i++)
			{
				FindStarMap(starMapList[i],count,i);
			}
		}
		XHPublicFunction.SetProgressValue(transform,"MainElement/PanelType/FivePanel/ProgressBar",hasStarValue,180);
	}
	
	/// <summary>
	/// 设置对应位置的星魂
	/// </summary>
	private void FindStarMap(Transform grid,int length,int index)
	{
		bool hasStarMap = false;
		int starId = 0;
		int starLv = 0;
		if (length > 0)
		{
			// Row index i stands for star id i + 1; a match takes the server level and adds it to
			// hasStarValue. With server entries [{starId 3, lv 5}], row 2 shows level 5 and adds
			// 5.
			for (int j = 0; j < length; j++)
			{
				// A map counts as opened when the server list holds starId index+1 at any position,
				// whatever order the stars come in.
				starId = XHHeroDataManage.Instance.heroStarInfoList[j].starId;
				if(index + 1 == starId)
				{
					starLv = XHHeroDataManage.Instance.heroStarInfoList[j].starLv;
					starMapOpenData = XHHeroXMLDataManage.Instance.GetStarMap(starId,starLv);
					hasStarMap = true;
					hasStarValue += starLv;
					break;
				}
			}
		}
		// Unopened maps borrow the level-1 record for their name and id, and its starLv is set to
		// 0 so the row shows no points.
		if (!hasStarMap) 
		{
			starLv = 1;
			starMapOpenData = XHHeroXMLDataManage.Instance.GetStarMap((index + 1),starLv);
			starMapOpenData.starLv = 0;
			starLv = 0;
		}
		FillStarMap(grid,starLv,index);
	}

	private void StarInfoBtnEvent(GameObject obj)
	{
		if (obj.name == "ButtonStarInfo")
		{
			// The totals are computed only on the first open after PageChange clears
			// isOpenStarMap; later opens just switch panels.
			if (!isOpenStarMap)
			{
				List<XHStarMapAttributeValue> starMapAttributeValue = XHGameDescInfo.Instance.StarMapAttribute();
				int starCount = starMapAttributeValue.Count;
				int valueMount = 0;
				string value = string.Empty;
				for (int i = 0; i < starCount; i++)
				{
					valueMount += starMapAttributeValue[i].starMapValue;
					value += starMapAttributeValue[i].starMapValue + "\n";
				}
				XHPublicFunction.SetUILabelContentPath(starAttributePanel.transform,"Power/PowerValue",valueMount.ToString());
				XHPublicFunction.SetUILabelContentPath(starAttributePanel.transform,"Value",value);
			}
			isOpenStarMap = true;
			starPanel.SetActive(false);
			starAttributePanel.SetActive(true);
			// The button's name records which panel is showing, and the next click reads it to
			// decide which way to switch.
			obj.name = "StarAttributeBack";
		}
		else 
		{
			obj.name = "ButtonStarInfo";
			starPanel.SetActive(true);
			starAttributePanel.SetActive(false);
		}
	}

	private void FillStarMap(Transform grid,int level,int index)
	{
		XHPublicFunction.SetUILabelContentPath(grid,"Name",starMapOpenData.starName);
		// A map is unlocked when the hero level reaches starNeedLv; locked rows show 0/15 and the
		// lock sprite whatever the level.
		if (heroAttribute.heroXml.heroLevel >= starMapOpenData.starNeedLv)
		{
			XHPublicFunction.SetUILabelContentPath(grid,"Point",level.ToString() + "/15");
			XHPublicFunction.SetUISpriteContentPath(grid,"State","star_light",true);
		}
		else 
		{
			XHPublicFunction.SetUILabelContentPath(grid,"Point","0/15");
			XHPublicFunction.SetUISpriteContentPath(grid,"State","suo",true);
		}
		XHPublicFunction.AddBtnEvent(grid.gameObject,StarMapEvent,XHButtonEventType.UIButton);
		// The row is renamed to the record id, which StarMapEvent parses back.
		grid.name = starMapOpenData.id.ToString();
		// CloseStarMapWindow passes -1, which skips reloading the row image.
		if (index + 1 > 0)
		{
			TFResources.LoadImage("StarMap/" + (index + 1),delegate(UnityEngine.Object texture) 
			{
				XHPublicFunction.SetUITextureContentPath(grid,"StarType",texture as Texture,false);
			});
		}
	}

	private void StarMapEvent()
	{
		UIButton starMapItem = UIButton.current;
		int starMapId = int.Parse(starMapItem.name);
		nowClickItem = starMapItem.transform;
		starMapOpenData = XHHeroXMLDataManage.Instance.GetStarMap(starMapId);
		if (heroAttribute.heroXml.heroLevel >= starMapOpenData.starNeedLv)
		{
			Dictionary<string,object> data = new Dictionary<string, object>
			{
				{"xzId",starMapOpenData.starId},
				{"action","act_6031"},
				{"heroId",heroAttribute.heroXml.heroID}
			};
			// The receive handler is registered before sending so the reply to act_6031 reaches
			// OpenStarMapPanel.
			ValteTra.RegisterReceiveEvent("act_6031", OpenStarMapPanel);
			ValteTra.SendData(act, data);
		}
		else 
		{
			XHUIViewPublicFunction.LoadRemind("未达到激活等级");
		}
	}

	private void OpenStarMapPanel(string mesg)
	{
		if (ReceieveResult(mesg, XHServerModel.Null))
		{
			starName.Clear();
			// Parsed with false here; UpgradeStarMap parses upgrade replies with true.
			starMapSoul = XHParsJsonData.ParseStarMapData(mesg,false);
			if(starMapPrefab == null)
			{
				LoaderInfo.CallBack callBack = delegate(UnityEngine.Object star) 
				{
					starMapPrefab = star as GameObject;
					starMapPanel = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget,starMapPrefab,Vector3.zero,"StarMapPanel").transform;
					SetStarmapPanelBtnEvent();
				};
				TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/StarMap/StarMapUI",callBack,true);
			}
			else 
			{
				starMapPanel = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget,starMapPrefab,Vector3.zero,"StarMapPanel").transform;
				SetStarmapPanelBtnEvent();
			}
		}
	}

	private void SetStarmapPanelBtnEvent()
	{
		FillStarMapPanel();
		UIButton[] btn = starMapPanel.GetComponentsInChildren<UIButton>(true);
		Dictionary<UIButton,XHDelegateListen.UIPanelBtnHandle> handles = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
		int length = btn.Length;
		for (int i = 0; i < length; i++)
		{
			// Buttons are matched by name; any other names get no handler.
			switch (btn[i].name)
			{
			case "BtnClose":
				handles.Add(btn[i],CloseStarMapWindow);
				break;
			case "Upgrade":
				handles.Add(btn[i],StarMapUpgrade);
				break;
			case "IsTool":
				handles.Add(btn[i],StarUseTool);
				break;
			}
		}
		// Handlers are registered under the window's name, and StarMapButtonEvent dispatches the
		// clicked UIButton to them.
		XHDelegateListen.AddBtnEventByUIButton(handles,StarMapButtonEvent,starMapPanel.name);
	}

	private void StarMapButtonEvent()
	{
		UIButton btn = UIButton.current;
		XHDelegateListen.PerformUIPanelBtnEvent(starMapPanel.name,btn);
	}

	private void FillStarMapPanel()
	{
		if (starPointPanel == null)
		{
			// Reads the clicked row's Point label; a leading 0 (locked or unopened) forces starLv
			// 0 so no points light.
			UILabel label = nowClickItem.Find("Point").GetComponent<UILabel>();
			string[] labelStr = XHPublicFunction.GetStrArray(label.text,'/');
			if (labelStr[0] == "0")
			{
				starMapOpenData.starLv = 0;
			}
		}
		XHPublicFunction.SetProgressValue(starMapPanel,"ProgressBar",starMapOpenData.upProbability,100);
		XHPublicFunction.SetUILabelContentPath(starMapPanel,"Number","拥有星魂数 " + starMapSoul.soul);
		XHPublicFunction.SetUILabelContentPath(starMapPanel,"IsTool/LabelValue",starMapOpenData.needProtectionNum.ToString());
		XHPublicFunction.SetUILabelContentPath(starMapPanel,"Name",starMapOpenData.starName);
		XHPublicFunction.SetUILabelContentPath(starMapPanel,"StarAttribute/Name",starMapOpenData.starName);
		XHPublicFunction.SetUILabelContentPath(starMapPanel,"StarAttribute/Value","[33D951]" + XHWordTextDesc.Instance.GetFightWold(starMapOpenData.attributeId) + "[-]+" 
		                                       + starMapOpenData.attributeValue);
		if(starName.Count == 0)
		{
			starName.Add("bai_yang");
			starName.Add("jin_niu");
			starName.Add("shuang_zi");
			starName.Add("ju_xie");
			starName.Add("starshi_zi");
			starName.Add("chu_nv");
			starName.Add("startian_ping");
			starName.Add("startian_starxie");
			starName.Add("she_shou");
			starName.Add("mo_jie");
			starName.Add("shui_starping");
			starName.Add("shuang_yu");
		}
		else 
		{
			// Runs only on a refill of the same window, such as after an upgrade, since starName
			// is cleared for each new window.
			XHUIViewPublicFunction.LabelWarnText(starMapOpenData.attributeValue,100,0.4f);
		}
		// starId must be 1 to 12. Splitting on '_' gives the two sprite names, so "jin_niu" gives
		// "jin" and "niu".
		string[] name = XHPublicFunction.GetStrArray(starName[starMapOpenData.starId - 1],'_');
		XHPublicFunction.SetUISpriteContentPath(starMapPanel,"Name/Sprite1",name[0],true);
		XHPublicFunction.SetUISpriteContentPath(starMapPanel,"Name/Sprite2",name[1],true);
		XHPublicFunction.SetUISpriteContentPath(starMapPanel,"Name/Sprite3","zuo",true);
		TFResources.LoadImage("StarMap/" + starMapOpenData.starId,delegate(UnityEngine.Object texture) 
		                      {
			XHPublicFunction.SetUITextureContentPath(starMapPanel,"Star",texture as Texture,true);
		});
		if(starPointPanel == null)
		{
			LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target) 
			{
				starPointPanel = XHPublicFunction.CreateObj(starMapPanel,target as GameObject,new Vector3(-170,168,0),"StarPoint");
				UpdateStarPointState();
			};
			// The point layout prefab is chosen by star id.
			TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/StarMap/Star" + starMapOpenData.starId,callBack,true);
		}
		else 
		{
			UpdateStarPointState();
		}
	}

	private void UpdateStarPointState()
	{
		List<UISprite> pointList = new List<UISprite>();
		// Collects the 15 point sprites named "1" to "15", then the 14 line sprites line0 to
		// line13, giving 29 entries.
		for (int j = 1; j < 16; j++)
		{
			pointList.Add(starPointPanel.Find(j.ToString()).GetComponent<UISprite>());
		}
		for (int i = 0; i < 14; i++)
		{
			pointList.Add(starPointPanel.Find("line" + i).GetComponent<UISprite>());
		}
		int number = 0;
		for (int i = 0; i < pointList.Count; i++)
		{
			if (i <= 14)
			{
				// Point i is lit when starLv is at least i + 1; with starLv 3, points 1 to 3 are
				// lit.
				if (starMapOpenData.starLv >= i + 1)
				{
					pointList[i].spriteName = "dianliang";
				}
				XHPublicFunction.AddBtnEvent(pointList[i].gameObject,BtnEventStar,XHButtonEventType.UIEventTrigger);
			}
			else
			{
				// Line k is fully opaque when starLv is at least k + 2; with starLv 3, line0 and
				// line1 are opaque and the rest are half transparent.
				if (starMapOpenData.starLv >= number + 2)
				{
					pointList[i].color = Color.white;
				}
				else 
				{
					pointList[i].color = new Color(1,1,1,0.5f);
				}
				number++;
			}
		}
	}

	private void BtnEventStar()
	{
		UIEventTrigger trigger = UIEventTrigger.current;
		// Clicking the highlighted point again does nothing; otherwise the previous point's sprite
		// is restored first.
		if (nowClickStar != trigger.gameObject)
		{
			UISprite sprite = null;
			if (nowClickStar != null)
			{
				sprite = nowClickStar.GetComponent<UISprite>();
				sprite.spriteName = spriteName;
				sprite.MakePixelPerfect();
			}
			nowClickStar = trigger.gameObject;
			// The point's name is a level number, so this shows the attribute of that level of the
			// current map.
			XHStarMap starMap = XHHeroXMLDataManage.Instance.GetStarMap(starMapOpenData.starId,int.Parse(trigger.name));
			XHPublicFunction.SetUILabelContentPath(starMapPanel,"StarAttribute/Name",starMap.starName);
			XHPublicFunction.SetUILabelContentPath(starMapPanel,"StarAttribute/Value","[33D951]" + XHWordTextDesc.Instance.GetFightWold(starMap.attributeId) + "[-]+" 
			                                       + starMap.attributeValue);
			sprite = nowClickStar.GetComponent<UISprite>();
			spriteName = sprite.spriteName;
			sprite.spriteName = "star_light";
			sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// 关闭星魂界面
	/// </summary>
	private void CloseStarMapWindow(GameObject obj)
	{
		XHDelegateListen.RemoveUIPanelBtnEvent(starMapPanel.name);
		// Refreshes the clicked row with the level reached in the window; index -1 skips its image
		// reload.
		FillStarMap(nowClickItem,starMapOpenData.starLv,-1);
		StartCoroutine(XHPublicFunction.ShootDestroy(starMapPanel.gameObject));
		// Shows hasStarValue, including the increments UpgradeStarMap made while the window was
		// open.
		XHPublicFunction.SetProgressValue(transform,"MainElement/PanelType/FivePanel/ProgressBar",hasStarValue,180);
	}

	private void StarMapUpgrade(GameObject obj)
	{
		Dictionary<string,object> data = new Dictionary<string,object>();
		if (isStarTool)
		{
			data.Add("shxh",1);
		}
		else 
		{
			data.Add("shxh",0);
		}
		data.Add("xzId",starMapOpenData.starId);
		data.Add("heroId",heroAttribute.heroXml.heroID);
		data.Add("action", "act_6032");
		ValteTra.RegisterReceiveEvent("act_6032", UpgradeStarMap);
		ValteTra.SendData(act, data);
	}

	private void UpgradeStarMap(string mesg)
	{
		if (ReceieveResult(mesg, XHServerModel.HeroUpgradeStarMap))
		{
			starMapSoul = XHParsJsonData.ParseStarMapData(mesg,true);
			if (starMapSoul.upgradeState == 1)
			{
				// A first activation keeps the same record id, since unopened rows borrowed the
				// level-1 record; later upgrades rely on the next level's record having id + 1.
				if (starMapOpenData.starLv == 0)
				{
					starMapOpenData = XHHeroXMLDataManage.Instance.GetStarMap(starMapOpenData.id);
				}
				else 
				{
					starMapOpenData = XHHeroXMLDataManage.Instance.GetStarMap(starMapOpenData.id + 1);
				}
				XHScenePanelManager.instance.AddAudio("dianliangxingzuo");
				FillStarMapPanel();
				// Each successful upgrade adds one point to the total shown on the tab's progress
				// bar.
				hasStarValue++;
			}
			else 
			{
				XHUIViewPublicFunction.LoadRemind("升级失败");
			}
		}
	}

	/// <summary>
	/// 星魂工具
	/// </summary>
	private void StarUseTool(GameObject obj)
	{
		if (isStarTool)
		{
			isStarTool = false;
		}
		else 
		{
			isStarTool = true;
		}
	}
	#endregion 星图
}
