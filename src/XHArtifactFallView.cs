/*
 * Runs a harvesting panel with up to three timed fruits, three fruits ripened by medicine, and
 * three medicine slots. It reads counts and timers from the lists in XHArtifactFallDataManager and
 * sends pick or medicine requests through ValteTra on the "act4" channel. ReceieveFallMesg handles
 * every reply: it rebuilds the shared lists, shows rewards and redraws the panel. serverModel,
 * action, serverDictMesg, place and propLimit are set before each request and read again when the
 * reply arrives, or when the reward window's repeat button fires NiceOpenBoxEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 天材地宝
/// </summary>
public class XHArtifactFallView : XHDestroyWindow
{
	private UIButton[] btnBaseS;
	/// <summary>
	/// Each button handler is stored here, keyed by its button, and registered in one call at the
	/// end of SetPanelBtnEvent.
	/// </summary>
	private Dictionary<UIButton,XHDelegateListen.UIPanelBtnHandle >uiButtDict=new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
	
	/// <summary>
	/// Tells ReceieveFallMesg how to read the reply and which reward path to take, so it must be
	/// set before each send.
	/// </summary>
	private XHServerModel serverModel=XHServerModel.ArtifactFallPickSingle;
	/// <summary>
	/// Holds the last request payload; NiceOpenBoxEvent sends it again, so it is cleared only when
	/// a new request is built.
	/// </summary>
	private Dictionary<string,object> serverDictMesg=new Dictionary<string, object>();
	private XHPublicTimeFunction.XHTimeType timeType;

	/// <summary>
	/// element, length and index are scratch values shared by FillPanel and FillProp, and each loop
	/// overwrites them.
	/// </summary>
	private int element;
	private int length;
	private int index;
	private Transform buyDialogTarget;
	private GameObject remindDialogTarget;
	
	private bool isPick;
	private string place;
	/// <summary>
	/// The limit record whose value goes to the reward window as its cost text; whichever
	/// GetGameLimit call ran last decides it.
	/// </summary>
	private XHLimit propLimit;

	private string action;
	private int usePropID;
	private Transform propTargetTween;
	private TweenRotation propTweenRotate;
	private TweenPosition propTweenPosition;

	/// <summary>
	/// Set only by a medicine request, so that reply plays the ripening animation before the
	/// rewards are shown.
	/// </summary>
	private bool isPanelReceieve;

	private XHPublicRewardManager publicRewardScr;
	private List<XHItemSingle>rewardItemSinglelist=new List<XHItemSingle>();

	/// <summary>
	/// Set just before the panel closes to open the shop, so OnDestroy does not re-enable the
	/// scene.
	/// </summary>
	private bool isOpenShop;

	void Start()
	{
		XHScenePanelManager.instance.AddTitleTarget (this.gameObject);

		// SetPanelBtnEvent, FillPanel and FillProp run after the fade starts, and the panel reads
		// whatever the data manager lists already hold.
		PanelAlphaFinsh (true, "tian_cai_di_tbao");
		SetPanelBtnEvent ();
		FillPanel ();
		FillProp ();

		publicRewardScr = this.gameObject.GetComponent<XHPublicRewardManager> ();
	}
	
	/// <summary>
	/// 按钮的点击事件
	/// </summary>
	private void SetPanelBtnEvent()
	{
		// Passing true also collects buttons that are inactive now, so slots hidden at start still
		// get handlers.
		btnBaseS=base.gameObject.GetComponentsInChildren<UIButton>(true);
		
		for(int i=0,max=btnBaseS.Length;i<max;i++)
		{
			switch (btnBaseS[i].name)
			{
			case "BtnClose":
				uiButtDict.Add(btnBaseS[i], CloseWindow);
				break;
				
			case "1":
			case "2":
			case "3":
				uiButtDict.Add(btnBaseS[i], TypeBtnEvent);
				break;
			case "4":
			case "5":
			case "6":
				// Buttons 4 to 6 only show a reminder; their fruits are ripened through the
				// medicine buttons.
				uiButtDict.Add(btnBaseS[i], Remind);
				break;
			case "Med_1":
			case "Med_2":
			case "Med_3":
				uiButtDict.Add(btnBaseS[i], FallMedicineEvent);
				break;
			case "BtnInfo":
				uiButtDict.Add(btnBaseS[i], LookInfoEvent);
				break;
			}
		}
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict,XHUIButtonEvent,base.gameObject.name);		
	}
	void Remind(GameObject obj)
	{
		XHUIViewPublicFunction.LoadRemind ("请使用击子，进行摘取");
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		// Both shared lists are emptied so the next opening does not show stale counts.
		XHArtifactFallDataManager.Instance.fallDataList.Clear ();
		XHArtifactFallDataManager.Instance.propDataList.Clear ();

        // When a medicine shortage opened the shop, the scene is left as the shop flow set it.
        if (XHScenePanelManager.instance != null && !isOpenShop)
        {
            XHScenePanelManager.instance.EnableFalseScene(true);
        }
	}

	/// <summary>
	/// 填充天雷界面
	/// </summary>
	private void FillPanel()
	{
		length = XHArtifactFallDataManager.Instance.fallDataList.Count;
		for (int i = 0; i < length; i++) 
		{
			index = i + 1;
			element = XHArtifactFallDataManager.Instance.fallDataList[i];

			// Entries 0 to 2 are countdowns: a value above zero starts a timer label that TimeEnd
			// relabels, and zero means ripe. Later entries are shown as plain numbers.
			if (i <= 2) 
			{
				//等于0则是可以采摘的状态
				if (element > 0) 
				{
					XHUIFillFunction.LabelTime(transform, "Type/"+index+"/Sprite/Label", element, TimeEnd, timeType);
				}
				else
				{
					XHPublicFunction.SetUILabelContentPath(transform, "Type/"+index+"/Sprite/Label", "已成熟");
				}
			}
			else
			{
				XHPublicFunction.SetUILabelContentPath(transform, "Type/"+index+"/Sprite/Label", element.ToString());
			}
		}
	}

	/// <summary>
	/// 填充道具
	/// </summary>
	void FillProp()
	{
		length = XHArtifactFallDataManager.Instance.propDataList.Count;
		XHItemAttribute itemAttribute = null;

		Transform tempTransform = null;
		for (int i = 0; i < length; i++) 
		{
			element = XHArtifactFallDataManager.Instance.propDataList[i];
			// All entries but the last are medicine counts for Med_1, Med_2 and so on; the last is
			// the count left before a purple item is guaranteed. With 4 entries, i = 0..2 fill
			// Med_1..Med_3 and i = 3 fills Desc.
			if (i < length - 1) 
			{
				index = i + 1;
				tempTransform = transform.Find("Medicine/Med_"+index);
				XHPublicFunction.SetUILabelContentPath(tempTransform, "Number", element.ToString());

                // Slot i shows item i + 106 of the UPGRADE type, e.g. Med_1 uses 106; the lookup
                // result is used without a null check.
                itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID((int)XHItemType.UPGRADE, i + 106);
				XHPublicFunction.SetUISpriteContentPath(tempTransform,"Background", "item_"+XHWordTextDesc.Instance.Quality(itemAttribute.itemSingle.color), true);
				XHUIFillFunction.LoadTextureFill(tempTransform, true, itemAttribute.itemSingle.itemId, XHPropType.propType, itemAttribute.itemSingle.iconId);
			}
			else
			{
				XHPublicFunction.SetUILabelContentPath(transform, "Desc", "必出紫色物品剩余次数 "+element.ToString());
			}
		}
	}

	/// <summary>
	/// 时间结束的时候改成已成熟
	/// </summary>
	/// <param name="obj">Object.</param>
	private void TimeEnd(GameObject obj)
	{
		UILabel labelTime = obj.GetComponent<UILabel>();
		labelTime.text = "已成熟";
	}

	private void CloseWindow(GameObject obj)
	{
		StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
	}
	
	/// <summary>
	/// B点击下拉按钮的时候 进行判断进行采摘还是 打开dialog窗口进行购买
	/// </summary>
	/// <param name="obj">Object.</param>
	private void TypeBtnEvent(GameObject obj)
	{
		place = obj.name;

		// int.Parse throws on a name that is not a number; only buttons "1" to "3" are routed
		// here.
		int tempPlace = int.Parse (place);
		if (tempPlace >= 1 && tempPlace <= 3) 
		{
			// Place 1 to 3 reads limit 36 to 38. Its value feeds the cost prompt and the reward
			// window.
			propLimit = XHHelpModelCSV.Instance.GetGameLimit(35+tempPlace);
		}

		UILabel[] labels = obj.GetComponentsInChildren<UILabel> ();
		// The first child label decides: "已成熟" means ripe, and for places 4 to 6 any count other
		// than "0" also counts as pickable.
		if (labels [0].text.Equals ("已成熟") || (!labels [0].text.Equals ("0") && (place.Equals ("4") || place.Equals ("5") || place.Equals ("6"))))
		{
			isPick = true;
		} 
		else 
		{
			isPick = false;
		}

		if (isPick) 
		{
			PickSingle(0, place);
		} 
		else 
		{
			switch (place) 
			{
			case "1":
			case "2":
				// Confirming calls BeforTwoCostPick, which sends a paid pick (ff = 1) for the same
				// place.
				XHUIViewPublicFunction.OpenPublicRemind(BeforTwoCostPick, "该瓜尚未成熟是否愿意花费 "+propLimit.value+" 元宝，令其立即成熟采摘",XHDescType.TWOTYPE,XHCostType.WING);
				break;
			
			case "3":
				LoadBuyDialog();
				break;
			
			case "4":
			case "5":
			case "6":
				XHUIViewPublicFunction.OpenPublicRemind(null, "该品种的瓜需要使用催熟药水才能成熟，请使用催熟剂进行催熟，或者选择另外3个时间cd的瓜进行付费或非付费采摘",XHDescType.TWOTYPE,XHCostType.WING);
				break;
			}
		}
	}

	void BeforTwoCostPick(GameObject obj)
	{
		PickSingle (1, place);
	}

	/// <summary>
	/// 采摘单个瓜
	/// </summary>
	/// <param name="ff">1瓜没熟 花费金币摘果,0则是采摘成熟的</param>
	/// <param name="pos">瓜的标号</param>
	void PickSingle(int ff, string pos)
	{
		// The payload is rebuilt from scratch so keys from a ten-pick or medicine request are not
		// carried over.
		serverDictMesg.Clear ();
		serverModel=XHServerModel.ArtifactFallPickSingle;
		action = "act_4101";
		serverDictMesg.Add ("action",action);
		serverDictMesg.Add ("ff",ff);
		serverDictMesg.Add ("pos",pos);
		// The handler is registered again before every send, keyed by the action string the reply
		// carries.
		ValteTra.RegisterReceiveEvent (action, ReceieveFallMesg);
		ValteTra.SendData("act4",serverDictMesg);	
		// LoadBoxcollider(true) is turned off again on a failed reply or an empty medicine reward.
		XHScenePanelManager.instance.LoadBoxcollider(true);
	}

	/// <summary>
	/// 摘取
	/// </summary>
	void FallPick()
	{
		serverDictMesg.Add ("action",action);
		ValteTra.RegisterReceiveEvent (action, ReceieveFallMesg);
		ValteTra.SendData("act4",serverDictMesg);	
		XHScenePanelManager.instance.LoadBoxcollider(true);
	}

	void FallMedicineEvent(GameObject obj)
	{
		UIButton btn = UIButton.current;
		// The number after "Med_" picks the medicine, e.g. "Med_2" gives usePropID 2, which checks
		// propDataList[1] and reads limit 37.
		usePropID = int.Parse (btn.name.Substring(4,btn.name.Length-4));

		if (XHArtifactFallDataManager.Instance.propDataList [usePropID - 1] > 0) 
		{
			isPanelReceieve = true;
			serverDictMesg.Clear ();
			serverModel = XHServerModel.ArtifactFallPickMedicine;
			action = "act_4105";
			serverDictMesg.Add ("action", action);
			
			propLimit = XHHelpModelCSV.Instance.GetGameLimit (35 + usePropID);
			serverDictMesg.Add ("type", usePropID);
			ValteTra.RegisterReceiveEvent (action, ReceieveFallMesg);
			ValteTra.SendData ("act4", serverDictMesg);	
			XHScenePanelManager.instance.LoadBoxcollider (true);
		} 
		else 
		{
			//这3个药对应的数量不足的时候全部进入到商店
			isOpenShop = true;
			XHScenePanelManager.instance.ClearTitleElement();
			XHScenePanelManager.instance.OpenShopPanel ();
			StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
		}
	}

	/// <summary>
	/// 接收天福地宝的消息
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	private void ReceieveFallMesg(string mesg)
	{
		if (ReceieveResult (mesg,serverModel)) 
		{
			// The lists are cleared first so ParseFallData refills them rather than appending to
			// old values.
			XHArtifactFallDataManager.Instance.fallDataList.Clear ();
			XHArtifactFallDataManager.Instance.propDataList.Clear ();
			
			XHHelpPareJsonData.ParseFallData (mesg);

            XHRewardFunction.Instance.isTenReward = false;
            //道具的类型
            if (serverModel != XHServerModel.ArtifactFallPickMedicine)
            {
                publicRewardScr.isWings = true;
                Dictionary<int, List<XHItemSingle>> receieveDataMesg = XHParsJsonData.ParseRewardData(mesg);

                List<XHItemSingle> tempItemSingle = new List<XHItemSingle>();
                //合并十一个的list
                int length = 0;
                // Flattens every reward group into one list; an empty result is reported instead
                // of opening a reward window.
                foreach (KeyValuePair<int, List<XHItemSingle>> tempEntry in receieveDataMesg)
                {
                    length = tempEntry.Value.Count;
                    for (int k = 0; k < length; k++)
                    {
                        tempItemSingle.Add(tempEntry.Value[k]);
                    }
                }

                if (tempItemSingle.Count == 0)
                {
                    XHUIViewPublicFunction.LoadRemind("没有可以领取的果实");
                }
                else if (serverModel == XHServerModel.ArtifactFallPickTen)
                {
                    XHRewardFunction.Instance.isTenReward = true;

                    if (XHRewardFunction.Instance.publicRewardDictEvent != null)
                    {
                        // A ten-pick hands over the grouped dictionary, while a single pick below
                        // hands over the flat list.
                        XHRewardFunction.Instance.publicRewardDictEvent(receieveDataMesg, NiceOpenBoxEvent, propLimit.value.ToString(),2);
                    }
                }
                else
                {
                    if (XHRewardFunction.Instance.publicRewardListEvent != null)
                    {
                        XHRewardFunction.Instance.publicRewardListEvent(tempItemSingle, NiceOpenBoxEvent, propLimit.value.ToString(),2);
                    }
                }
            }
            else
            {
                publicRewardScr.isWings = false;
                rewardItemSinglelist.Clear();
                rewardItemSinglelist = XHHelpPareJsonData.ParseRewardData(mesg);
                if (rewardItemSinglelist.Count == 0)
                {
                    XHUIViewPublicFunction.LoadRemind("没有可以领取的果实");
                    XHScenePanelManager.instance.LoadBoxcollider(false);
                }
                else if (isPanelReceieve)
                {
                    // Medicine n animates the sprite under fruit slot n + 3, e.g. medicine 1 moves
                    // Type/4.
                    propTargetTween = transform.Find("Type/" + (usePropID + 3) + "/Sprite");
                    propTweenRotate = propTargetTween.GetComponent<TweenRotation>();
                    propTweenPosition = propTargetTween.GetComponent<TweenPosition>();
                    
                    //因为没有对齐，所以多加了一层粗来做动画
                    propTargetTween = propTargetTween.Find("Sprite");
                    propTargetTween.gameObject.SetActive(true);
                    
                    propTweenRotate.PlayForward();
                    propTweenPosition.PlayForward();
                    
                    // The reward window opens from PlayTweenRotation after the animation, not
                    // here.
                    StartCoroutine(PlayTweenRotation());
                    isPanelReceieve = false;
                }
                else
                {
                    if (XHRewardFunction.Instance.publicRewardListEvent != null)
                    {
                        XHRewardFunction.Instance.publicRewardListEvent(rewardItemSinglelist, NiceOpenBoxEvent, propLimit.value.ToString(),2);
                    }
                }
            }
			
			//更新界面
			FillPanel ();
			FillProp ();
		} 
		else 
		{
			XHScenePanelManager.instance.LoadBoxcollider(false);
		}
	}

	IEnumerator PlayTweenRotation()
	{
		// Waits 0.8 seconds so the forward tweens can play before they are reversed and the extra
		// sprite is hidden.
		yield return new WaitForSeconds(0.8f);

		//反转动画
		propTweenRotate.PlayReverse();
		propTweenPosition.PlayReverse();
		
		propTargetTween.gameObject.SetActive(false);

		//再打开奖励
		if (XHRewardFunction.Instance.publicRewardListEvent != null)
		{
			XHRewardFunction.Instance.publicRewardListEvent(rewardItemSinglelist, NiceOpenBoxEvent, propLimit.value.ToString(),2);
		}
	}

	private void LookInfoEvent(GameObject obj)
	{
		XHUIViewPublicFunction.LoadUIPanel ("XHUI/SmallDialog/ArtifactFallInfoUI", "XHArtifactFallInfoPanel");
	}

	/// <summary>
	/// 再点一次购买
	/// </summary>
	/// <param name="obj">Object.</param>
	void NiceOpenBoxEvent(GameObject obj)
	{
		// A repeat from the reward window is always paid: when the last request had an "ff" key, a
		// copy is made with ff set to 1. Medicine requests have no "ff" and are sent unchanged.
		if(serverDictMesg.ContainsKey("ff"))
		{
			Dictionary<string,object>mesgDict=new Dictionary<string, object>();
			
			foreach (KeyValuePair<string,object> entry in serverDictMesg) 
			{
				if("ff"==entry.Key)
				{
					mesgDict.Add (entry.Key,1);
				}
				else
				{
					mesgDict.Add (entry.Key,entry.Value);
				}
			}
			
			serverDictMesg.Clear();
			serverDictMesg=mesgDict;
		}
		
		// Reuses the current action, so a repeat goes to the same server action as the request
		// before it.
		ValteTra.RegisterReceiveEvent (action, ReceieveFallMesg);
		ValteTra.SendData("act4",serverDictMesg);
	}

	/// <summary>
	/// 加载购买的弹框
	/// </summary>
	private void LoadBuyDialog()
	{
		// The handler is hooked before the load so it sees the dialog once the window finishes
		// opening; OpenBuyDialog then unhooks itself.
		XHDelegateListen.openWindowFinsh+=OpenBuyDialog;
		XHUIViewPublicFunction.GetLoadUIPanel ("XHUI/SmallDialog/ArtifactFallBuyDialog", "XHArtifactDialogPanel");
	}

	private void OpenBuyDialog(GameObject obj)
	{
		XHDelegateListen.openWindowFinsh-=OpenBuyDialog;
		buyDialogTarget = obj.transform;
		XHPublicFunction.AddBtnEventByPath (buyDialogTarget, "ButtonOne", BuyOneEvent, XHButtonEventType.UIButton);
		XHPublicFunction.AddBtnEventByPath (buyDialogTarget, "ButtonTen", BuyTenEvent, XHButtonEventType.UIButton);
		XHPublicFunction.AddBtnEventByPath (buyDialogTarget, "BoxCollider", CloseBuyDialogWindow, XHButtonEventType.UIButton);

		// The ten-pick price is limit 39. An unripe fruit also shows the single price from limit
		// 38, which leaves propLimit at 38 instead of 39.
		propLimit = XHHelpModelCSV.Instance.GetGameLimit (39);
		XHPublicFunction.SetUILabelContentPath (buyDialogTarget,"Ten/Label",propLimit.value.ToString());
		if (!isPick) 
		{
			Transform tempTransform = buyDialogTarget.Find("One/Label");
			tempTransform.gameObject.SetActive(false);
			
			tempTransform = buyDialogTarget.Find("One/Element");
			tempTransform.gameObject.SetActive(true);
			
			propLimit = XHHelpModelCSV.Instance.GetGameLimit (38);
			XHPublicFunction.SetUILabelContentPath (tempTransform,"Label",propLimit.value.ToString());
		}
	}

	private void BuyOneEvent()
	{
		// Sets the single-pick limit before sending, so the reward window shows its value. An
		// unripe fruit is bought (ff 1) and a ripe one is picked free (ff 0).
		propLimit = XHHelpModelCSV.Instance.GetGameLimit (38);
		if (!isPick) 
		{
			PickSingle (1, place);
		} 
		else 
		{
			PickSingle (0, place);
		}

		CloseBuyDialogWindow ();
	}

	private void BuyTenEvent()
	{
		serverDictMesg.Clear ();
		propLimit = XHHelpModelCSV.Instance.GetGameLimit (39);

		serverModel = XHServerModel.ArtifactFallPickTen;
		// A ten-pick is always paid and always targets position 3.
		serverDictMesg.Add ("ff", 1);
		serverDictMesg.Add ("pos", 3);
		action = "act_4102";
		FallPick();
		CloseBuyDialogWindow ();
	}

	private void CloseBuyDialogWindow()
	{
		StartCoroutine(XHPublicFunction.ShootDestroy(buyDialogTarget.gameObject));
	}
}
