/*
 * Runs a three-tab panel for a master's weapon (strengthen, star-up and product), where each tab
 * is tied to an action string and an XHServerModel value. ArtifactPanel and the tab buttons set
 * serverModel, action and isArtifactPanel, then call Request. Confirm buttons set isFunction and
 * clear isArtifactPanel so that Request sends an operation instead of a query. Every reply goes
 * through ReceieveAtrifactMesg, which reloads weaponData and refills the tab that matches
 * serverModel. In the star tab, clicking grid items builds starPropList and chooseExp locally, and
 * UpdateProgressBar moves the displayed star up or down as chooseExp crosses
 * weaponStar.heroStoneNumber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XHMasterHelpFrtifactView : XHArrangeBase
{
	/// <summary>
	/// Awake assigns this, so it holds the most recently awakened view.
	/// </summary>
	public static XHMasterHelpFrtifactView Instance;
	
	/// <summary>
	/// True for a plain data query on a tab. Request then adds no operation parameters, and the
	/// strengthen reply branch reloads icons.
	/// </summary>
	private bool isArtifactPanel = false;
	
	/// <summary>
	/// Request registers the reply handler under this action string and sends it, so it must be set
	/// before every Request call.
	/// </summary>
	private string action;
	/// <summary>
	/// Marker moved under the selected tab button. ArtifactPanel runs its reset block only when
	/// Start has found it.
	/// </summary>
	private Transform artifactMoveCheck;
	/// <summary>
	/// Four product slots named "1" to "4". FillProduct uses the same index into productPropList,
	/// the server counts and artifact.propList.
	/// </summary>
	private List<Transform> itemProductList = new List<Transform>();
	
	private int masterId;
	private int weaponId;
	/// <summary>
	/// Local star experience. It starts at the server's starExp and changes by addExp for each item
	/// chosen or removed, and the progress bar shows it against weaponStar.heroStoneNumber.
	/// </summary>
	private int chooseExp = 0;
	/// <summary>
	/// Set by ReduceEvent so that the next UpdateProgressBar subtracts experience.
	/// ArtifaceStarEvent clears it so the bar adds instead.
	/// </summary>
	private bool isUpdateWeapon = false;
	private int startStarLv = 0;
	
	private int chipItemId;
	
	/// <summary>
	/// Grid items whose whole owned count is selected. UpdateBoxCollider2dState toggles their
	/// colliders, and StarUpdatePanel moves them out of the grid after a star-up.
	/// </summary>
	private List<Transform> clickGrid = new List<Transform>();
	private XHServerModel serverModel = XHServerModel.MasterArtiStreng;
	/// <summary>
	/// Star-up selection, with one XHProp per item id holding the chosen count. Request sends it as
	/// the eqLt map.
	/// </summary>
	private List<XHProp> starPropList = new List<XHProp>();
	
	/// <summary>
	/// weaponData, artifact, weaponStar and weapDesc form one snapshot, rebuilt together by
	/// UpdateData.
	/// </summary>
	private XHArtifact artifact = new XHArtifact();
	private XHMasterWeapon weaponData = new XHMasterWeapon();
	private XHHeroXMLStar weaponStar = new XHHeroXMLStar();
	private XHHeroDesc weapDesc = new XHHeroDesc();
	
	private List<string> weaponTypeBtn = new List<string>();

	/// <summary>
	/// Data of the last clicked star item. UpdateProgressBar reads its addExp.
	/// </summary>
	private XHItemAttribute itemChip = new XHItemAttribute();
	/// <summary>
	/// Star-tab inventory built by FillStar. It is indexed in step with itemList.
	/// </summary>
	private List<XHItemAttribute> itemElementList = new List<XHItemAttribute>();
	

	private List<XHItemSingle> productPropList = new List<XHItemSingle>();


	/// <summary>
	/// Item id shown as the strengthen cost and opened by CostPropClickEvent.
	/// </summary>
	private int costId = 114;
	/// <summary>
	/// Tab panels in the order SetEnable expects: 0 strengthen, 1 star, 2 product.
	/// </summary>
	private List<GameObject> artifactBtn = new List<GameObject>();

	private bool isFirst = false;
	/// <summary>
	/// True while the pending request is an operation. The reply handler then parses the function
	/// message and shows the power change.
	/// </summary>
	private bool isFunction = false;

	/// <summary>
	/// Upper bound for the weapon level, checked in RequestStrengOk.
	/// </summary>
	private int masterLevel = 0;

	/// <summary>
	/// Power after the last successful reply. An operation that raises power from 1200 to 1350
	/// shows a change of 150.
	/// </summary>
	private float beforeValue;

	#region inherit function
	protected override void Awake ()
	{
		// Base-class depth and grid prefab path are set before LoadUIElement runs.
		Instance = this;
		panelDepth = 7;
		gridPath = "XHUI/Public/ItemReduce";

		LoadUIElement();
	}

	void Start()
	{
		// SaveEnable must run before any SetEnable call, because SetEnable indexes artifactBtn.
		artifactMoveCheck = transform.Find("FivePanel/MoveCheckmark");
		XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(26,25);
		SaveEnable();
		SetPanelBtnEvent();
	}

	/// <summary>
	/// Hides every tab panel except index and then shows index. An index outside 0 to 2 throws.
	/// </summary>
	private void SetEnable(int index)
	{
		for(int i=0; i<artifactBtn.Count;i++)
		{
			if(index !=i)
			{
				artifactBtn[i].SetActive(false);
			}
		}
		artifactBtn[index].SetActive(true);
	}

	private void SaveEnable()
	{
		artifactBtn.Add(transform.Find("FivePanel/StrengPanel").gameObject);
		artifactBtn.Add(transform.Find("FivePanel/StarPanel").gameObject);
		artifactBtn.Add(transform.Find("FivePanel/ProductPanel").gameObject);
		for(int i=1; i<5; i++)
		{
			itemProductList.Add(transform.Find("FivePanel/ProductPanel/Prop/" + i.ToString()));
		}
	}

	protected override void SetPanelBtnEvent ()
	{
		// The search includes inactive buttons, so buttons on hidden tabs are bound as well.
		// Buttons with names not listed below get no handler.
		btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true);
		int btnNum = btnBaseS.Length;
		for(int i=0; i<btnNum; i++)
		{
			switch(btnBaseS[i].name)
			{
			case "BtnStar":
			case "BtnStreng":
			case "BtnProduct":
				uiButtDict.Add(btnBaseS[i],ArtifactEvent);
				break;
			case "StrengOk":
				uiButtDict.Add(btnBaseS[i],RequestStrengOk);
				break;
			case "StarKey":
			case "StarOk":
				uiButtDict.Add(btnBaseS[i],RequestStar);
				break;
			case "ProductOk":
				uiButtDict.Add(btnBaseS[i],RequestProduct);
				break;
			default:
				break;
			}
		}
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict,XHUIButtonEvent, gameObject.name);
	}
	#endregion

	#region open function
	/// <summary>
	/// Opens on the strengthen tab for master id, weapon weap and master level level, then sends a
	/// query.
	/// </summary>
	public void ArtifactPanel(int id,int weap,int level)
	{
		masterId = id;
		weaponId = weap;
		masterLevel = level;

		if(artifactMoveCheck!=null)
		{
			artifactMoveCheck.localPosition = new Vector3(87, 243,0);
			SetEnable(0);
			// An existing star grid from an earlier opening is destroyed so that FillStar builds a
			// fresh one.
			if(!JudgeCreate())
			{
				Destroy(panelTypeParent.gameObject);
			}

			XHPublicFunction.SetProgressValue(transform,"FivePanel/StarPanel/ProgressBar",0,0);

		}

		weaponTypeBtn.Clear();
		SaveClickWeaponBtn("BtnStreng");
		serverModel = XHServerModel.MasterArtiStreng;
		action = "act_9040";
		isArtifactPanel = true;
		isFunction = false;
		Request();
	}

	/// <summary>
	/// Drops the star selection and sets each grid label back to the owned count with its minus
	/// button hidden. It expects itemElementList to be at least as long as itemList.
	/// </summary>
	private void UpdateStarData()
	{
		starPropList.Clear();
		clickGrid.Clear();
		int itemNum = itemList.Count;
		for(int i=0; i<itemNum; i++)
		{
			XHPublicFunction.SetUILabelContentPath(itemList[i],"Number",itemElementList[i].itemSingle.count.ToString());
			
			Transform childTraValue = itemList[i].Find("Reduce");
			if(childTraValue!=null)
			{
				childTraValue.gameObject.SetActive(false);
			}
		}
		XHPublicFunction.SetUILabelContentPath(transform,"FivePanel/StarPanel/xuanzeshuliang/Value","0");
	}

	/// <summary>
	/// 按钮点击事件统一处理
	/// </summary>
	/// <param name="obj">Button Object</param>
	private void ArtifactEvent(GameObject obj)
	{
		bool result = false;
		switch(obj.name)
		{
		case "BtnStreng":	//强化请求
			// Each branch runs only when the tab actually changes, so clicking the active tab
			// sends nothing. The star branch does not reset the selection here, because the star
			// reply rebuilds it in StarUpdatePanel.
			if(serverModel!=XHServerModel.MasterArtiStreng)
			{
				serverModel = XHServerModel.MasterArtiStreng;
				action = "act_9040";
				UpdateStarData();
				SetEnable(0);
				result = true;
			}
			break;
		case "BtnStar":		//升星请求
			if(serverModel!=XHServerModel.MasterArtiStar)
			{
				serverModel = XHServerModel.MasterArtiStar;
				action = "act_9042";
				SetEnable(1);
				result = true;
			}
			break;
		case "BtnProduct":	//灌注请求
			if(serverModel!=XHServerModel.MasterArtiProduct)
			{
				serverModel = XHServerModel.MasterArtiProduct;
				action = "act_9044";
				UpdateStarData();
				SetEnable(2);
				result = true;
			}
			break;
		default:
			break;
		}
		if(result)
		{
			isArtifactPanel = true;
			// The marker keeps its y and z and takes the clicked button's x.
			artifactMoveCheck.localPosition = new Vector3(obj.transform.localPosition.x, 243,artifactMoveCheck.localPosition.z);
			isFunction = false;
			Request();
		}
	}

	/// <summary>
	/// Returns true only when str was not yet recorded.
	/// </summary>
	private bool SaveClickWeaponBtn(string str)		//保存当前点击的主神兵器界面btn 信息
	{
		if(!weaponTypeBtn.Contains(str))
		{
			weaponTypeBtn.Add(str);
			return true;
		}
		return false;
	}

	private void UpdateWeaponData()
	{
		weaponData = XHMasterDataManage.Instance.GetMasterWeaponData();
		// Any local chooseExp is replaced by the server's starExp on every refresh.
		chooseExp = weaponData.starExp;
		UpdateData(weaponData);
	}

	private void UpdateData(XHMasterWeapon data)
	{
		// Color selects the artifact row and star selects the star row. The description combines
		// both with the level.
		artifact = XHMasterXmlDataManage.Instance.GetArtifactByColorID(data.color, weaponId);
		weaponStar = XHMasterXmlDataManage.Instance.GetArtifactStarByStar(data.star, weaponId);

		weapDesc = XHGameDescInfo.Instance.GetWeaponDesc(artifact.weapColor, weaponStar, data.level);
	}

	private void FillStreng()
	{
		Transform streng = transform.Find("FivePanel/StrengPanel");
		XHArtifactLevel level = XHMasterXmlDataManage.Instance.GetArtifactLevelByLevel(weaponData.level);

		// Success probability is shown as a fraction of 100.
		XHPublicFunction.SetProgressValue(streng,"ProgressBar",level.upProbability,100);
		XHPublicFunction.SetUILabelContentPath(streng,"LabelValueNumber",level.protextItemNum.ToString());
		XHPublicFunction.SetUILabelContentPath(streng,"strengProp/Number", XHMasterDataManage.Instance._crystalNum.ToString());
		XHPublicFunction.SetUILabelContentPath(streng,"name","[ECDEC4]" + artifact.name);
		XHPublicFunction.SetUILabelContentPath(streng,"zhanli/Value",weapDesc.power.ToString());
		XHPublicFunction.SetUILabelContentPath(streng,"level/Value",weaponData.level.ToString());
		XHPublicFunction.SetUILabelContentPath(streng,"AttributeValue",weapDesc.weaponDesc.ToString());
		// Icons and star column load only on a strengthen query reply. Operation replies update
		// just the numbers and labels above.
		if(serverModel == XHServerModel.MasterArtiStreng && isArtifactPanel)
		{
			XHHeroPublicFunction.Instance.FillColumnStarElement(
				streng.Find("kapaizhanshi"),weaponData.star,-32,6,true);

			UITexture uiTexture = streng.Find("kapaizhanshi/Texture").GetComponent<UITexture>();
			XHUIFillFunction.LoadTextureFill(uiTexture,true,artifact.weapColor.heroID,XHPropType.wings,artifact.iconId);
			// The texture name is reset so the "kapaizhanshi/Texture" lookup still matches on the
			// next fill.
			uiTexture.name = "Texture";

			int typeID = XHWordTextDesc.Instance.Quality(artifact.weapColor.heroColor);
			XHUIFillFunction.LoadTextureFill(streng.Find("kapaizhanshi/shenqiBg"),false,"Weapon/" + typeID);
			
			XHItemAttribute item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(11,costId);
			XHUIFillFunction.FilleElement(item.itemSingle,streng.Find("strengProp/PropItem"),CostPropClickEvent);
		}
	}

	private void CostPropClickEvent()
	{
		XHUIViewPublicFunction.LoadSourcePanel(XHBackPackXMLDataManage.Instance.GetItemXmlByID(11,costId),null,11,costId);
	}

	private void UpdateStarPanel()
	{
		// Sets the base-class panelPath before the star labels are filled.
		panelPath = "FivePanel/StarPanel/ArtifaceStarPanel";
		XHPublicFunction.SetUILabelContentPath(transform,"FivePanel/StarPanel/FrtifactInfo/Attack" ,"战力：" + weapDesc.power.ToString());
		int typeID = XHWordTextDesc.Instance.Quality(weaponData.color);

		XHPublicFunction.SetUILabelContentPath(transform,"FivePanel/StarPanel/FrtifactInfo/Name","[ECDEC4]" + artifact.name);
		XHPublicFunction.SetUISpriteContentPath(transform,"FivePanel/StarPanel/FrtifactInfo/HeroBox","item_"+typeID,false);
		
		XHUIFillFunction.LoadTextureFill(
			transform.Find("FivePanel/StarPanel/FrtifactInfo"),
			false,
			artifact.weapColor.heroID,
			XHPropType.equipType,
			artifact.iconId
			);
		XHPublicFunction.SetProgressValue(transform,"FivePanel/StarPanel/ProgressBar",chooseExp,weaponStar.heroStoneNumber);
	}

	/// <summary>
	/// Applies the last item change to chooseExp and the star level, one star step per call.
	/// </summary>
	private void UpdateProgressBar()
	{
		if(isUpdateWeapon)
		{
			// Reduce mode. Example: chooseExp 50 and addExp 30 give 20, which simply becomes
			// chooseExp.
			int currentStarExp = chooseExp - itemChip.addExp;
			
			if(currentStarExp<0)
			{
				// Experience goes below zero, so the star drops by one (never below 0) and the
				// lower star's row is reloaded. Example: chooseExp 20, addExp 30, new threshold
				// 100 give 100 - 30 + 20 = 90.
				weaponData.star--;
				if(weaponData.star<0)
				{
					weaponData.star = 0;
				}	

				UpdateData(weaponData);
				UpdateStarPanel();

				chooseExp = weaponStar.heroStoneNumber - itemChip.addExp + chooseExp;
				
				// If the result still exceeds the new threshold, the method calls itself again
				// with reduce mode still set.
				if(chooseExp >weaponStar.heroStoneNumber)
				{
					isUpdateWeapon = true;
					UpdateProgressBar();
					return;
				}

				XHHeroPublicFunction.Instance.FillColumnStarElement(transform.Find("FivePanel/StarPanel"),weaponData.star,25,4,false);
				
			}
			else
			{
				chooseExp = currentStarExp;
			}
			
			isUpdateWeapon = false;
		}
		else
		{
			// Add mode. At star 14 or above the bar stays full and fully selected items lose their
			// colliders, so nothing more can be added.
			if(chooseExp>=weaponStar.heroStoneNumber)
			{
				if(weaponStar.heroStar>=14)
				{
					XHUIViewPublicFunction.LoadRemind("已达到最高星级");
					UpdateBoxCollider2dState(false);
				}
				else
				{
					// Example: threshold 100 and chooseExp 120 give one more star and a remainder
					// of 20, measured against the next star's threshold.
					weaponData.star++;
					chooseExp = chooseExp -= weaponStar.heroStoneNumber;
					UpdateData(weaponData);
					UpdateStarPanel();
					XHHeroPublicFunction.Instance.FillColumnStarElement(transform.Find("FivePanel/StarPanel"),weaponData.star,25,4,false);
				}
			}
		}
		XHPublicFunction.SetProgressValue(transform,"FivePanel/StarPanel/ProgressBar",chooseExp,weaponStar.heroStoneNumber);
	}

	/// <summary>
	/// Enables or disables the BoxCollider2D of each grid item that also appears in clickGrid.
	/// </summary>
	private void UpdateBoxCollider2dState(bool result)
	{
		BoxCollider2D childCollider2d = null;
		int itemNum = itemList.Count;
		int gridClickNum = clickGrid.Count;
		for( int j=0; j<itemNum; j++)
		{
			for(int k=0; k<gridClickNum; k++)
			{
				if(itemList[j] == clickGrid[k])
				{
					childCollider2d = clickGrid[k].GetComponent<BoxCollider2D>();
					childCollider2d.enabled = result;
					break;
				}
			}
		}
	}

	void FillStar()
	{
		// Rebuilds itemElementList from the server prop list, taking level and count from the
		// server and the rest from XML item data.
		List<XHBackpackServer> serverStarMesg = XHMasterDataManage.Instance.GetArtifactPropList;
		int serverPropLength = serverStarMesg.Count;
		itemElementList.Clear();
		bool isCreate = JudgeCreate();
		for(int i = 0; i<serverPropLength; i++)
		{
			XHItemAttribute data = XHBackPackXMLDataManage.Instance.GetItemXmlByID(serverStarMesg[i].typeId,serverStarMesg[i].gdId);
			data.itemSingle.level = serverStarMesg[i].lv;
			data.itemSingle.count = serverStarMesg[i].num;
			itemElementList.Add(data);

			if(isCreate)
			{
				// Icons are queued only when the grid is to be created, and they load in one batch
				// below.
				XHLoadAssetBundle.SaveSingleLoadElement(data.itemSingle.typeId, data.itemSingle.iconId);
			}
		}

		XHHeroPublicFunction.Instance.FillColumnStarElement(transform.Find("FivePanel/StarPanel"),weaponData.star,25,3,false);


		if(isCreate)
		{
			// loadFinshHandle is assigned with =, so this replaces any handler set earlier,
			// including FillProduct's.
			XHLoadAssetBundle.loadFinshHandle = delegate ()
			{
				// The layout is a paged grid of 2 lines by 4 columns, clipped to 420 by 200.
				arrange.line = 2;
				arrange.column = 4;
				arrange.startPos =new Vector3(-167 , 44 , 0);
				arrange.lineDis = 90;
				arrange.columDis = 111;
				arrange.isVertical = false;
				arrange.isPage = true;
				arrange.clipSize = new Vector2(420,200);
				
				totalCount = itemElementList.Count;
				// JudgeCreate is checked again when loading finishes, and an empty inventory
				// creates no grid.
				if(JudgeCreate() && totalCount>0)
				{
					CreateGridPanel();
					serverPropLength = itemList.Count;
					for(int i = 0; i<serverPropLength; i++)
					{
						itemList[i].localScale = new Vector3(0.8f,0.8f,1f);

						XHUIFillFunction.FilleElement(
							itemElementList[i].itemSingle, 
							itemList[i],
							ArtifaceStarEvent);
					}
					AddReduceEvent();
				}
			};
			XHLoadAssetBundle.LoadAssetResIcon();
		}
	}

	/// <summary>
	/// Adds ReduceEvent only to minus buttons with no click handler yet, so repeated grid fills do
	/// not stack handlers.
	/// </summary>
	private void AddReduceEvent()
	{
		int childNum = itemList.Count;
		for(int i =0; i< childNum; i++)
		{
			UIButton reduce = itemList[i].Find("Reduce").GetComponent<UIButton>();
			if(reduce.onClick.Count == 0)
			{
				EventDelegate.Add(reduce.onClick,ReduceEvent);
			}
		}
	}

	private void ReduceEvent()
	{
		// 减号的点击事件，用来恢复物品个数
		UIButton UIB = UIButton.current;
		// The minus button is a child of the grid item, so its parent is the item itself.
		nowClickItem = UIB.transform.parent;
		string itemIconName = nowClickItem.GetComponentInChildren<UITexture>().name;
		// The texture name is split on '_', and its second number is the item id.
		chipItemId = XHPublicFunction.GetIntInterception(itemIconName,'_')[1];
		itemChip = GetStarPropData(chipItemId);

		int propNum = starPropList.Count;
		int currentStarExp = chooseExp;
		isUpdateWeapon = true;
		// Only an item already in starPropList is changed. Otherwise nothing happens apart from
		// reduce mode being set.
		for(int i=0; i<propNum;i++)
		{
			if( chipItemId == starPropList[i].propId)
			{
				starPropList[i].count--;
				currentStarExp-=itemChip.addExp;

				// At the top star, going back to zero or less re-enables the colliders of fully
				// selected items.
				if(currentStarExp <=0 && weaponStar.heroStar >= 14)
				{
					UpdateBoxCollider2dState(true);
				}

				// At count 0 the entry leaves the selection and clickGrid, the minus button hides
				// and the label shows only the owned count. Otherwise it shows chosen over owned,
				// for example "2/5".
				if(starPropList[i].count <= 0)
				{
					starPropList[i].count = 0;
					starPropList.Remove(starPropList[i]);
					itemIconName = itemChip.itemSingle.count.ToString();
					
					int clickSize = clickGrid.Count;
					for(int j=0; j< clickSize;j++)
					{
						if(clickGrid[j] == nowClickItem)
						{
							clickGrid.Remove(clickGrid[j]);
							break;
						}
					}

					Transform childTraValue = nowClickItem.Find("Reduce");
					childTraValue.gameObject.SetActive(false);
				}
				else
				{
					itemIconName = starPropList[i].count.ToString() + "/" + itemChip.itemSingle.count.ToString();
				}
				XHPublicFunction.SetUILabelContentPath(nowClickItem,"Number",itemIconName);
				UpdateProgressBar();
				SetChooseCount();
				break;
			}
		}

	}

	/// <summary>
	/// Sums the chosen counts, so selections of 2 and 3 show 5.
	/// </summary>
	private void SetChooseCount()
	{
		int propLength = starPropList.Count;
		int chooseNum = 0;
		for(int i=0; i<propLength; i++)
		{
			chooseNum+= starPropList[i].count;
		}
		XHPublicFunction.SetUILabelContentPath(transform,"FivePanel/StarPanel/xuanzeshuliang/Value",chooseNum.ToString());
	}

	/// <summary>
	/// Plus click on a star grid item: it adds one of that item to the selection, up to the owned
	/// count.
	/// </summary>
	private void ArtifaceStarEvent()
	{
		isUpdateWeapon = false;
		UIButton UIB = UIButton.current;
		nowClickItem = UIB.transform;

		Transform childTra = nowClickItem.Find("Reduce");
		childTra.gameObject.SetActive(true);
		string itemIconName = nowClickItem.GetComponentInChildren<UITexture>().name;
		chipItemId = XHPublicFunction.GetIntInterception(itemIconName,'_')[1];
		itemChip = GetStarPropData(chipItemId);


		bool isEnable = false;

		int propNum = starPropList.Count;
		for(int i=0; i<propNum;i++)
		{
			if( chipItemId == starPropList[i].propId)
			{
				// A click on an item already at its owned count changes nothing. Example: owning
				// 3, the fourth click is ignored.
				if(starPropList[i].count < itemChip.itemSingle.count)
				{
					starPropList[i].count++;
					if(starPropList[i].count >= itemChip.itemSingle.count)
					{
						starPropList[i].count = itemChip.itemSingle.count;
						// Once every owned copy is chosen, the item joins clickGrid so the star
						// cap can disable it.
						clickGrid.Add(nowClickItem);
					}
					chooseExp+=itemChip.addExp;

					XHPublicFunction.SetUILabelContentPath(nowClickItem,"Number",starPropList[i].count.ToString() + "/" + itemChip.itemSingle.count.ToString());
					UpdateProgressBar();
					SetChooseCount();

				}
				isEnable = true;
				break;
			}
		}

		// First pick of this id creates an entry with count 1. It goes straight into clickGrid
		// when only one copy is owned.
		if(!isEnable)
		{
			XHProp prop = new XHProp();
			prop.propId = chipItemId;
			prop.count = 1;
			starPropList.Add(prop);
			if(itemChip.itemSingle.count == 1)
			{
				clickGrid.Add(nowClickItem);
			}
			chooseExp+=itemChip.addExp;
			UpdateProgressBar();
			SetChooseCount();
			XHPublicFunction.SetUILabelContentPath(nowClickItem,"Number", "1/" + itemChip.itemSingle.count.ToString());
		}
	}

	/// <summary>
	/// Linear search by item id. It returns null when no loaded item matches, and RequestStar skips
	/// such items.
	/// </summary>
	private XHItemAttribute GetStarPropData(int id)
	{
		int serverElementize = itemElementList.Count;
		for(int i=0; i< serverElementize; i++)
		{
			if(id == itemElementList[i].itemSingle.itemId)
			{
				return itemElementList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Loads the product tab: current and next color side by side, plus the material slots.
	/// </summary>
	private void FillProduct()
	{
		int produceLen = artifact.propList.Count;
		
		productPropList.Clear();
		for(int i=0; i<produceLen; i++)
		{
			// Materials follow artifact.propList order, and each icon is queued for the batch load
			// below.
			var ele = XHBackPackXMLDataManage.Instance.GetItemXmlByID(11,artifact.propList[i].propId);
			productPropList.Add(ele.itemSingle);
			XHLoadAssetBundle.SaveSingleLoadElement(11,ele.itemSingle.iconId);
		}
		
		XHLoadAssetBundle.loadFinshHandle = delegate ()
		{
			Transform leftTransform = transform.Find("FivePanel/ProductPanel");
			XHPublicFunction.SetUILabelContentPath(leftTransform,"Left/Value" ,"战斗力：" + weapDesc.power.ToString());
			XHPublicFunction.SetUILabelContentPath(leftTransform,"Left/name" ,XHWordTextDesc.Instance.GetNameRGB(weaponData.color,artifact.name,200));
		
			UITexture leftTexture = leftTransform.Find("Left/Icon/Texture").GetComponent<UITexture>();
			XHUIFillFunction.LoadTextureFill(leftTexture,true,artifact.weapColor.heroID,XHPropType.wings,artifact.iconId);
			leftTexture.name = "Texture";
			
			int leftTypeID = XHWordTextDesc.Instance.Quality(artifact.weapColor.heroColor);
			XHUIFillFunction.LoadTextureFill(leftTransform.Find("Left/Icon/TextureIcon"),false,"Weapon/" + leftTypeID);
			
			// The right side uses color + 1 with the same star row and level, so the two power
			// values differ only by color.
			XHArtifact rightArtifact = XHMasterXmlDataManage.Instance.GetArtifactByColorID(weaponData.color + 1, weaponId);
			XHHeroDesc rightDesc = XHGameDescInfo.Instance.GetWeaponDesc(rightArtifact.weapColor, weaponStar, weaponData.level);
			XHPublicFunction.SetUILabelContentPath(
				leftTransform,
				"Right/Value" ,"战斗力：" + rightDesc.power.ToString());
			XHPublicFunction.SetUILabelContentPath(
				leftTransform,
				"Right/name" ,XHWordTextDesc.Instance.GetNameRGB(
				weaponData.color + 1,
				artifact.name,
				200));

			UITexture xsTexture = leftTransform.Find("Right/Icon/Texture").GetComponent<UITexture>();
			XHUIFillFunction.LoadTextureFill(xsTexture,true,rightArtifact.weapColor.heroID,XHPropType.wings,rightArtifact.iconId);
			xsTexture.name = "Texture";
			
			leftTypeID = XHWordTextDesc.Instance.Quality(rightArtifact.weapColor.heroColor);
			XHUIFillFunction.LoadTextureFill(leftTransform.Find("Right/Icon/TextureIcon"),false,"Weapon/" + leftTypeID);
			
			List<int> serverNum = XHMasterDataManage.Instance.propCountList;

			produceLen = itemProductList.Count;
			Transform childTra = null;

			// The loop runs over the four slots and indexes productPropList, the server counts and
			// artifact.propList with the same i, so each must have at least four entries.
			for(int i=0; i<produceLen; i++)
			{
				childTra = itemProductList[i];

				XHUIFillFunction.LoadTextureFill(childTra,true,productPropList[i].itemId,11,productPropList[i].iconId);

				XHPublicFunction.SetUISpriteContentPath(childTra,"Background",
				                                        "item_" + (XHWordTextDesc.Instance.Quality(productPropList[i].color).ToString())
				                                        ,true);

				// Shows owned over required, for example "3/5".
				XHPublicFunction.SetUILabelContentPath(
				                                    childTra,
				                                    "Number",
				                                    (serverNum[i].ToString() + "/" + artifact.propList[i].count.ToString()));

				XHPublicFunction.AddBtnEvent(childTra.gameObject,ProductClick,XHButtonEventType.UIButton);
				
			}
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	private void ProductClick()
	{
		// The slot's texture name is parsed as the item id, and the source panel opens for that
		// item.
		int id = int.Parse((((UIButton.current).GetComponentInChildren<UITexture>())).name);
		XHUIViewPublicFunction.LoadSourcePanel(XHBackPackXMLDataManage.Instance.GetItemXmlByID(11,id),null, 11, id);
	}
	#endregion

	#region request function
	private void Request()
	{
		Dictionary<string, object> dict= new Dictionary<string, object>();
		dict.Add("action",action);
		dict.Add("majestyId",masterId);
		// Operation requests add their parameters: strengthen adds qhbh 0, star adds eqLt mapping
		// item id to chosen count. Product operations use MasterArtiProductUpground and add
		// nothing.
		if(!isArtifactPanel)
		{
			if(serverModel == XHServerModel.MasterArtiStreng)
			{
				dict.Add("qhbh",0);
			}
			else if(serverModel == XHServerModel.MasterArtiStar)
			{
				Dictionary<int ,int> starDict= new Dictionary<int, int>();
				int starPropNum = starPropList.Count;
				for(int i=0; i<starPropNum;i++)
				{
					starDict.Add(starPropList[i].propId,starPropList[i].count);
				}
				dict.Add("eqLt",starDict);
			}
		}
		
		// The handler is registered under the current action, and every request is sent under
		// "act9".
		ValteTra.RegisterReceiveEvent(action,ReceieveAtrifactMesg);
		ValteTra.SendData("act9",dict);
	}
	
	private void RequestStrengOk(GameObject obj)
	{
		// Strengthening is requested only while the weapon level is below the master level.
		// Otherwise a reminder is shown.
		if(weaponData.level<masterLevel)
		{
			isFunction = true;
			isArtifactPanel = false;
			action = "act_9041";
			Request();
		}
		else
		{

			XHUIViewPublicFunction.LoadRemind("请先升级主公");
		}
	}
	
	private void RequestStar(GameObject obj)
	{
		// StarKey selects every owned copy of every grid item at once. Other buttons bound here
		// confirm the current selection.
		if(obj.name == "StarKey")
		{
			int itemNum = itemList.Count;
			starPropList.Clear();
			clickGrid.Clear();
			// UpdateWeaponData resets chooseExp to the server value, so the auto-selection starts
			// from the server state.
			weaponStar.heroStar = XHMasterDataManage.Instance.masterWeapon.star;
			UpdateWeaponData();
			int currentExp = 0;
			for(int i=0; i<itemNum; i++)
			{
				if(itemList[i] == null)
				{
					continue;
				}
				string strItem = itemList[i].GetComponentsInChildren<UITexture>(true)[0].name;
				List<int> element = XHPublicFunction.GetIntInterception(strItem,'_');
				itemChip = GetStarPropData(element[1]);
				
				if(itemChip == null)
				{
					continue;
				}

				XHProp prop = new XHProp();
				prop.propId = itemChip.itemSingle.itemId;
				prop.count = itemChip.itemSingle.count;
				// Each item adds addExp times its count, for example 10 times 4 is 40.
				chooseExp+=itemChip.addExp*prop.count;
				currentExp+= itemChip.addExp*prop.count;
				// At star 14, once the threshold is exceeded, the loop stops and the remaining
				// items stay unselected.
				if(weaponStar.heroStar == 14 && chooseExp>weaponStar.heroStoneNumber)
				{
					XHUIViewPublicFunction.LoadRemind("已达到最高星级");
					break;
				}

				// Crossing the threshold advances the displayed star, one step per item.
				if(chooseExp >= weaponStar.heroStoneNumber)
				{
					UpdateProgressBar();
				}

				Transform childTraValue = itemList[i].Find("Reduce");
				childTraValue.gameObject.SetActive(true);
				
				XHPublicFunction.SetProgressValue(transform,"FivePanel/StarPanel/ProgressBar",chooseExp,weaponStar.heroStoneNumber);
				
				XHPublicFunction.SetUILabelContentPath(itemList[i],"Number", 
				                                       itemChip.itemSingle.count.ToString() 
				                                       + "/" + itemChip.itemSingle.count.ToString());
				starPropList.Add(prop);
				clickGrid.Add(itemList[i]);	
			}
		
			SetChooseCount();	
		}
		else
		{
			isFunction = true;
			// A star confirm with an empty selection only shows a reminder and sends nothing.
			if(starPropList.Count == 0)
			{
				XHUIViewPublicFunction.LoadRemind("请选择需要消耗的物品");
				return;
			}
			isArtifactPanel = false;
			action = "act_9043";
			Request();
		}
	}
	
	private void RequestProduct(GameObject obj)
	{
		isFunction = true;
		// The model switches to the upgrade value, so Request adds no parameters and the reply
		// still takes the product branch.
		serverModel = XHServerModel.MasterArtiProductUpground;
		isArtifactPanel = false;
		action = "act_9045";
		Request();
	}
	#endregion
	
	#region receieve function
	private void ReceieveAtrifactMesg(string mesg)
	{
		// ReceieveResult decides success for the current model.
		if(ReceieveResult(mesg,serverModel))
		{
			if(isFunction)
			{
				XHParsJsonData.FunctionMesg(mesg);
			}
			UpdateWeaponData();
			if(serverModel == XHServerModel.MasterArtiStreng)
			{
				if(isArtifactPanel)
				{
					// A query reply always parses and fills. An operation reply fills only when
					// the parse returns true, and otherwise shows a failure reminder.
					XHParsJsonData.MasterAitifactStren(mesg,true);
					FillStreng();
				}
				else
				{
					if(XHParsJsonData.MasterAitifactStren(mesg,false))
					{
						FillStreng();
					}
					else
					{
						XHUIViewPublicFunction.LoadRemind("强化失败");
					}
				}
			}
			else if(serverModel == XHServerModel.MasterArtiStar)
			{
				XHParsJsonData.MasterAitifactStar(mesg,isArtifactPanel);
				StarUpdatePanel();
				SetChooseCount();
			}
			else if(serverModel == XHServerModel.MasterArtiProduct
			        || serverModel == XHServerModel.MasterArtiProductUpground)
			{
				XHParsJsonData.MasterAitifactGoods(mesg);
				FillProduct();
			}

			// The power change is shown only after operations. beforeValue updates after every
			// successful reply, so the first query only sets the baseline.
			if(isFunction)
			{
				XHRoleElementBase.Instance.UpdatePow((int)(weapDesc.power-beforeValue));
				XHUIViewPublicFunction.LabelWarnText((int)(weapDesc.power-beforeValue),140,1f);
			}

			beforeValue = weapDesc.power;
		}
		else if(resultMesg == "4" && serverModel == XHServerModel.MasterArtiStreng)
		{
			XHDelegateListen.performOpenFinsh+=UpdateCount;
			CostPropClickEvent();
		}
	}

	/// <summary>
	/// Resets to the strengthen query state when the opened panel reports an update, and always
	/// unsubscribes so that it runs once.
	/// </summary>
	private void UpdateCount(bool isUpdate)
	{
		if(isUpdate)
		{
			isArtifactPanel = true;
			serverModel = XHServerModel.MasterArtiStreng;
			action = "act_9040";
			UpdateStarData();
		}
		XHDelegateListen.performOpenFinsh-=UpdateCount;
	}

	/// <summary>
	/// Runs after a star reply. It rebuilds the grid without the items consumed by the star-up,
	/// then refreshes the star tab.
	/// </summary>
	private void StarUpdatePanel()
	{
		int maxNum = 0;
		if(!JudgeCreate())
		{
			// When every grid item was fully used, the whole grid is destroyed and FillStar
			// creates a new one.
			if(itemList.Count == clickGrid.Count)
			{
				itemList.Clear();
				Destroy(panelTypeParent.gameObject);
			}
			else
			{
				Transform element = panelTypeParent.Find("Panel");
				int clickNum = clickGrid.Count;
				for(int i=0; i<clickNum; i++)
				{
					// Each fully used item is taken out of the paged content, and itemList is
					// replaced by the returned list.
					itemList = XHWindowPanelFunction.ExchangeCoontenPosition(element,itemList,clickGrid[i],8,440,true);
				}
				if(itemList.Count == 0)
				{
					Destroy(panelTypeParent.gameObject);
					element = null;
				}
				else
				{
					// Pages are counted as items / 8 + 1, so 9 items look up Page_0 and Page_1.
					// Pages that do not exist are skipped.
					maxNum = itemList.Count / 8 + 1;
					
					arrangeScripte.contentList.Clear();
					for(int i=0; i<maxNum; i++)
					{
						element = panelTypeParent.Find("Panel/UIChild/Page_" + i);
						if(element!=null)
						{
							arrangeScripte.contentList.Add(element);
						}
					}
				}
			}
		}
		UpdateStarPanel();
		// FillStar reloads the inventory and creates a grid only if it was destroyed above.
		FillStar();
		clickGrid.Clear();
		starPropList.Clear();

		int itemSize = itemList.Count;
		// Labels are reset only for non-null items whose index is below itemElementList.Count - 1.
		maxNum = itemElementList.Count-1;
		for(int i=0; i<itemSize; i++)
		{
			
			if(itemList[i] != null && i< maxNum)
			{
				XHPublicFunction.SetUILabelContentPath(itemList[i],"Number",
				                                       itemElementList[i].itemSingle.count.ToString());
				Transform childTraValue = itemList[i].Find("Reduce");
				childTraValue.gameObject.SetActive(false);
			}
		}
	}
	#endregion
}
