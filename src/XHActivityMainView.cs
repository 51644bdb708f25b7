/*
 * Runs a tabbed activities window. Start builds one tab button per activity id from the data
 * manager, and a click on a tab sets activityId. JudgeAction then maps that id to a server action
 * number, and the view sends an "act4" request and fills the matching panel under "PanelType" from
 * the reply. Panel "100" serves ids 100 to 104, and the cat panel for 105 is created on its first
 * reply. List grids are built once and reused: later replies append rows when the data grows and
 * hide surplus rows. Reward claims go out as action number plus one and grey the clicked button on
 * success.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldeNix;

public class XHActivityMainView : XHArrangeBase
{
	/// <summary>
	/// Panels that OpenPanelSingleTrue and IsOpenPanel can find by name. It holds the four fixed
	/// panels from Start, plus the cat panel once ActivityCatMesg creates it.
	/// </summary>
	private List<Transform> openPanelList = new List<Transform>();
	private Transform backgroundMove;
	private Transform btnTypeParent;

	private GameObject rewardPrefab;
	/// <summary>
	/// Starts at 99, so the first OpenPanelSingleTrue shows panel "99" and ActivityBun works on it
	/// before any tab is clicked.
	/// </summary>
	private int activityId = 99;
	/// <summary>
	/// Set only by JudgeAction. Requests send "act_" plus this value, and claims send "act_" plus
	/// this value plus one.
	/// </summary>
	private int actionId;

	private Transform pageParent; // page父节点
	private Transform otherPanelParent;

	private GameObject btnPay;

	private XHTimeLabel catTimeLabel; // 猫

	/// <summary>
	/// The panel currently shown. OpenPanelSingleTrue hides it before showing the next one, and
	/// several fill methods write their labels into it.
	/// </summary>
	private Transform beforePanel;


	/// <summary>
	/// Rows of the level-up grid. They are built on the first reply for 108, and an empty list is
	/// the signal that the grid doesn't exist yet.
	/// </summary>
	private List<Transform> upGroundList = new List<Transform>();
	private List<XHActivityData> activityUpgroundList;

	//新手基金
	private List<Transform> fundContentList = new List<Transform>();
	/// <summary>
	/// Rows of the fund list in panel 106. Like fundContentList, it only grows, and rows beyond the
	/// current data are hidden rather than destroyed.
	/// </summary>
	private List<Transform> fundIdContentList = new List<Transform>();
	private GameObject fundIdPrefab;
	private GameObject fundPrefab;
	/// <summary>
	/// Highlight that is re-parented under the selected fund row and moved to its origin, so it
	/// follows the selection.
	/// </summary>
	private Transform bgMoveTarget;
	private List<XHServerFundData> fundList = new List<XHServerFundData>();
	/// <summary>
	/// Buy button of the fund panel. Its name is set to the selected fund id, and FundIdBuy,
	/// FundReceieve and FundTypeReceieve read that id back from it.
	/// </summary>
	private Transform btnBuyTarget;
	private UILabel fundValueLabel;
	private XHArrangementGrid fundIdArrange;
	private XHArrangementGrid fundTypeArrange;
	private List<XHActivityFundType> fundTypeList;
	/// <summary>
	/// Player level read once in Start. The fund unlock checks compare against this value, not the
	/// current level.
	/// </summary>
	private int playLevel;
	/// <summary>
	/// Cat button and sprite, cached from the first root passed to FillCat and reused for every
	/// later update.
	/// </summary>
	private Transform catBtn;
	private Transform catSprite;
	private GameObject coinEffectPrefab;

	/// <summary>
	/// Reward items per activity id. SaveItemSingle fills it and GetItemSingle reads it, and
	/// ActivityOneTypePanel clears it on each reply so rewards of one activity don't carry into
	/// another.
	/// </summary>
	private Dictionary<int,List<XHItemSingle>> itemSingleData = new Dictionary<int, List<XHItemSingle>>();

	void Start()
	{
		// Captured here only. Later level changes don't reach playLevel while this view is open.
		playLevel = Singleton<TcpPlayerBaseData>.instance.lv;

		panelDepth = 4;

		otherPanelParent = this.transform.Find("PanelType");
		backgroundMove = this.transform.Find("BtnType/Panel/Background");

		panelPath = "PanelType/100";
		XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
		
		gridPath = "XHUI/Activity/ItemActivityOne";
		btnTypeParent = this.transform.Find("BtnType/Panel");
		
		// Panel names equal activity ids, which lets OpenPanelSingleTrue and IsOpenPanel match
		// them against activityId.ToString().
		openPanelList.Add(otherPanelParent.Find("100"));
		openPanelList.Add(otherPanelParent.Find("99"));
		openPanelList.Add(otherPanelParent.Find("108"));
		openPanelList.Add(otherPanelParent.Find("106"));
		
		
		btnBuyTarget = otherPanelParent.Find("106/ButtonBuy"); // 购买按钮
		XHPublicFunction.AddBtnEvent(btnBuyTarget.gameObject, FundIdBuy, XHButtonEventType.UIButton);
		fundValueLabel = otherPanelParent.Find("106/Value").GetComponent<UILabel>();
	

		btnPay = otherPanelParent.Find("100/ButtonPay").gameObject;
		panelPos = new Vector3(0, 3, 0);
		// With activityId still 99, this shows panel "99" and sets beforePanel, which ActivityBun
		// below needs.
		OpenPanelSingleTrue();

		// The tab prefab is loaded first, then the reward prefab inside its callback. This way
		// rewardPrefab is set before the tabs exist, and any grid filled after a click can use it.
		LoaderInfo.CallBack tempHandle = delegate (Object gridTarget)
		{
			LoaderInfo.CallBack rewardHandle = delegate (Object rewardgridTarget)
			{
				this.rewardPrefab = rewardgridTarget as GameObject;

				CreatActvityBtn(gridTarget as GameObject);
				// Sets actionId for the default id 99 (4010), so a turntable claim sends
				// "act_4011" even before any tab is clicked.
				JudgeAction();
			};
			TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName", rewardHandle, true);
		};
		TFResources.LoadUIPrefabs("XHUI/Activity/ActivityBtn", tempHandle, true);
		// Called directly, not from the load callbacks, so it works on the panel that
		// OpenPanelSingleTrue chose above.
		ActivityBun();


		PanelAlphaFinsh(true, "huo_dong");
	}

	/// <summary>
	/// Linear search by object name. It returns null when no panel has that name, which
	/// ActivityCatMesg uses to detect that the cat panel hasn't been created yet.
	/// </summary>
	private Transform IsOpenPanel(string nameId)
	{
		for(int i=0;i<openPanelList.Count;i++)
		{
			if(openPanelList[i].name == nameId)
			{
				return openPanelList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Ids 100 to 104 share panel "100", so id 102 maps to nameId "100". The previous panel is
	/// hidden first. When no panel matches (107, or 105 before its panel exists), nothing is shown
	/// and beforePanel still points at the hidden panel.
	/// </summary>
	private void OpenPanelSingleTrue()
	{
		string nameId = activityId.ToString();
		if(activityId >= 100 && activityId <= 104)
		{
			nameId = "100";
		}
		
		if(beforePanel != null)
		{
			beforePanel.gameObject.SetActive(false);
		}
		
		for(int i=0;i<openPanelList.Count;i++)
		{
			if(nameId == openPanelList[i].name)
			{
				beforePanel = openPanelList[i];
				beforePanel.gameObject.SetActive(true);
				break;
			}
		}
	}


	#region 视图销毁事件
	/// <summary>
	/// Clears the manager's id list that CreatActvityBtn read the tabs from.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		XHScenePanelManager.instance.EffectOperation(false, true);
		XHActivityDataManager.Instance.activityIdList.Clear();//清除已经创建的活动按钮
	}
	#endregion
	/// <summary>
	/// 创建活动标签按钮
	/// </summary>
	private void CreatActvityBtn(GameObject prefab)
	{
		// Each tab is named after its activity id, because SetPanelBtnEvent routes by that name
		// and TypeItemBtn parses it back into activityId.
		List<int> activityIdList = XHActivityDataManager.Instance.activityIdList;
		string text = string.Empty;
		UILabel[] labels = null;
		
		for (int i = 0; i < activityIdList.Count; i++)
		{
			// Tabs stack downward 66 units apart: y is -6 for i = 0, -72 for i = 1 and -138 for i
			// = 2.
			Transform target = XHPublicFunction.CreateObj(btnTypeParent, prefab, new Vector3(0f,-6 - 66 * i,0f), activityIdList[i].ToString());
			labels = target.GetComponentsInChildren<UILabel>();
			text = XHActivityDataManager.Instance.GetActivityName(activityIdList[i]);
			// Every label under the tab gets the same activity name.
			for(int j=0;j<labels.Length;j++)
			{
				labels[j].text = text;
			}
		}
		// Base-class loading runs only after the tabs exist, so the UIButton scan in
		// SetPanelBtnEvent can include them.
		LoadUIElement();

	}

	protected override void LoadGridFinsh()
	{
		// Makes the panel visible, then wires the buttons once the base grid has finished loading.
		gameTargetPanel.alpha = 1f;
		SetPanelBtnEvent();
	}
	/// <summary>
	/// 设置按钮事件
	/// </summary>
	protected override void SetPanelBtnEvent()
	{
		// The true argument includes inactive buttons, so tabs on hidden objects are wired too.
		// Buttons whose names aren't listed below get no handler.
		btnBaseS = this.gameObject.GetComponentsInChildren<UIButton>(true);
		
		int length = btnBaseS.Length;
		
		for (int i = 0; i < length; i++)
		{
			switch (btnBaseS[i].name)
			{
			case "BtnClose":
				uiButtDict.Add(btnBaseS[i], CloseWindow);
				break;
			case "99":
			case "100":
			case "101":
			case "102":
			case "103":
			case "104":
			case "105":
			case "106":
			case "107":
			case "108":
				uiButtDict.Add(btnBaseS[i], TypeItemBtn);
				break;
			}
		}
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, this.gameObject.name);
	}
	/// <summary>
	/// 按钮按钮
	/// </summary>
	/// <param name="obj">Object.</param>
	private void TypeItemBtn(GameObject obj)
	{
		// A second click on the tab already selected does nothing, so the same request isn't sent
		// again.
		if(nowClickItem != obj.transform)
		{
			nowClickItem = obj.transform;
			activityId = int.Parse(nowClickItem.name);
			// Must run before the request below, because each request builds its action from
			// actionId.
			JudgeAction();

			// Ids 100 to 104 share one handler and panel. Only the login activity 104 hides the
			// pay button.
			if(activityId >= 100 && activityId <= 104) // 奇遇
			{
				if(activityId == 104)
				{
					btnPay.SetActive(false);
				}
				else
				{
					btnPay.SetActive(true);
				}
				XHServerCommData.UnifiedPanelRequest("act4","act_" + actionId,ActivityOneTypePanel);
			}
			else if(activityId == 99) // 招财 元宝转盘
			{
				XHServerCommData.UnifiedPanelRequest("act4","act_" + actionId,ActivityBunMesg);
			}
			else if(activityId == 105) // 猫
			{
				XHServerCommData.UnifiedPanelRequest("act4","act_" + actionId,ActivityCatMesg);
			}
			else if(activityId == 106) // 新手基金
			{
				XHServerCommData.UnifiedPanelRequest("act4","act_" + actionId,ActivityFundMesg);
			}
			else if(activityId == 107) // 精彩活动
			{
				// 107 only shows a notice and sends no request. OpenPanelSingleTrue below still
				// runs, but no panel is named "107", so the previous panel is simply hidden.
				XHUIViewPublicFunction.LoadRemind("该活动暂未开放");
			}
			else if(activityId == 108) // 升级
			{
				XHServerCommData.UnifiedPanelRequest("act4","act_" + actionId,ActivityUpground);
			}

			OpenPanelSingleTrue();

			// Moves the tab highlight to the clicked tab's height and keeps its own x.
			backgroundMove.localPosition = new Vector3(backgroundMove.localPosition.x, obj.transform.localPosition.y, 0f);
		}
	}

	// 收到升级活动消息
	private void ActivityUpground(string mesg)
	{
		// Updates the manager data first. The grid is built only on the first reply, when
		// upGroundList is still empty, and later replies just refill the existing rows.
		if (ReceieveResult(mesg, XHServerModel.Null))
		{
			XHHelpPareJsonData.PareActivityUpground(mesg);
			if(upGroundList.Count == 0)
			{
				activityUpgroundList = XHTwoHelpModelCSV.Instance.GetActivityUpground();
				Transform _gridTarget = otherPanelParent.Find("108/GridPanel");
				XHArrangementGrid grid = _gridTarget.GetComponent<XHArrangementGrid>();

				XHArrangeGrid groundArrange = new XHArrangeGrid();

				LoaderInfo.CallBack tempHandle = delegate (Object target)
				{
					// Three rows show in the 725 by 380 clip, 112 units apart from y 130, and one
					// row is made for each level-up entry.
					groundArrange.line = 3;
					groundArrange.column = 1;
					groundArrange.startPos = new Vector3(-2f, 130, 0f);
					groundArrange.lineDis = 112;
					groundArrange.isVertical = true;
					groundArrange.clipSize = new Vector2(725f, 380f);
					groundArrange.totalCount = activityUpgroundList.Count;
					groundArrange.gridPrefab = target as GameObject;
					
					upGroundList  = grid.PerformCreateGrid(groundArrange,panelDepth);
					
					FillUpground();
				};
				
				TFResources.LoadUIPrefabs("XHUI/Activity/ItemActivityTwo", tempHandle, true);
			}
			else
			{
				FillUpground();
			}
		}
	}

	/// <summary>
	/// First pass: each reward becomes an item, grouped by level-up id, and its icon is queued for
	/// loading. The second pass, in the handler, fills the rows once LoadAssetResIcon has loaded
	/// those icons. It needs at least as many rows in upGroundList as there are entries.
	/// </summary>
	private void FillUpground()
	{
		Transform btnRoot = null;
		Transform grid = null;
		
		XHMark[] mark = null;
		
		XHActivityData activityData = null;
		
		List<int> hasReward = XHActivityDataManager.Instance.upgroundHasList;
		
		int length = activityUpgroundList.Count;
		// Read fresh here, unlike the playLevel field from Start.
		int playerLevel = Singleton<TcpPlayerBaseData>.instance.lv;

		
		for(int i=0;i<length;i++)
		{
			for(int j=0;j<activityUpgroundList[i].rewardList.Count;j++)
			{
				XHItemSingle single = XHUIFillFunction.FillSingleGift(activityUpgroundList[i].rewardList[j], Singleton<TcpPlayerBaseData>.instance.lv);
				
				SaveItemSingle(single,activityUpgroundList[i].activityId);

				XHLoadAssetBundle.SaveSingleLoadElement(single.typeId,single.iconId);
			}
		}
		
		XHLoadAssetBundle.loadFinshHandle = () =>
		{
			for(int i=0;i<length;i++)
			{
				grid = upGroundList[i];
				activityData = activityUpgroundList[i];
				
				btnRoot = grid.Find("Button");
				
				XHPublicFunction.SetUILabelContentPath(grid,"ground",activityData.desc);
				
				// Three button states: level too low gives a grey "领取". Level reached and the id
				// is in upgroundHasList gives a grey "已领取". Otherwise the button is active.
				if(playerLevel < activityData.level)
				{
					XHPublicFunction.SetUIButtonState(btnRoot, "anjian_galy", "领取", false);
				}
				else
				{
					bool result = false;
					for(int j =0;j<hasReward.Count;j++)
					{
						if(hasReward[j] == activityData.activityId)
						{
							result = true;
							break;
						}
					}
					if(result)
					{
						XHPublicFunction.SetUIButtonState(btnRoot, "anjian_galy", "已领取", false);
					}
					else
					{
						XHPublicFunction.SetUIButtonState(btnRoot, "anjian", "领取", true);
					}
				}
				
				XHUIFillFunction.FillGridrewardConverItemSingle(grid,activityData.rewardList,activityId,new Vector3(-297f,5f),95,rewardPrefab, XHRewardFunction.Instance.ItemBtnEvent);

				
				grid.gameObject.SetActive(true);
				mark = grid.GetComponentsInChildren<XHMark>();
				// The first XHMark in the row carries the activity id. RequestReward finds it
				// through the button's parent.
				mark[0].name = activityData.activityId.ToString();
				UIButton tempButton = btnRoot.GetComponent<UIButton>();
				
				// The handler is added only when onClick is empty, so refilling the same row
				// doesn't stack click handlers.
				if(tempButton.onClick.Count == 0)
				{
					EventDelegate.Add(tempButton.onClick,RequestReward);
				}
			}
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}
	#region 元宝转盘
	private void ActivityBunMesg(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.Null))
		{
			XHHelpPareJsonData.PareActivity(mesg);
			ActivityBun();
		}
	}
	
	/// <summary>
	/// A _bunState of 0 hides the turntable element. Any other value shows it and wires its button
	/// once. It works on beforePanel, so panel "99" must be the current panel.
	/// </summary>
	private void ActivityBun()
	{
		Transform target = beforePanel.Find("Element");

		if(XHActivityDataManager.Instance._bunState == 0)
		{
			target.gameObject.SetActive(false);
		}
		else
		{
			target.gameObject.SetActive(true);
			UIButton tempButton =target.Find("Button").GetComponent<UIButton>();
			
			if(tempButton.onClick.Count == 0)
			{
				EventDelegate.Add(tempButton.onClick, BunBtnEvent);
			}
		}
	}

	private void BunBtnEvent()
	{
		// The current _bunState is sent as the claim id, under "act_" plus actionId plus one.
		PublicRequestReward(XHActivityDataManager.Instance._bunState.ToString(),ReceieveBunMesg);
	}

	private void ReceieveBunMesg(string mesg)
	{
		if(ReceieveResult(mesg,XHServerModel.ActivityBun))
		{
			// A successful claim hides the element until a later reply shows it again.
			Transform target = beforePanel.Find("Element");
			target.gameObject.SetActive(false);
		}
	}

	#endregion

	#region 招财猫

	/// <summary>
	/// The parse result decides whether the cat button is shown. On the first reply, panel 105
	/// doesn't exist yet: it is loaded, placed at (107, -95), named after the id, added to
	/// openPanelList and made the current panel before it is filled.
	/// </summary>
	private void ActivityCatMesg(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.Null))
		{
			bool catResult = XHHelpPareJsonData.PareCatActivity(mesg,false);

			Transform root = IsOpenPanel(activityId.ToString());

			if(root == null)
			{
				LoaderInfo.CallBack temp = delegate (Object target) 
				{
					 beforePanel = XHPublicFunction.CreateObj(otherPanelParent,target as GameObject,new Vector3(107,-95,0f),activityId.ToString());
					XHPublicFunction.AddBtnEventByPath(beforePanel, "Button", CatWingsBtnEvent, XHButtonEventType.UIButton);
					openPanelList.Add(beforePanel);
					root = beforePanel;
					
					FillCat(beforePanel);
				};
				TFResources.LoadUIPrefabs("XHUI/Activity/ActivityCatPanel", temp, true);
			}
			else
			{
				FillCat(root);
			}

			if(catResult)
			{
				UpdateCatPanel(true);
			}
			else
			{
				XHPublicFunction.SetUILabelContentPath(root, "Price", "0");
				XHPublicFunction.SetUILabelContentPath(root, "Number", "招财次数: 0");
				
				UpdateCatPanel(false);
			}
			
		}
	}

	private void UpdateCatBtnState(GameObject obj)
	{
		UpdateCatPanel(false);
    }
	/// <summary>
	/// Button and sprite are looked up only once, on the first root. A click on "Texture" hides the
	/// reward sprite.
	/// </summary>
	private void FillCat(Transform root)
	{
		if(catBtn == null && catSprite == null)
		{
			catBtn = root.Find("Button");
			catSprite = root.Find("Value");
			XHPublicFunction.AddBtnEventByPath(root,"Texture",TextureEvent, XHButtonEventType.UIButton);
		}

		// A remaining time above 0 starts the hour countdown, writes the price and the
		// "have/total" count, and activates the button. The button is shown only when _catId isn't
		// 0.
		if(XHActivityDataManager.Instance._catHasTime > 0)
		{
			if(catTimeLabel == null)
			{
				catTimeLabel = root.Find("Times").GetComponent<XHTimeLabel>();
				
				// The timer is subscribed once. When the countdown ends, UpdateCatBtnState hides
				// the button and the sprite.
				catTimeLabel.endTimeEvent += UpdateCatBtnState; 		// 倒计时结束事件
			}

			catTimeLabel.PerformTimes(XHActivityDataManager.Instance._catHasTime, XHPublicTimeFunction.XHTimeType.Hours);
			XHPublicFunction.SetUILabelContentPath(root, "Price", XHActivityDataManager.Instance._catCost.ToString());
			XHPublicFunction.SetUILabelContentPath(root, "Number", "招财次数: " + XHActivityDataManager.Instance._catHaveNumber.ToString() + "/"+XHActivityDataManager.Instance._catTotalNumber.ToString());
			XHPublicFunction.SetUIButtonState(catBtn, "btn_yello", "招  财", true);
			
			UIButton tempButton = catBtn.GetComponent<UIButton>();
			if(tempButton.onClick.Count == 0)
			{
				EventDelegate.Add(tempButton.onClick,CatWingsBtnEvent);
			}
			
			if(XHActivityDataManager.Instance._catId != 0)
			{
				catBtn.gameObject.SetActive(true);
			}
			
		}
		else // 活动时间到
		{
			UpdateCatPanel(false);
		}
		
		// A zero _catId hides the button even after the timed branch has enabled it.
		if(XHActivityDataManager.Instance._catId == 0)
		{
			UpdateCatPanel(false);
		}
	}
	private void TextureEvent()
	{
		catSprite.gameObject.SetActive(false);
	}
	/// <summary>
	/// Claims with the current _catId as the id, which sends "act_4056" while actionId is 4055.
	/// </summary>
	private void CatWingsBtnEvent()
	{
		PublicRequestReward(XHActivityDataManager.Instance._catId.ToString(),ReceieveCatMesg);
	}
	private void ReceieveCatMesg(string mesg)
	{
		Transform root = IsOpenPanel(activityId.ToString());
		
		if(ReceieveResult(mesg,XHServerModel.ActivityCat)) // 收到招财后的数据
		{
			// A true parse keeps the button and shows the reward sprite with updated cost and
			// count. A false parse zeroes the labels and hides both. In either case a successful
			// claim plays the coin effect and shows the reward.
			if(XHHelpPareJsonData.PareCatActivity(mesg,true))
			{
				UpdateCatPanel(true);
				catSprite.gameObject.SetActive(true);
				XHPublicFunction.SetUILabelContentPath(root, "Price",XHActivityDataManager.Instance._catCost.ToString());
				XHPublicFunction.SetUILabelContentPath(root, "Number", "招财次数: " + XHActivityDataManager.Instance._catHaveNumber.ToString() + "/"+XHActivityDataManager.Instance._catTotalNumber.ToString());
			}
			else
			{
				
				XHPublicFunction.SetUILabelContentPath(root, "Price", "0");
				XHPublicFunction.SetUILabelContentPath(root, "Number", "招财次数: 0");
				
				UpdateCatPanel(false);
			}
			
			LoadCoinEffect();

			// Left-pads the reward to four digits, so 37 becomes "0037". Values of four or more
			// digits are left as they are, because padCount is then 0 or less.
			string catReward = XHActivityDataManager.Instance._catReward.ToString();
			
			int padCount = 4 - catReward.Length;
			for (int i = 0; i < padCount; i++)
			{
				catReward = "0" + catReward;
			}

			XHPublicFunction.SetUILabelContentPath(root, "Value/Value", catReward);
		}
		else if(resultMesg == "3")
		{
			UpdateCatPanel(false);
			XHPublicFunction.SetUILabelContentPath(root, "Price", "0");
			XHPublicFunction.SetUILabelContentPath(root, "Number", "招财次数: 0");
			XHActivityDataManager.Instance._catId = 0;
		}
	}

	/// <summary>
	/// The prefab is loaded once and cached. Each call spawns a new "CoinEffect" at (0.9, -0.77)
	/// under the scene's 2D effect parent.
	/// </summary>
	private void LoadCoinEffect()
	{
		if(coinEffectPrefab == null)
		{
			LoaderInfo.CallBack temp = delegate (Object target) 
			{
				coinEffectPrefab = target as GameObject;
				XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,coinEffectPrefab,new Vector3(0.9f,-0.77f,0),"CoinEffect");
			};
			TFResources.LoadUIPrefabs("XHUI/UIEffect/Coin", temp, true);
		}
		else
		{
			XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,coinEffectPrefab,new Vector3(0.9f,-0.77f,0),"CoinEffect");
		}
	}
	/// <summary>
	/// False hides both the sprite and the button. True shows only the button and leaves the
	/// sprite's state unchanged.
	/// </summary>
	private void UpdateCatPanel(bool result)
	{
		if(!result)
		{
			catSprite.gameObject.SetActive(result);
		}
		
		catBtn.gameObject.SetActive(result);
	}

	#endregion
	#region 新手基金
	private void ActivityFundMesg(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.Null))
		{
			
			XHHelpPareJsonData.PareActivityFund(mesg);

			// Uses the manager's list directly. The buyState and claim changes made further down
			// are written into that list.
			fundList = XHActivityDataManager.Instance.fundDataList;
		
			XHArrangeGrid groundArrange = new XHArrangeGrid();
		
			// Fund rows: three visible in a 200 by 508 clip, 150 units apart, starting at y 177.
			groundArrange.line = 3;
			groundArrange.column = 1;
			groundArrange.startPos = new Vector3(1f,177f);
			groundArrange.lineDis = 150;
			groundArrange.isVertical = true;
			groundArrange.clipSize = new Vector2(200f,508f);
				

			// First reply: one row is built per fund and the rows are copied into
			// fundIdContentList. Later replies only append the rows that are missing.
			if(fundIdContentList.Count == 0)
			{
				Transform root = IsOpenPanel(activityId.ToString());
				
				Transform target = root.Find("GridPanel");
				bgMoveTarget =  target.Find("Panel/UIChild/bg");

				fundIdArrange = target.GetComponent<XHArrangementGrid>();

				LoaderInfo.CallBack tempHandle = delegate (Object gridTarget)
				{
					groundArrange.totalCount = fundList.Count;
					fundIdPrefab = gridTarget as GameObject;
					groundArrange.gridPrefab = fundIdPrefab;
					fundIdArrange.PerformCreateGrid(groundArrange,panelDepth);

					for(int i=0;i<fundIdArrange.contentList.Count;i++)
					{
						fundIdContentList.Add(fundIdArrange.contentList[i]);
					}
								
					FillFundId();
				};
				TFResources.LoadUIPrefabs("XHUI/Activity/ItemFundTwo", tempHandle, true);
			}
			else
			{
				int oneCount = fundIdContentList.Count;
				int twoCount = fundList.Count;
				totalCount = twoCount - oneCount;
				if(totalCount > 0)
				{
					groundArrange.gridPrefab = fundIdPrefab;

					GameObject gridPanel = IsOpenPanel(activityId.ToString()).Find("GridPanel").gameObject;
					// New rows continue below the last one. If the last row sits at y -123, the
					// additions start at -273.
					groundArrange.startPos = new Vector3(groundArrange.startPos.x,fundIdContentList[fundIdContentList.Count - 1].localPosition.y-groundArrange.lineDis,0f);
					groundArrange.totalCount = totalCount;
					
					Transform uiChlid = gridPanel.transform.Find("Panel/UIChild/Page_0");
					
					fundIdContentList = XHUIFillFunction.AddGrid(fundIdContentList,uiChlid,groundArrange);
				}

				FillFundId();
			}
		}
	}
	
	/// <summary>
	/// Rows with an index past the last fund are hidden: 5 rows with 3 funds hide rows 3 and 4.
	/// contentList is rebuilt to hold only the visible rows.
	/// </summary>
	private void FillFundId()
	{
		int totalLength = fundIdContentList.Count; 	// 面板格子个数
		int reallyLength = fundList.Count - 1;		// 实际个数
		
		Transform grid = null;
		XHActivityFund fundeInfo = null;

		UIButton tempButton = null;
	
		fundIdArrange.contentList.Clear();

		for(int i=0;i<totalLength;i++)
		{
			grid = fundIdContentList[i];
		
			if(i > reallyLength)
			{
				grid.gameObject.SetActive(false);
			}
			else
			{
				fundeInfo = XHTwoHelpModelCSV.Instance.GetActivityByCSVId(fundList[i].fundId);
			
				if(fundeInfo != null)
				{
					XHPublicFunction.SetUILabelContentPath(grid,"name",fundeInfo.fundName);
					XHPublicFunction.SetUILabelContentPath(grid,"desc",fundeInfo.descTwo);
					XHPublicFunction.SetUILabelContentPath(grid,"value",fundeInfo.descOne);
				}
				
				tempButton = grid.gameObject.GetComponent<UIButton>();
				if(tempButton.onClick.Count == 0)
				{
					EventDelegate.Add(tempButton.onClick,FundIdEvent);
				}
			
				// The row name carries the fund id into FundIdEvent; it comes from the server's
				// fund, as fundeInfo is null for a fund id that the CSV lacks.
				grid.name = fundList[i].fundId.ToString();

				if(!grid.gameObject.activeSelf)
				{
					grid.gameObject.SetActive(true);
				}
				
				if(i == 0)
				{
					bgMoveTarget.parent = grid.transform;
					bgMoveTarget.localPosition = Vector3.zero;
					
					FillFundType(fundList[i].fundId);
				}

				fundIdArrange.contentList.Add(grid);
			}
		}
	}

	/// <summary>
	/// The clicked row's name is the fund id set in FillFundId. The highlight moves onto that row
	/// and its types are shown.
	/// </summary>
	private void FundIdEvent()
	{
		UIButton tempBtn = UIButton.current;

		bgMoveTarget.parent = tempBtn.transform;
		bgMoveTarget.localPosition = Vector3.zero;
		
		FillFundType(int.Parse(tempBtn.name));
	}

	/// <summary>
	/// Type rows: three visible in a 500 by 436 clip, 105 units apart from y 166. fundTypeList is
	/// set before the branch, so the load callback sees the selected fund's types.
	/// </summary>
	private void FillFundType(int fundId)
	{
		XHArrangeGrid groundArrange = new XHArrangeGrid();
		
		groundArrange.line = 3;
		groundArrange.column = 1;
		groundArrange.startPos = new Vector3(1f,166f);
		groundArrange.lineDis = 105;
		groundArrange.isVertical = true;
		groundArrange.clipSize = new Vector2(500f,436f);


		fundTypeList = XHTwoHelpModelCSV.Instance.GetActivityFundTypeId(fundId);

		// On first use, a "FundGridPanel" is created from panelPrefab at (-101, 34) inside the
		// fund panel and holds the type grid. Later calls find it by that name and append rows
		// only when the fund has more types than there are rows.
		if(fundContentList.Count == 0)
		{
			LoaderInfo.CallBack tempHandle = delegate (Object gridTarget)
			{
				fundPrefab = gridTarget as GameObject;
				
				Transform root = IsOpenPanel(activityId.ToString());

				groundArrange.totalCount = fundTypeList.Count;
				groundArrange.gridPrefab = fundPrefab;

				GameObject obj = XHPublicFunction.CreateFirstUIPanel(root,panelPrefab,new Vector3(-101f,34f),"FundGridPanel");
				fundTypeArrange  = obj.GetComponent<XHArrangementGrid>();
				fundTypeArrange.PerformCreateGrid(groundArrange,panelDepth);
				for(int i=0;i<fundTypeArrange.contentList.Count;i++)
				{
					fundContentList.Add(fundTypeArrange.contentList[i]);
				}
			
				FillFundTypeElement(fundId);
			};
			TFResources.LoadUIPrefabs("XHUI/Activity/ItemFundOne", tempHandle, true);
		}
		else
		{
			groundArrange.gridPrefab = fundPrefab;

			GameObject gridPanel = IsOpenPanel(activityId.ToString()).Find("FundGridPanel").gameObject;
			
			int oneCount = fundTypeList.Count;
			int twoCount = fundContentList.Count;
			totalCount = oneCount - twoCount;
			if(totalCount > 0)
			{
				groundArrange.startPos = new Vector3(groundArrange.startPos.x,fundContentList[fundContentList.Count - 1].localPosition.y-groundArrange.lineDis,0f);
				groundArrange.totalCount = totalCount;
				
				Transform uiChlid = gridPanel.transform.Find("Panel/UIChild/Page_0");
				
				fundContentList = XHUIFillFunction.AddGrid(fundContentList,uiChlid,groundArrange);
			}

			FillFundTypeElement(fundId);
		}

	}

	/// <summary>
	/// Visible rows are capped at the number of types. The yuanbao of all shown rows is summed into
	/// fundValueLabel: types worth 100, 200 and 300 show "600".
	/// </summary>
	private void FillFundTypeElement(int fundId)
	{
		int totalLength = fundContentList.Count; 	// 面板格子个数
		int reallyLength = fundTypeList.Count - 1;		// 实际个数
		
		Transform grid = null;
		int yuanbao = 0;
		fundTypeArrange.contentList.Clear ();

		for(int i=0;i<totalLength;i++)
		{
			grid = fundContentList[i];
			
			if(i > reallyLength)
			{
				grid.gameObject.SetActive(false);
			}
			else
			{
				fundTypeArrange.contentList.Add(grid);
				yuanbao += fundTypeList[i].getYuanBao;
				XHPublicFunction.SetUILabelContentPath(grid,"Label","x"+fundTypeList[i].getYuanBao.ToString());

				SetElement(grid,fundTypeList[i]);

				// The type's csvId goes into the row name. FundTypeEvent and FundTypeReceieve read
				// it through the claim button's parent.
				grid.name = fundTypeList[i].csvId.ToString(); // 传值到点击事件

				grid.gameObject.SetActive(true);
			}
		}

		// Sets the buy button for the selected fund. When fundId isn't in fundList, the button
		// keeps its previous state and name.
		for(int i =0;i<fundList.Count ;i++)
		{
			if(fundList[i].fundId == fundId)
			{
				// 购买
				if(fundList[i].buyState == 1)
				{
					XHPublicFunction.SetUIButtonState(btnBuyTarget, "anjian_galy", "已购买", false);
				}
				else
				{
					XHPublicFunction.SetUIButtonState(btnBuyTarget, "anjian", "购买", true);
				}

				btnBuyTarget.name = fundId.ToString(); // 传值到点击事件

				break;
			}
		}

		fundValueLabel.text = yuanbao.ToString();
	}

	/// <summary>
	/// Only the fund entry whose id matches the type is used. If none matches, the row's button and
	/// description are left as they are.
	/// </summary>
	private void SetElement(Transform grid,XHActivityFundType fund)
	{
		for(int i=0;i<fundList.Count;i++)
		{
			if(fund.fundId == fundList[i].fundId)
			{
				Transform button = grid.Find("Button"); // 领取按钮
				
				if(fundList[i].buyState == 1) // 活动类型购买了
				{
					int length = fundList[i].hasReceieveList.Count;
					bool receive = false;

					for (int k=0; k<length; k++) 
					{
						if(fundList[i].hasReceieveList[k] == fund.csvId) // 当前的奖励已经领取过
						{
							receive = true;
							break;
						}
					}

					if(receive)
					{
						XHPublicFunction.SetUIButtonState(button, "anjian_galy", "已领取", false);
					}
					else
					{
						// Two day modes are checked here. With day 0 the row opens only when
						// getDay is 0 or less, and with day -1 it opens once the player level
						// reaches getLevel. In any other case the button is greyed out.
						if(fundList[i].day == 0 && fundList[i].day >= fund.getDay || fundList[i].day == -1 && fund.getLevel <= playLevel)
						{
							XHPublicFunction.SetUIButtonState(button, "anjian", "领取", true);
						}
						else
						{
							XHPublicFunction.SetUIButtonState(button, "anjian_galy", "领取", false);
						}
					}
				}
				else
				{
					XHPublicFunction.SetUIButtonState(button, "anjian_galy", "领取", false);
				}
			
				XHPublicFunction.SetUILabelContentPath(grid,"desc",fund.desc);
			
			
				UIButton tempButton = button.GetComponent<UIButton>();
			
				if(tempButton.onClick.Count == 0)
				{
					// Wired only once per button, so later refills don't stack handlers.
					EventDelegate.Add(tempButton.onClick,FundTypeEvent);
				}

				break;
			}
		}
	}

	/// <summary>
	/// Claims with the row's csvId under the fixed action 4017. nowClickItem is kept so that the
	/// reply can grey this button.
	/// </summary>
	private void FundTypeEvent()
	{
		UIButton tempBtn = UIButton.current;
		nowClickItem = tempBtn.transform;
		
		FundRequest(int.Parse(nowClickItem.parent.name),4017,FundTypeReceieve);
	}

	/// <summary>
	/// Buys the fund whose id is stored in the buy button's name, under the fixed action 4016.
	/// </summary>
	private void FundIdBuy()
	{
		UIButton tempBtn = UIButton.current;
		
		FundRequest(int.Parse(tempBtn.name),4016,FundReceieve);
	}


	// 领取元宝
	private void FundTypeReceieve(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.ActivityFundReceive))
		{
			XHPublicFunction.SetUIButtonState(nowClickItem, "anjian_galy", "已领取", false);

			// The claim is kept in the shown fund's data, so the row stays claimed when the fund
			// is shown again.
			for(int i=0;i<fundList.Count;i++)
			{
				if(fundList[i].fundId.ToString() == btnBuyTarget.name)
				{
					fundList[i].hasReceieveList.Add(int.Parse(nowClickItem.parent.name));
				}
			}
		}
	}

	private void FundReceieve(string mesg)
	{
		// After a purchase, rows whose type has getDay 0 and getLevel at or below playLevel are
		// unlocked right away. The loop stops at whichever is shorter, shown rows or types.
		if(ReceieveResult(mesg, XHServerModel.ActivityFundBuy))
		{
			XHPublicFunction.SetUIButtonState(btnBuyTarget, "anjian_galy", "已购买", false);

			// The purchase is kept in the fund's data, so the fund stays bought when it is shown
			// again.
			for(int i=0;i<fundList.Count;i++)
			{
				if(fundList[i].fundId.ToString() == btnBuyTarget.name)
				{
					fundList[i].buyState = 1;
				}
			}

			int totalLength = fundTypeArrange.contentList.Count; 
			int reallyLength = fundTypeList.Count - 1;		// 实际个数
			for (int j = 0; j < totalLength; j++) 
			{
				if(j > reallyLength)
				{
					break;
				}

				if(fundTypeList[j].getDay == 0 && fundTypeList[j].getLevel <= playLevel)
				{
					XHPublicFunction.SetUIButtonState(fundTypeArrange.contentList[j].Find("Button"), "anjian", "领取", true);
				}
			}
		}
	}

	/// <summary>
	/// The callback is registered under the action name before sending, so the reply to that action
	/// reaches it.
	/// </summary>
	private void FundRequest(int id, int actId,ValteTra.ReceiveDelegate callback)
	{
		string action = "act_" + actId;
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("action", action);
		dict.Add("id", id);
		
		ValteTra.RegisterReceiveEvent(action, callback);
		ValteTra.SendData("act4", dict);
	}
	#endregion
	#region 活动

	/// <summary>
	/// Creates an empty list the first time a key is seen, then appends, so an id that gets several
	/// rewards collects them all.
	/// </summary>
	private void SaveItemSingle(XHItemSingle single, int key)
	{
		if(!itemSingleData.ContainsKey(key))
		{
			List<XHItemSingle> list = new List<XHItemSingle>();
			itemSingleData.Add(key,list);
		}

		foreach(KeyValuePair<int,List<XHItemSingle>> pair in itemSingleData)
		{
			if(pair.Key == key)
			{
				pair.Value.Add(single);
			}
		}
	}

	/// <summary>
	/// Returns null for an id with no saved rewards.
	/// </summary>
	private List<XHItemSingle> GetItemSingle(int key)
	{
		foreach(KeyValuePair<int,List<XHItemSingle>> pair in itemSingleData)
		{
			if(pair.Key == key)
			{
				return pair.Value;
			}
		}
		return null;
	}

	// 活动消息
	private void ActivityOneTypePanel(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.ActivityPublic))
		{
			// Cleared so this reply's rewards aren't mixed with those of an earlier activity. The
			// one panel "100" serves all of 100 to 104.
			itemSingleData.Clear();

			if(activityId == 104) //登录活动
			{
				XHHelpPareJsonData.PareLogInActivity(mesg);
			}
			else
			{
				XHHelpPareJsonData.ParePublicActivity(mesg);
			}

			List<XHPublciActivity> publicActivityList = XHActivityDataManager.Instance.GetActivityList();

			Transform grid = null;
			
			XHMark[] mark = null;

			XHPublciActivity activity = null;

			Transform slider = null;

			XHActivityData activityData = null;

			List<XHActivityData> activityCSVList = XHTwoHelpModelCSV.Instance.GetActivityListData(activityId);

			int csvCount = activityCSVList.Count;

			// Rewards for every CSV row are built and their icons queued. The rows are filled only
			// in the handler, after LoadAssetResIcon has loaded the icons.
			for(int i=0;i<csvCount;i++)
			{
				for(int j=0;j<activityCSVList[i].rewardList.Count;j++)
				{
					XHItemSingle single = XHUIFillFunction.FillSingleGift(activityCSVList[i].rewardList[j], Singleton<TcpPlayerBaseData>.instance.lv);
					SaveItemSingle(single,activityCSVList[i].activityId);
					
					XHLoadAssetBundle.SaveSingleLoadElement(single.typeId,single.iconId);
				}
			}

			XHLoadAssetBundle.loadFinshHandle = () =>
			{
			// The first time, panelTypeParent is null and the base grid is created. Its rows move
			// from itemList into updateGridList, which later replies reuse.
			if(panelTypeParent == null)
			{
				XHPublicFunction.AddBtnEvent(btnPay, XHScenePanelManager.instance.OpenPayPanel, XHButtonEventType.UIButton);
				totalCount = publicActivityList.Count;

				ArrangeElement();
				CreateGridPanel();

				pageParent = panelTypeParent.Find("GridPanel/Panel/UIChild/Page_0");

				for(int i=0;i<itemList.Count;i++)
				{
					updateGridList.Add(itemList[i]);
				}
				itemList.Clear();
			}
			else
			{
				// Only the missing rows are added: with 4 rows and 6 activities, 2 rows are
				// appended, starting 125 units below the last row.
				totalCount = publicActivityList.Count - updateGridList.Count;

				if(totalCount > 0)
				{
					arrange.startPos = new Vector3(arrange.startPos.x,updateGridList[updateGridList.Count-1].localPosition.y-arrange.lineDis);
					
					arrange.totalCount = totalCount;
					
					updateGridList = XHUIFillFunction.AddGrid(updateGridList,pageParent,arrange);
				}
			
			}

			int length = updateGridList.Count; // 面板总个数
			int realLength = publicActivityList.Count; // 本地数据

			for (int i = 0; i < length; i++) 
			{
				grid = updateGridList[i];
				
				if(i > realLength  - 1)
				{
					grid.gameObject.SetActive(false);
				}
				else
				{
					activity = publicActivityList[i];
					activityData = null;

					for(int j =0;j<csvCount;j++)
					{
						if(activityCSVList[j].activityId == activity.id)
						{
							activityData = activityCSVList[j];
							break;
						}
					}

					// activityData is reset on each pass, so a row whose id no CSV row matches is
					// skipped rather than filled with the previous row's data.
					if(activityData == null)
					{
						continue;
					}

					slider = grid.Find("ProgressBar");

					// The state codes differ by activity. Outside login, 2 is claimable and 1 is
					// claimed, while for login (104) 1 is claimable and 2 is claimed. 0 means not
					// reached in both cases.
					if(activityId != 104) // 不是登录
					{
						if(activity.state == 2) // 未领取
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian", "领取", true);
						}
						else if(activity.state == 1) // 已领取
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian_galy", "已领取", false);
						}
						else if(activity.state == 0) // 未达成
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian_galy", "领取", false);
						}
						
						XHPublicFunction.SetUILabelContentPath(grid,"LogIndays",string.Empty);
						// The progress bar shows hasNumber against the CSV condition.
						XHPublicFunction.SetProgressValue(slider, activity.hasNumber,activityData.condition);
					}
					else
					{
						if(activity.state == 1) // 未领取
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian", "领取", true);
						}
						else if(activity.state == 2) // 已领取
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian_galy", "已领取", false);
						}
						else if(activity.state == 0) // 未达成
						{
							XHPublicFunction.SetUIButtonState(grid.Find("Button"), "anjian_galy", "领取", false);
						}

						slider.gameObject.SetActive(false);

						// For login rows the activity id is shown as the day number, and the
						// progress bar is hidden.
						XHPublicFunction.SetUILabelContentPath(grid,"LogIndays","登录"+activity.id.ToString()+"天");
					}

					XHUIFillFunction.FillRewardTask(grid,GetItemSingle(activity.id),activityId, new Vector3(-297f,-13f),95,rewardPrefab, XHRewardFunction.Instance.ItemBtnEvent);
					XHPublicFunction.SetUILabelContentPath(grid,"Desc",activityData.desc);
					grid.gameObject.SetActive(true);
					mark = grid.GetComponentsInChildren<XHMark>();
					mark[0].name = activity.id.ToString();
					UIButton tempButton = grid.Find("Button").GetComponent<UIButton>();
					
					
					if(tempButton.onClick.Count == 0)
					{
						EventDelegate.Add(tempButton.onClick,RequestReward);
					}
				}
			}

			XHPublicFunction.SetUILabelContentPath(beforePanel, "Rules/Rules", XHActivityDataManager.Instance.GetActivityRules(activityId));
			XHPublicFunction.SetUILabelContentPath(beforePanel, "days", "剩余天数: " + XHActivityDataManager.Instance._hasDay.ToString() + "天");
			XHPublicFunction.SetUILabelContentPath(beforePanel, "Times/Time", XHActivityDataManager.Instance._startTime+"至"+XHActivityDataManager.Instance._endTime);
			// The base arrangement is given the current row list.
			arrangeScripte.contentList = updateGridList;
			};
			XHLoadAssetBundle.LoadAssetResIcon();
		}
	}


	/// <summary>
	/// 点击领取按钮事件
	/// </summary>
	private void RequestReward()
	{
		// The id to claim is read from the first XHMark under the button's parent, which the fill
		// code set to the activity id.
		UIButton tempBtn = UIButton.current;
		nowClickItem = tempBtn.transform;

		PublicRequestReward(nowClickItem.parent.GetComponentInChildren<XHMark>().name,ReceieveReward);
	}

	private void PublicRequestReward(string id,ValteTra.ReceiveDelegate callback)
	{
		// Claims use the request action plus one: 4045 claims as "act_4046", and 4010 as
		// "act_4011".
		string action = "act_" + (actionId+1);
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("action", action);
		dict.Add("id", id);
		
		ValteTra.RegisterReceiveEvent(action, callback);
		ValteTra.SendData("act4", dict);
	}

	private void ReceieveReward(string mesg)
	{
		if(ReceieveResult(mesg, XHServerModel.ActicityRes))
		{
			XHUIViewPublicFunction.ShowRewardPanel(mesg);
			// nowClickItem is the button clicked in RequestReward. On success it is greyed as
			// claimed, and the reward panel shows the reply.
			XHPublicFunction.SetUIButtonState(nowClickItem, "anjian_galy", "已领取", false);
		}
	}

	#endregion

	protected override void ArrangeElement()
	{
		// Shared activity rows: three visible in a 730 by 390 clip, 125 units apart from y 134.
		arrange.line = 3;
		arrange.column = 1;
		arrange.startPos = new Vector3(-6, 134, 0);
		arrange.lineDis = 125;
		arrange.isVertical = true;
		arrange.clipSize = new Vector2(730,390);
		arrange.totalCount = totalCount;
	}

	/// <summary>
	/// 判断请求活动的类型
	/// </summary>
	private void JudgeAction()
	{
		// Ids outside 99 to 108 leave actionId unchanged. 100 and 107 both map to 4045.
		switch(activityId)
		{
		case 99: // 元宝转盘
			actionId = 4010;
			break;
		case 100: // 偶遇活动
			actionId = 4045;
			break;
		case 101: // 天天抢购
			actionId = 4035;
			break;
		case 102: // 破冰
			actionId = 4040;
			break;
		case 103: // BOSS
			actionId = 4030;
			break;
		case 104: // 登录
			actionId = 4050;
			break;
		case 105: // 猫
			actionId = 4055;
			break;
		case 106: // 新手基金
			actionId = 4015;
			break;
		case 107: // 精彩活动
			actionId = 4045;
			break;
		case 108: //升级
			actionId = 4020;
			break;
		}
	}
}
