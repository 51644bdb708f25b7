/*
 * A window that shows the master's equipped wing: its three stats against the table maximums, the
 * advance item cost, and four training tiers with VIP gates. Every action sets serverModel and
 * calls RequestWings, which builds an "act9" message with the action code for that mode, registers
 * a reply handler under the action name, and sends it. The handler restores the request's mode and
 * calls ReceieveWingsMesg, which branches on that mode to redraw the panel, open the equip dialog,
 * show training results or apply an advance. attValue, hpValue and defenseValue hold the shown
 * stats; UpdateWingPanel seeds them from the wing data and training replies adjust them.
 * InitPerformPanel is the entry point, and it needs Start to have found fourPanel and the widgets
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VeldeNix;
using DG.Tweening;

/// <summary>
/// 翅膀展示界面
/// </summary>
public class XHMasterWingsView : XHDestroyWindow
{
	/// <summary>
	/// Set in Awake so other code can reach the window; the last instance to wake overwrites it.
	/// </summary>
	public static XHMasterWingsView Instance;
	
	/// <summary>
	/// Cached after the first load in OpenWingsEquip, so later opens create the dialog without
	/// loading again.
	/// </summary>
	private GameObject wingsEquipPrefab;
	
	/// <summary>
	/// Reused request body; RequestWings clears it before each send, so keys such as "seq" or
	/// "type" from one action are not carried into the next.
	/// </summary>
	private Dictionary<string, object> wingMesg = new Dictionary<string, object>();
	/// <summary>
	/// Supplies heroXml.heroID as "majestyId" in every non-virtual request; InitPerformPanel
	/// replaces it, and requests sent before that would read the empty default.
	/// </summary>
	private XHHeroAttribute masterInfo = new XHHeroAttribute();

	/// <summary>
	/// The current request mode. Button handlers set it, RequestWings maps it to an action code,
	/// ReceieveWingsMesg picks its branch from it, and UpdateWingPanel uses it to decide whether to
	/// fill the add labels and tier costs.
	/// </summary>
	private XHServerModel serverModel = XHServerModel.MasterWingShow;

	/// <summary>
	/// Tier 1 to 4 chosen by CultivateType and sent as "type" with a training request; it stays at
	/// the low tier until another tier button is pressed.
	/// </summary>
	private int cultivate = 1;											//使用培养类型
	/// <summary>
	/// Set by EquipWing and sent as "seq" with the equip request.
	/// </summary>
	private int seqId;													//翅膀装备ID
	private GameObject cultivateTarget;									//培养对象
	private GameObject cultivateType;									//培养类型
	
	/// <summary>
	/// Taken from XHMasterDataManage in UpdateWingPanel; UpdateCultivateValue reads its color to
	/// choose the "all full" message.
	/// </summary>
	private XHMasterWing masterWing;									//帅印翅膀数据
	/// <summary>
	/// Table row for the current wing id and color; it is set only when an equipped wing is drawn,
	/// and the advance, cancel and training code all read its caps and upItemNum.
	/// </summary>
	private XHMasterWingInfo masterXmlWing;								//帅印翅膀数据表
	/// <summary>
	/// Last training reply; proAdd keys 1, 2 and 3 are attack, hp and defense changes.
	/// </summary>
	private XHMasterWingCultivate wingCultivate;						//翅膀培养返回数据
	
	/// <summary>
	/// Shown stat values. Saved training changes are added to them and clamped to the range 0 to
	/// the table maximum; previews leave them alone, so cancel can redraw them.
	/// </summary>
	private int attValue;												//攻击力
	private int hpValue;												//血量值
	private int defenseValue;											//防御力
	
	private UITexture constTexture;										//消耗资源贴图
	private UISprite constBackground;									//消耗资源底
	private UILabel constName;											//消耗资源名
	
	/// <summary>
	/// Root for most lookups; found in Start, so methods that use it need Start to have run.
	/// </summary>
	private Transform fourPanel;
	/// <summary>
	/// Collected once in AddVipLimitEvent and indexed by tier position 0 to 3 in SetVipLimitBox, so
	/// it relies on the first four triggers under fourPanel being the tier boxes in tier order.
	/// </summary>
	private UIEventTrigger[] eventTri;
	/// <summary>
	/// VIP level per tier, appended in tier order by SetVipLimitBox; VipLimitEvent reads entry tier
	/// minus one.
	/// </summary>
	private List<int> vipLimitLevel = new List<int>();
	
	private UITexture textureTarget;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// All widget lookups depend on these child names; a missing child returns null and the
		// chained call throws here.
		fourPanel = transform.Find("FourPanel");

		cultivateType = fourPanel.Find("peiyanshuanzhe").gameObject;
		cultivateTarget = fourPanel.Find("WingCultivate").gameObject;
		constTexture = fourPanel.Find("Wing/MasterInfo/Texture").GetComponent<UITexture>();
		textureTarget = fourPanel.Find("WingInfo/Texture").GetComponent<UITexture>();
		constBackground = fourPanel.Find("Wing/MasterInfo/Background").GetComponent<UISprite>();
		constName = fourPanel.Find("Wing/Name").GetComponent<UILabel>();

		// Runs after fourPanel is found, because it searches fourPanel for buttons.
		AddBtnEvent();
		// Clicking the cost icon opens its source panel; ProductClick reads the item id from the
		// texture's name, which FillIcon sets.
		XHPublicFunction.AddBtnEventByPath(fourPanel, "Wing/MasterInfo/Texture",
		                                   ProductClick, XHButtonEventType.UIButton);
	}
	
	public void UpdateWingPanel()
	{
		// Wing data must already be parsed into XHMasterDataManage; ReceieveWingsMesg does this
		// before calling here.
		masterWing = XHMasterDataManage.Instance._masterWingData;

		// The quality sprite is set from the wing color even when no wing is equipped.
		XHPublicFunction.SetUISpriteContentPath(fourPanel, "WingInfo/Background",
		                                        "item_" + (int)XHWordTextDesc.Instance.Quality(masterWing.color),true);
		Transform panelName = fourPanel.Find("WingInfo/Name");
		
		// A seqid of 0 means no wing is equipped, which leads to the else branch.
		if (masterWing.seqid != 0)
		{
			panelName.GetComponent<UILabel>().color = Color.white;
			
			Transform addTransform = fourPanel.Find("WingInfo/Add");
			addTransform.gameObject.SetActive(false);

			// The row is chosen by id and color, so after an advance raises the color, the caps
			// and advance cost come from the next row.
			masterXmlWing = XHMasterXmlDataManage.Instance.GetMasterWingData(masterWing.id, masterWing.color);

			XHPublicFunction.SetUILabelContentPath(fourPanel, "WingInfo/Name", masterXmlWing.wingName);
			
			// proList order is attack, hp, defense; resetting here discards any shown but unsaved
			// training preview.
			attValue = masterWing.proList[0];
			hpValue = masterWing.proList[1];
			defenseValue = masterWing.proList[2];
			// Wing bar shows advance items held against the number needed to advance.
			XHPublicFunction.SetProgressValue(fourPanel, "Wing/ProgressBar",
			                                  XHMasterDataManage.Instance._advanceNumber,
			                                  masterXmlWing.upItemNum);
			XHPublicFunction.SetProgressValue(fourPanel, "Attack/ProgressBar",
			                                  attValue,
			                                  masterXmlWing.maxAttack);
			XHPublicFunction.SetProgressValue(fourPanel, "Blood/ProgressBar",
			                                  hpValue,
			                                  masterXmlWing.maxHp);
			XHPublicFunction.SetProgressValue(fourPanel, "Defense/ProgressBar",
			                                  defenseValue,
			                                  masterXmlWing.maxDefense);

			// Outside the show, equip and advance modes, the add labels show the current stat
			// values with a sign.
			if (serverModel != XHServerModel.MasterWingShow &&
			    serverModel != XHServerModel.MasterWingEquip &&
			    serverModel != XHServerModel.MasterWingAdvance)
			{
				FillProgressBar("FourPanel/Attack/AddValue", masterWing.proList[0]);
				FillProgressBar("FourPanel/Blood/AddValue", masterWing.proList[1]);
				FillProgressBar("FourPanel/Defense/AddValue", masterWing.proList[2]);
			}

			XHUIFillFunction.LoadTextureFill(textureTarget, true, 
			                                 masterXmlWing.wingId,
			                                 XHPropType.propType,
			                                 masterXmlWing.iconId);

			// Must come after masterXmlWing is set, because FillIcon reads its upItem fields.
			FillIcon();

			// Tier costs and VIP gates are refreshed only on show or equip, so an advance refresh
			// leaves them as they were.
			if (serverModel == XHServerModel.MasterWingShow ||
				serverModel == XHServerModel.MasterWingEquip)
			{
				// Triggers must be collected before SetVipLimitBox indexes eventTri.
				AddVipLimitEvent();
				
				// This local shadows the field of the same name, so the field holding the last
				// training reply is not touched. Tier ids 1 to 4 match the values of cultivate.
				XHMasterWingTrain wingCultivate = XHMasterXmlDataManage.Instance.GetMasterWingTrainData(1);
				XHPublicFunction.SetUILabelContentPath(this.transform, "FourPanel/LowCultivate/Value", wingCultivate.costItemNum.ToString());
				// Box position 0 to 3 matches tier 1 to 4.
				SetVipLimitBox(0, wingCultivate.vipLevel);

				wingCultivate = XHMasterXmlDataManage.Instance.GetMasterWingTrainData(2);
				XHPublicFunction.SetUILabelContentPath(this.transform, "FourPanel/MediumCultivate/Value", wingCultivate.costItemNum.ToString());
				SetVipLimitBox(1, wingCultivate.vipLevel);
				
				wingCultivate = XHMasterXmlDataManage.Instance.GetMasterWingTrainData(3);
				XHPublicFunction.SetUILabelContentPath(this.transform, "FourPanel/HightCultivate/Value", wingCultivate.costItemNum.ToString());
				SetVipLimitBox(2, wingCultivate.vipLevel);
				
				wingCultivate = XHMasterXmlDataManage.Instance.GetMasterWingTrainData(4);
				XHPublicFunction.SetUILabelContentPath(this.transform, "FourPanel/TopCultivate/Value", wingCultivate.costItemNum.ToString());
				SetVipLimitBox(3, wingCultivate.vipLevel);
			}
		}
		else  //未装备翅膀
		{
			// With no wing, the add labels are hidden and masterXmlWing keeps whatever row it last
			// held.
			RestoreAddValue();
			
			UILabel labelName = panelName.GetComponent<UILabel>();
			labelName.color = Color.green;
			labelName.text = "未装备";
		}
	}
	
	/// <summary>
	/// 道具点击
	/// </summary>
	void ProductClick()
	{
		// Takes the second integer of the texture name split on '_'. For example, a name of
		// "11_2005" gives item 2005, which is then opened as type 11.
		int wingId = XHPublicFunction.GetIntInterception(UIButton.current.name, '_')[1];
		XHUIViewPublicFunction.LoadSourcePanel(
			XHBackPackXMLDataManage.Instance.GetItemXmlByID(11, wingId),
			null, 11, wingId);
	}
	
	/// <summary>
	/// 填充资源图片
	/// </summary>
	void FillIcon()
	{
		// Looks up the advance cost item by the type and id from the wing row; its quality gives
		// the "item_" background sprite.
		XHItemAttribute costAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(masterXmlWing.upItemType, masterXmlWing.upItemId);
		int qualityColor = XHWordTextDesc.Instance.Quality(costAttribute.itemSingle.color);
		
		constBackground.spriteName = "item_" + qualityColor.ToString();
		constName.text = costAttribute.itemSingle.name;
		
		// The texture loads asynchronously. Until the callback runs, the old texture and name stay
		// in place, and the callback renames the texture "type_id" for ProductClick.
		XHLoadAssetBundle.CallbackTexture(
			XHLoadAssetBundle.ResultPatn(costAttribute.itemSingle.iconId, costAttribute.itemSingle.typeId),
			delegate(Object texture) {
			
			this.constTexture.mainTexture = texture as Texture;
			this.constTexture.name = costAttribute.itemSingle.typeId.ToString() + "_" + 
			costAttribute.itemSingle.itemId.ToString();
			
			this.constTexture.MakePixelPerfect();
		});
	}

	/// <summary>
	/// 还原翅膀属性值值
	/// </summary>
	void RestoreWingValue()
	{
		// Zeroes every bar and tier cost and blanks the wing slot, so stale data is not shown
		// while InitPerformPanel waits for the reply.
		XHPublicFunction.SetProgressValue(fourPanel, "Wing/ProgressBar", 0, 0);
		XHPublicFunction.SetProgressValue(fourPanel, "Attack/ProgressBar", 0, 0);
		XHPublicFunction.SetProgressValue(fourPanel, "Blood/ProgressBar", 0, 0);
		XHPublicFunction.SetProgressValue(fourPanel, "Defense/ProgressBar", 0, 0);

		XHPublicFunction.SetUILabelContentPath(fourPanel, "LowCultivate/Value", 0.ToString());
		XHPublicFunction.SetUILabelContentPath(fourPanel, "MediumCultivate/Value", 0.ToString());
		XHPublicFunction.SetUILabelContentPath(fourPanel, "HightCultivate/Value", 0.ToString());
		XHPublicFunction.SetUILabelContentPath(fourPanel, "TopCultivate/Value", 0.ToString());

		XHPublicFunction.SetUISpriteContentPath(fourPanel, "WingInfo/Background", "kong", true);
		XHPublicFunction.SetUILabelContentPath(fourPanel, "WingInfo/Name", string.Empty);
		XHPublicFunction.SetUISpriteContentPath(fourPanel, "WingInfo/Add", "add_yello", true);

		constTexture.mainTexture = null;
		textureTarget.mainTexture = null;
		constBackground.spriteName = "kong";
		
		RestoreAddValue();
	}
	
	/// <summary>
	/// 还原增加属性值
	/// </summary>
	void RestoreAddValue()
	{
		// Hides the three add labels; FillProgressBar turns them back on when it fills them.
		Transform valueTransform = transform.Find("FourPanel/Attack/AddValue");
		valueTransform.gameObject.SetActive(false);
		
		valueTransform = transform.Find("FourPanel/Blood/AddValue");
		valueTransform.gameObject.SetActive(false);
		
		valueTransform = transform.Find("FourPanel/Defense/AddValue");
		valueTransform.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 填充进度条数值
	/// </summary>
	/// <param name="path">路径.</param>
	/// <param name="value">Value.</param>
	void FillProgressBar(string path, int value)
	{
		// The path is relative to this window. The label is made active even when the value is 0,
		// in which case its text is emptied.
		UILabel label = transform.Find(path).GetComponent<UILabel>();
		if(!label.gameObject.activeSelf) {
			label.gameObject.SetActive(true);
		}
		
		// For example, +5 shows green "+5", -3 shows red "-3", and 0 shows nothing and leaves the
		// colour as it was.
		if(value > 0) {
			label.color = Color.green;
			label.text = "+" + value.ToString();
		}
		else if(value < 0) {
			label.color = Color.red;
			label.text = value.ToString();
		}
		else {
			label.text = string.Empty;
		}
	}

	/// <summary>
	/// 按钮事件
	/// </summary>
	void AddBtnEvent()
	{
		// Maps child buttons, including inactive ones, to handlers by name; names not listed are
		// ignored. The four tier buttons share CultivateType, which tells them apart by name.
		Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> btnEvent = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
        UIButton[] uiBtns = fourPanel.GetComponentsInChildren<UIButton>(true);
        for (int i = 0, length = uiBtns.Length; i < length; i++)
		{
			switch (uiBtns[i].name)
			{
			case "WingCultivate":
				btnEvent.Add(uiBtns[i], WingCultivate);
				break;
				
			case "WingCultivateOk":
				btnEvent.Add(uiBtns[i], WingOkCultivate);
				break;
				
			case "WingCultivateCancel":
				btnEvent.Add(uiBtns[i], WingCancelCultivate);
				break;
				
			case "WingInfo":
				btnEvent.Add(uiBtns[i], WingEquipShow);
				break;
				
			case "WingAdvance":
				btnEvent.Add(uiBtns[i], WingAdvance);
				break;
				
			case "LowCultivate":
			case "MediumCultivate":
			case "HightCultivate":
			case "TopCultivate":
				btnEvent.Add(uiBtns[i], CultivateType);
				break;
			} // Switch
		} // For
		
		XHDelegateListen.AddBtnEventByUIButton(btnEvent, XHUIButtonEvent, gameObject.name);
	}
	
	/// <summary>
	/// 添加Vip开启事件
	/// </summary>
	void AddVipLimitEvent()
	{
		// Collects the triggers only the first time; later calls do nothing, so handlers are not
		// added twice.
		if(eventTri == null || eventTri.Length == 0) {
			eventTri = fourPanel.GetComponentsInChildren<UIEventTrigger>(true);
			for(int i = 0, len = eventTri.Length; i < len; i++) {
				switch(eventTri[i].name)
				{
				case "vip1":
				case "vip2":
				case "vip3":
				case "vip4":
					// Only triggers named vip1 to vip4 get the lock prompt handler.
					XHPublicFunction.AddBtnEvent(eventTri[i].gameObject,
					                             VipLimitEvent,
					                             XHButtonEventType.UIEventTrigger);
					break;
				}
			}
		}
	}

	void SetVipLimitBox(int typeId, int vipLevel)
	{
		// Finds position typeId; if typeId is past the array, nothing changes.
		for(int i = 0, len = eventTri.Length; i < len; i++) {
			if(i == typeId) {
				// If the player meets the level, the collider is disabled so the lock prompt no
				// longer fires. For example, with 3 required and a player at level 5, the box
				// becomes clickable through.
				if(Singleton<TcpPlayerData>.instance.vipLevel >= vipLevel) {
					eventTri[i].GetComponent<BoxCollider2D>().enabled = false;
				}
				else if(typeId == 0) {
					eventTri[i].transform.parent.Find("Checkmark").gameObject.SetActive(false);
				}
				break;
			}
		}
		
		// Appended on every call, whether or not the tier is locked.
		vipLimitLevel.Add(vipLevel);
	}

	void VipLimitEvent()
	{
		string name = UIEventTrigger.current.name;
		// The trigger name gives the tier. For example, "vip3" becomes Substring "3", then 3 - 1 =
		// 2, so the prompt shows vipLimitLevel[2]. An index past the list shows nothing.
		int levelId = int.Parse(name.Substring(3, name.Length - 3)) - 1;
		for(int i = 0, len = vipLimitLevel.Count; i < len; i++) {
			if(i == levelId) {
				XHUIViewPublicFunction.LoadRemind("VIP" + vipLimitLevel[i].ToString() + " 开启该功能");
				break;
			}
		}
	}
	
	/// <summary>
	/// 培养类型
	/// </summary>
	/// <param name="obj"></param>
	void CultivateType(GameObject obj)
	{
		// Any other name leaves cultivate unchanged.
		switch (obj.name)
		{
		case "LowCultivate":
			cultivate = 1;
			break;
			
		case "MediumCultivate":
			cultivate = 2;
			break;
			
		case "HightCultivate":
			cultivate = 3;
			break;
			
		case "TopCultivate":
			cultivate = 4;
			break;
		}
	}
	
	public void OpenWingsEquip()
	{
		// The first call loads the prefab asynchronously and creates the dialog in the callback;
		// later calls create it from the cached prefab at once.
		if (wingsEquipPrefab == null)
		{
			LoaderInfo.CallBack back = delegate(Object target) {
				
				this.wingsEquipPrefab = target as GameObject;
				XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget,
				                                 wingsEquipPrefab,
				                                 Vector3.zero, "XHMasterEquipPanel");
			};
			
			TFResources.LoadUIPrefabs("XHUI/SmallDialog/MasterWingEquip", back, true);
		}
		else
		{
			XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget,
			                                 wingsEquipPrefab,
			                                 Vector3.zero, "XHMasterEquipPanel");
		}
	}
	
	/// <summary>
	/// 翅膀培养
	/// </summary>
	/// <param name="obj"></param>
	void WingCultivate(GameObject obj)
	{
		// Sends a training request using the selected tier in cultivate.
		serverModel = XHServerModel.MasterWingCultivate;
		RequestWings();
	}
	
	/// <summary>
	/// 翅膀确认培养
	/// </summary>
	/// <param name="obj"></param>
	void WingOkCultivate(GameObject obj)
	{
		// Saves the pending training result; the reply applies it in UpdateCultivateValue.
		serverModel = XHServerModel.MasterWingSave;
		RequestWings();
	}
	
	/// <summary>
	/// 翅膀取消培养
	/// </summary>
	/// <param name="obj"></param>
	void WingCancelCultivate(GameObject obj)
	{
		// Runs only on the client: it swaps the buttons back, redraws the bars from the unchanged
		// stored values and hides the preview labels.
		cultivateTarget.SetActive(true);
		cultivateType.SetActive(false);
		
		XHPublicFunction.SetProgressValue(transform, "FourPanel/Attack/ProgressBar", attValue, masterXmlWing.maxAttack);
		XHPublicFunction.SetProgressValue(transform, "FourPanel/Blood/ProgressBar", hpValue, masterXmlWing.maxHp);
		XHPublicFunction.SetProgressValue(transform, "FourPanel/Defense/ProgressBar", defenseValue, masterXmlWing.maxDefense);
		
		RestoreAddValue();
	}
	
	/// <summary>
	/// 翅膀装备展示
	/// </summary>
	/// <param name="obj"></param>
	void WingEquipShow(GameObject obj)
	{
		// Fetches the owned wing list; the reply opens the equip dialog, or the shop when the list
		// is empty.
		serverModel = XHServerModel.MasterWingShopEquip;
		RequestWings();
	}
	
	/// <summary>
	/// 翅膀道具进阶
	/// </summary>
	/// <param name="obj"></param>
	void WingAdvance(GameObject obj)
	{
		serverModel = XHServerModel.MasterWingAdvance;
		RequestWings();
	}
	
	/// <summary>
	/// 初始化面板 [公共接口]
	/// </summary>
	/// <param name="master"></param>
	public void InitPerformPanel(XHHeroAttribute master)
	{
		// Clears the panel before the request so old values are not shown until the reply arrives.
		RestoreWingValue();
		
		masterInfo = master;
		serverModel = XHServerModel.MasterWingShow;
		RequestWings();
	}
	
	/// <summary>
	/// 装备翅膀
	/// </summary>
	/// <param name="seq">翅膀ID</param>
	public void EquipWing(int seq)
	{
		// The seq is stored because RequestWings reads it from the field when building the equip
		// message.
		seqId = seq;
		serverModel = XHServerModel.MasterWingEquip;
		RequestWings();
	}
	
	/// <summary>
	/// 请求翅膀数据
	/// </summary>
	void RequestWings()
	{
		wingMesg.Clear();
		
		string path = string.Empty;
		// In virtual mode only the action key is sent, without majestyId, and path stays empty.
		if (serverModel == XHServerModel.MasterWingVirtual)
		{
			wingMesg.Add("action", "act_9035");
		}
		else
		{
			// Mode to action: show 9030, shop equip 9035, equip 9031 with "seq", advance 9032,
			// training 9033 with "type", save 9034. A mode not listed leaves path empty.
			switch (serverModel)
			{
			case XHServerModel.MasterWingShow:
				path = "act_9030";
				break;
				
			case XHServerModel.MasterWingShopEquip:
				path = "act_9035";
				break;
				
			case XHServerModel.MasterWingEquip:
				path = "act_9031";
				wingMesg.Add("seq", seqId);
				break;
				
			case XHServerModel.MasterWingAdvance:
				path = "act_9032";
				break;
				
			case XHServerModel.MasterWingCultivate:
				path = "act_9033";
				wingMesg.Add("type", cultivate);
				break;
				
			case XHServerModel.MasterWingSave:
				path = "act_9034";
				break;
			}
			
			// Needs masterInfo.heroXml, so InitPerformPanel must run before any button request.
			wingMesg.Add("majestyId", masterInfo.heroXml.heroID);
			wingMesg.Add("action", path);
		}
		
		// The handler is registered under the action name before sending, so the reply with that
		// action reaches ReceieveWingsMesg with the mode of the request it answers.
		XHServerModel requestModel = serverModel;
		ValteTra.RegisterReceiveEvent(path, new ValteTra.ReceiveDelegate(delegate(string reply) {
			serverModel = requestModel;
			ReceieveWingsMesg(reply);
		}));
		// Every action goes through the "act9" route; the "action" key tells them apart.
		ValteTra.SendData("act9", wingMesg);
	}
	
	/// <summary>
	/// 数据接受
	/// </summary>
	/// <param name="mesg">消息数据</param>
	void ReceieveWingsMesg(string mesg)
	{
		// serverModel is set back to the mode of the request this reply answers before it is
		// read, so a later action does not change how an earlier reply is treated.
		if (ReceieveResult(mesg, serverModel))
		{
			// Show and equip replies carry the wing state: it is parsed, then the panel and the
			// hero picture are redrawn.
			if (serverModel == XHServerModel.MasterWingShow ||
			    serverModel == XHServerModel.MasterWingEquip)
			{
				XHParsJsonData.ParseMasterWing(mesg, false, true);
				UpdateWingPanel();
				UpdateWing();
			}
			else if (serverModel == XHServerModel.MasterWingShopEquip)
			{
				// Parses the owned wing list. If any wing is owned, the equip dialog opens;
				// otherwise, when the main panel and role element exist, the shop scene opens.
				XHParsJsonData.ParseMasterWing(mesg, true, false);
				if (XHMasterDataManage.Instance.masterWingList.Count > 0)
				{
					OpenWingsEquip();
				}
				else if(XHMainPanel.Instance != null && XHRoleElementBase.Instance != null)
				{
					XHScenePanelManager.instance.ResponseMainScene(1, XHMainSceneEvent.SHOP);
				}
			}
			else if (serverModel == XHServerModel.MasterWingCultivate)
			{
				// When add is 0, the buttons switch to confirm and cancel and the changes are only
				// previewed; otherwise they are applied to the stored values at once.
				wingCultivate = XHParsJsonData.MasterWingCultivate(mesg);
				if(wingCultivate.add == 0) {
					cultivateTarget.SetActive(false);
					cultivateType.SetActive(true);
					
					AddCultivateValue();
				}
				else {
					UpdateCultivateValue();
				}
			}
			else if (serverModel == XHServerModel.MasterWingAdvance)
			{
				// Advance is applied on the client: the item count drops by the cost and the color
				// rises, capped at 15. For example, 14 becomes 15, and 15 stays 15. The redraw
				// then picks the next table row.
				XHMasterDataManage.Instance._advanceNumber -= masterXmlWing.upItemNum;
				XHMasterDataManage.Instance._masterWingData.color++;
				if (XHMasterDataManage.Instance._masterWingData.color > 15)
				{
					XHMasterDataManage.Instance._masterWingData.color = 15;
				}
				UpdateWingPanel();
				UpdateWing();
			}
			else if (serverModel == XHServerModel.MasterWingSave)
			{
				// After a save, the confirm buttons are swapped back, the changes are applied to
				// the stored values and the preview labels are hidden.
				cultivateTarget.SetActive(true);
				cultivateType.SetActive(false);
				
				UpdateCultivateValue();
				RestoreAddValue();
			}
		} // If
	}

	void TweenWarnLabel()
	{
		// Shows a floating green "+n" at each stat whose change is positive, or a single notice if
		// none is positive.
		Transform parentTraf = null;
		Vector3 initPos = Vector3.zero;
		bool IsAddLable = false;

		foreach(KeyValuePair<int, int> kv in wingCultivate.proAdd)
		{
			// Keys 1 to 3 choose the stat's position; any other key reuses the previous position
			// and parent.
			if (kv.Key == 1) {
				initPos = new Vector3(152, 0, 0);
				parentTraf = fourPanel.Find("Attack");
			}
			else if (kv.Key == 2) {
				initPos = new Vector3(180, 4, 0);
				parentTraf = fourPanel.Find("Blood");
			}
			else if (kv.Key == 3) {
				initPos = new Vector3(232, 0, 0);
				parentTraf = fourPanel.Find("Defense");
			}
			
			if (kv.Value > 0) {
				IsAddLable = true;
				XHUIViewPublicFunction.LoadRemind("+" + kv.Value.ToString(),
				                                  initPos,
				                                  parentTraf,
				                                  40, 0.4f, Color.green);
			}
		}

		if (!IsAddLable) {
			XHUIViewPublicFunction.LoadRemind("无属性增长");
		}
	}
	
	/// <summary>
	/// 更新翅膀 [特效] 前
	/// </summary>
	void UpdateWing()
	{
		// Runs only when the role element exists. The icon string is split on '|' and its first
		// two parts are used, so it must contain at least two parts.
		if(XHRoleElementBase.Instance != null)
		{
			TFCharacter.ClearHeroUITexture();
			string[] wingIcon = XHPublicFunction.GetStrArray(XHMasterDataManage.Instance.GetIconId(0), '|');
			TFCharacter.SetHeroUITexture(XHRoleElementBase.Instance.roleTexture,
			                             XHRoleElementBase.Instance.heroAttribute.heroXml.heroID,
			                             450, true, wingIcon[0], wingIcon[1]);
		}
	}
	
	/// <summary>
	/// 延时销毁 [延迟销毁]
	/// </summary>
	IEnumerator ShootWaitDestroy()
	{
		// Waits 0.04 seconds before clearing the title element.
		yield return new WaitForSeconds(0.04f);
		XHScenePanelManager.instance.ClearTitleElement();
	}

	void AddCultivateValue()
	{
		// Previews the changes in the add labels only; the stored stat values stay as they are, so
		// cancel can restore them.
		foreach( KeyValuePair<int, int> kv in wingCultivate.proAdd)
		{
			if (kv.Key == 1) {
				FillProgressBar("FourPanel/Attack/AddValue", kv.Value);
			}
			else if (kv.Key == 2) {
				FillProgressBar("FourPanel/Blood/AddValue", kv.Value);
			}
			else if (kv.Key == 3) {
				FillProgressBar("FourPanel/Defense/AddValue", kv.Value);
			}
		} 
	}

	/// <summary>
	/// 更新翅膀培养值
	/// </summary>
	void UpdateCultivateValue()
	{
		// An empty change list means nothing grew. At color 15 or above the wing is at its cap;
		// otherwise the stats are full and the player is told to advance.
		if (wingCultivate.proAdd.Count == 0) {
			if (masterWing.color >= 15) {
				XHUIViewPublicFunction.LoadRemind("该翅膀属性已达到最大值");
			} else {
				XHUIViewPublicFunction.LoadRemind("全部属性已满，请进阶提高属性上限");
			}
			return;
		}

		Transform parentTraf = null;
		Vector3 initPos = Vector3.zero;
		string warnName = string.Empty;
		int totalValue = 0;

		foreach(KeyValuePair<int, int> kv in wingCultivate.proAdd) 
		{
			if (kv.Key == 1) {
				// Clamped to the range 0 to max. For example, 90 + 15 with a max of 100 gives 100.
				attValue += kv.Value;
				if(attValue > masterXmlWing.maxAttack) {
					attValue = masterXmlWing.maxAttack;
				}
				if (attValue < 0) {
					attValue = 0;
				}
				
				XHPublicFunction.SetProgressValue(transform, "FourPanel/Attack/ProgressBar", 
				                                  attValue, masterXmlWing.maxAttack);
				
				initPos = new Vector3(152, 0, 0);
				parentTraf = fourPanel.Find("Attack");
				warnName = "攻击";
				// totalValue adds the raw change, not the clamped one, so in the example above the
				// power change is 15.
				totalValue += kv.Value;
			}
			else if (kv.Key == 2) {
				hpValue += kv.Value;
				if(hpValue > masterXmlWing.maxHp) {
					hpValue = masterXmlWing.maxHp;
				}
				if (hpValue < 0) {
					hpValue = 0;
				}

				XHPublicFunction.SetProgressValue(transform, "FourPanel/Blood/ProgressBar", hpValue,  masterXmlWing.maxHp);

				initPos = new Vector3(180, 4, 0);
				parentTraf = fourPanel.Find("Blood");
				warnName = "血量";
				totalValue += kv.Value;
			}
			else if (kv.Key == 3) {
				defenseValue += kv.Value;
				if(defenseValue > masterXmlWing.maxDefense) {
					defenseValue = masterXmlWing.maxDefense;
				}
				if (defenseValue < 0) {
					defenseValue = 0;
				}
				
				XHPublicFunction.SetProgressValue(transform, "FourPanel/Defense/ProgressBar",  defenseValue,  masterXmlWing.maxDefense);
				
				initPos = new Vector3(232, 0, 0);
				parentTraf = fourPanel.Find("Defense");
				warnName = "防御";
				totalValue += kv.Value;
			} 

			// Only positive changes get a floating label; negative ones change the bars only.
			if (kv.Value > 0) {
				XHUIViewPublicFunction.LoadRemind(warnName + "+" + kv.Value.ToString(),
				                                  initPos, 	parentTraf,	40, 0.5f, Color.green);
			}
		}
		
		// A nonzero total updates the role's power, which needs XHRoleElementBase.Instance to
		// exist, and shows the number; a zero total shows "no change".
		if (totalValue != 0) {
			XHRoleElementBase.Instance.UpdatePow(totalValue);
			XHUIViewPublicFunction.LabelWarnText(totalValue, 140, 1f);
		}
		else {
			XHUIViewPublicFunction.LoadRemind("无属性变化");
		}
	}
}
