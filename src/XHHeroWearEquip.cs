/*
 * Drives a popup for one equipment slot of a hero or master. InitElement fills the left panel from
 * the slot's configured item and wires its buttons. The wear button sends a server request, and
 * its reply updates the role and closes the popup. The compose button requests the player's
 * fragment counts, then slides in a right panel that lists the item's three materials with
 * have/need counts, lets the player craft it, or drills into a type-51 material, tracked by
 * headIndex across Head_1..Head_3. Replies arrive through ValteTra handlers registered per action
 * name, clicks are routed by XHDelegateListen keyed by panel name, and Clear resets the drill-down
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 角色装备弹出框.
/// </summary>
public class XHHeroWearEquip : XHDestroyWindow
{
	/// <summary>
	/// Button-to-handler map that is handed to XHDelegateListen. It is cleared before each rebuild,
	/// because Dictionary.Add throws on a key that is already present.
	/// </summary>
	private Dictionary< UIButton, XHDelegateListen.UIPanelBtnHandle > panelBtnDict = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();

	private XHItemAttribute attribute;

	/// <summary>
	/// True until the first fragment reply after InitElement. While false, the compose button
	/// reopens the panel from the cached hasChipNumber without a new request.
	/// </summary>
	private bool isSendMesg = true;

	private int heroLevel;

	private int heroID;

	private int wearPart;

	private UIButton btn;

	private GameObject leftElement;

	private TweenPosition leftPosition;

	private GameObject rightElement;

	private TweenPosition rightPosition;

	private GameObject boxColliderTarget;

	private GameObject rightPanelOne;

	/// <summary>
	/// Fragment counts from the latest act_5005 reply, parsed from a '|'-separated string. Indexes
	/// 0..2 pair with Equip1..Equip3 and equipMaterial1..3.
	/// </summary>
	private List<int> hasChipNumber = new List<int>();

	private XHRoleType roleType;

	/// <summary>
	/// Item whose counts UpdateGetPropNum re-requests. Zero means no craft view has been opened
	/// since the last Clear.
	/// </summary>
	private int materialId;

	/// <summary>
	/// Cache of every item shown on the right panel, deduplicated by itemId. Lookups by equipId and
	/// clicks on material slots search it.
	/// </summary>
	private List<XHItemAttribute> equipMaterial = new List<XHItemAttribute>();

	private XHMark[] headMark;

	/// <summary>
	/// 1-based drill-down depth. It selects which Head_n shows the current item and how many
	/// headMark entries are lit.
	/// </summary>
	private int headIndex;

	/// <summary>
	/// False until the first fragment reply. That reply opens the right panel, and later replies
	/// only refill it.
	/// </summary>
	private bool isFirst;

	/// <summary>
	/// Item currently requested and shown on the right. This is what ButtonCompFormula crafts.
	/// </summary>
	private int equipId;

	private Transform moveBackground;

	private GameObject effectFly;

	private GameObject effectBoom;

	private GameObject effectStorag;

	private Transform btnWearEquip;

	private Transform btnComEquip;

	private Transform buttonCompFormula;

	/// <summary>
	/// Set by Clear and polled by InvokeEffect to stop the craft effects once the popup is closed.
	/// </summary>
	private bool isClose;

	/// <summary>
	/// Caches child references once. The paths "Theleft", "RightPanel", "Element", "Background",
	/// "Panel_1" and "BoxCollider" must exist under this window.
	/// </summary>
	private void Awake() 
	{
		headIndex = 1;

		Transform leftTF = transform.Find("Theleft");
		leftElement = leftTF.Find("Element").gameObject;
		leftPosition = (leftTF as Transform).gameObject.GetComponent<TweenPosition>();
		Transform rightTF = transform.Find("RightPanel");
		rightPosition = (rightTF as Transform).gameObject.GetComponent<TweenPosition>();
		rightElement = rightTF.Find("Element").gameObject;
		moveBackground = rightElement.transform.Find("Background");
		headMark = rightElement.GetComponentsInChildren<XHMark>(true);
		rightPanelOne = rightElement.transform.Find("Panel_1").gameObject;
		boxColliderTarget = transform.Find("BoxCollider").gameObject;
		// Refreshes fragment counts whenever performOpenFinsh fires. OnDestroy removes the
		// subscription so a destroyed window is not called.
		XHDelegateListen.performOpenFinsh += UpdateGetPropNum;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		XHDelegateListen.performOpenFinsh -= UpdateGetPropNum;
	}

	/// <summary>
	/// Takes a GameObject only to match the button handler signature, and the argument is not read.
	/// It resets drill-down state, hides both panels, and plays the slide tweens backwards.
	/// </summary>
	private void Clear( GameObject obj )
	{
		isFirst = false;
		headIndex=1;
		materialId = 0;
		XHScenePanelManager.instance.EffectOperation (true, false);
		boxColliderTarget.SetActive (false);
		leftElement.SetActive (false);
		rightElement.SetActive (false);
		leftPosition.PlayReverse ();
		rightPosition.PlayReverse ();
		// Makes the InvokeEffect poll stop any running craft effect coroutines.
		isClose = true;
		// Drops both the right-panel and the window registrations, so the next InitElement or
		// UpdateFirstPanel registers a fresh set.
		RemoveRightPanelHandle (rightPanelOne);
		RemoveRightPanelHandle ( this.gameObject );
	}

	/// <summary>
	/// 初始化装备.
	/// </summary>
	/// <param name="eqState">Eq state.</param>
	/// <param name="hero">Hero.</param>
	/// <param name="part">Part.</param>
	/// <param name="type">Type.</param>
	public void InitElement( int eqState, XHHeroAttribute hero, int part, XHRoleType type )
	{
		// Resets the per-open flags so the first compose click always fetches fresh fragment
		// counts.
		isClose = false;
		isSendMesg = true;
		roleType = type;
		heroID = hero.heroXml.heroID;
		wearPart = part;
		heroLevel = hero.heroXml.heroLevel;
		XHHeroXMLColor heroColorXml = null;
		if( roleType == XHRoleType.Hero )
		{
			heroColorXml = XHHeroXMLDataManage.Instance.GetHeroColorXmlDataByColor( heroID,hero.heroXml.heroColor );
		}
		else
		{
			heroColorXml = XHMasterXmlDataManage.Instance.GetMasterColorXmlDataByColor( heroID,hero.heroXml.heroColor );
		}
		// part is 1-based, so part 1 reads riseEquipList[0]. The list comes from the hero or
		// master colour table for the hero's current colour.
		int ID = heroColorXml.riseEquipList[ part - 1 ];
		attribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(  XHPropType.equipType, ID );
		if (!leftElement.activeSelf) {
						leftElement.SetActive (true);
				}
		boxColliderTarget.SetActive (true);

		// Removes the previous open's handlers before the dictionary is rebuilt. Both the backdrop
		// collider and BtnClose map to Clear.
		XHDelegateListen.RemoveUIPanelBtnEvent( this.gameObject.name );
		panelBtnDict.Clear ();
		btn = XHPublicFunction.GetUIButtonComp (transform, "BoxCollider");
		if (btn != null) {
			panelBtnDict.Add (btn, Clear);
		}
		btn = XHPublicFunction.GetUIButtonComp (transform, "Theleft/Element/BtnClose");
		if (btn != null) {
			panelBtnDict.Add (btn, Clear);
		}

		btnWearEquip = transform.Find("Theleft/Element/BtnEquip");
		btnWearEquip.gameObject.SetActive (false);
		btnComEquip = transform.Find ("Theleft/Element/BtnCom");
		btnComEquip.gameObject.SetActive (false);
		btn = btnWearEquip.GetComponent<UIButton> ();
		panelBtnDict.Add (btn, WearEquip);

		// States 3 and 4 wire the compose button. State 1 enables wearing ("装    备"). State 2
		// shows it disabled as level too low. State 0 shows it disabled as already equipped.
		if (eqState == 4 || eqState == 3) {
			btn = btnComEquip.GetComponent<UIButton>();
			panelBtnDict.Add(btn,SetTweenPosition);
		}else if(eqState == 1) {
			XHPublicFunction.SetUIButtonState(btnWearEquip, "btn_yello", "装    备",true);
		}else if(eqState == 2) {
			XHPublicFunction.SetUIButtonState(btnWearEquip, "btn_galy", "等级不足",false);
		}else if(eqState == 0) {
			XHPublicFunction.SetUIButtonState(btnWearEquip, "btn_galy", "已装备",false);
		}
		// After the branch, btn is the compose button for states 3/4 and the wear button
		// otherwise. Only that one is made visible, since both were hidden above.
		if (!btn.gameObject.activeSelf) {
			btn.gameObject.SetActive(true);
		}

		XHDelegateListen.AddBtnEventByUIButton( panelBtnDict, XHUIButtonEvent, this.gameObject.name );

		XHUIFillFunction.FillItemEquipAttribute (transform, attribute);
		string path = "Theleft/Element/";
		XHPublicFunction.SetUILabelContentPath(transform,path+"Introduce",attribute.itemDescOne);
		XHPublicFunction.SetUILabelContentPath(transform,path+"Name",attribute.itemSingle.name);
		XHUIFillFunction.FilleElement( attribute.itemSingle,transform.Find(path+"HeroInfo"));
		XHPublicFunction.SetUILabelContentPath(transform,path+"LV","使用等级:"+attribute.itemUseLevel.ToString());
		XHPublicFunction.SetUISpriteContentPath( transform, path+ "HeroInfo/Background", "item_"+XHWordTextDesc.Instance.Quality(attribute.itemSingle.color),false);
	}

	/// <summary>
	/// 装备按钮
	/// </summary>
	/// <param name="obj">Object.</param>
	private void WearEquip( GameObject obj )
	{
		string action = string.Empty;
		string actionkey = string.Empty;
		string keyID = string.Empty;
		// Heroes and masters use different action names, send keys and id field names. For
		// example, a hero sends act6 with {action: act_6010, heroId, pos}.
		if( roleType == XHRoleType.Hero )
		{
			action = "act_6010";
			actionkey = "act6";
			keyID = "heroId";
		}
		else
		{
			action = "act_9010";
			actionkey = "act9";
			keyID = "majestyId";
		}
		Dictionary< string,object >parms = new Dictionary<string, object>{ { "action",action },{ keyID, heroID }, { "pos", wearPart } };
		if( roleType == XHRoleType.Hero )
		{
			parms = XHServerCommData.AddField( parms, "7-2.0" );
		}
		// The reply handler is registered under the same action name that is sent, so the reply
		// reaches ReceieveWearEquipMesg.
		ValteTra.RegisterReceiveEvent (action, ReceieveWearEquipMesg );
		ValteTra.SendData( actionkey, parms );
	}

	private void ReceieveWearEquipMesg( string mesg )
	{
		// On success, plays the equip sound, passes the parsed role data to XHRoleElementBase if
		// one exists, then closes the popup.
		if( ReceieveResult(mesg,XHServerModel.HeroWearEquip) )
		{
			XHScenePanelManager.instance.AddAudio("zhuangbeichuanshang");
			// This local attribute is the parsed hero, and it hides the item field of the same
			// name.
			XHHeroAttribute attribute = XHParsJsonData.GetSignleHeroAttribute( mesg, XHHeroModel.SingSkill,roleType );
			if( XHRoleElementBase.Instance != null )
			{
				XHRoleElementBase.Instance.wearEquipEvent( attribute );
			}
			Clear(null );
		}
	}

	/// <summary>
	/// 设置tween position
	/// </summary>
	/// <param name="obj">Object.</param>
	private void SetTweenPosition( GameObject obj )
	{
		// The first click after InitElement fetches counts, and their reply opens the panel. Later
		// clicks reuse the cached counts and open the panel directly.
		if( isSendMesg )
		{
			RequestChipData( attribute.itemSingle.itemId );
		}else
		{
			UpdateFirstPanel();
		}
		// Records the slot item so UpdateGetPropNum can refresh its counts while the panel is
		// open.
		materialId = attribute.itemSingle.itemId;
	}

	private void RequestChipData( int id )
	{
		// Stored before sending so the reply handlers know which cached item to refill.
		equipId = id;
		Dictionary< string,object >parms = new Dictionary<string, object> { { "action","act_5005" }, { "chipId",id }  };
		ValteTra.RegisterReceiveEvent ("act_5005", ReceieveChipDataMesg );
		ValteTra.SendData( "act5", parms );
	}

	private void ReceieveChipDataMesg( string mesg )
	{
		if( ReceieveResult(mesg,XHServerModel.Null) )
		{
			// For example, a reply of "5|0|3" yields [5, 0, 3], the owned counts of the three
			// materials.
			hasChipNumber = XHPublicFunction.GetIntInterception(XHParsJsonData.ParseChipData(mesg),'|');
			isSendMesg = false;
			// The first reply opens and animates the panel from the slot item. Later replies
			// redraw whichever item equipId names.
			if( !isFirst )
			{
				isFirst = true;
				UpdateFirstPanel();
			}else
			{
				UpdateRightPanel();
			}
		}
	}

	private void UpdateRightPanel()
	{
		// Refills only if equipId is already cached in equipMaterial. An id never shown leaves the
		// panel as it was.
		for( int i = 0; i < equipMaterial.Count; i++ )
		{
			if( equipMaterial[ i ].itemSingle.itemId == equipId )
			{
				FillRightFirstPanel( equipMaterial[ i ] );
				break;
			}
		}
	}

	// 创建右边的第一个面板
	private void UpdateFirstPanel()
	{
		// Unregisters first so AddUIPanelHandle does not register the right panel's buttons twice.
		RemoveRightPanelHandle (rightPanelOne);
		rightElement.SetActive( true );
		rightPanelOne.SetActive( true );
		leftPosition.PlayForward();
		rightPosition.PlayForward();
		AddUIPanelHandle();
		FillRightFirstPanel( attribute );
	}

	/// <summary>
	/// 填充右边第一个面板.
	/// </summary>
	/// <param name="material">Material.</param>
	private void FillRightFirstPanel( XHItemAttribute material )
	{
		// Caches the item and its three materials, so head and material clicks can find them later
		// by id.
		AddMaterial (material);
		Transform equip0 = rightElement.transform.Find( "Panel_1/ItemS/Equip0" );
		XHUIFillFunction.FilleElement( material.itemSingle, equip0 );

		SetEquipMaterial( "Equip1",material.equipMaterial1.typeId, material.equipMaterial1.id, material.equipMaterial1.number,0 );
		SetEquipMaterial( "Equip2",material.equipMaterial2.typeId, material.equipMaterial2.id, material.equipMaterial2.number,1 );
		SetEquipMaterial( "Equip3",material.equipMaterial3.typeId, material.equipMaterial3.id, material.equipMaterial3.number,2 );

		XHPublicFunction.SetUILabelContentPath(transform,"RightPanel/Element/Panel_1/Gold/Value",material.composePrice.ToString() );
		// Looked up lazily. ReceieveChipEquipMesg relies on this call having set it before it
		// changes the button state.
		if( buttonCompFormula == null )
		{
			buttonCompFormula = transform.Find("RightPanel/Element/Panel_1/ButtonCompFormula");
		}

		// Crafting is enabled only when every owned count meets its need. For example, counts
		// [5,2,3] against needs 3/2/4 fail on the third and show "碎片不足".
		if( hasChipNumber[0] < material.equipMaterial1.number || hasChipNumber[1] < material.equipMaterial2.number || hasChipNumber[2] < material.equipMaterial3.number )
		{
			XHPublicFunction.SetUIButtonState(buttonCompFormula, "btn_galy", "碎片不足",false);
		}else
		{
			XHPublicFunction.SetUIButtonState(buttonCompFormula, "btn_yello", "合    成",true);
		}

		// Puts the item in the Head slot for the current depth. For headIndex 2, marks 0 and 1
		// light up, and the background moves to mark 1's x.
		XHUIFillFunction.FilleElement( material.itemSingle, rightElement.transform.Find("Head_" + ( headIndex).ToString() ));
		for( int i = 0; i < headMark.Length; i++ )
		{
			if( i < headIndex ){
				headMark[i].gameObject.SetActive(true);
				if( headIndex - i == 1 )
				{
					moveBackground.localPosition = new Vector3( headMark[i].transform.localPosition.x, moveBackground.localPosition.y, 0 );
				}
			}else
			{
				headMark[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 设置装备合成材料.
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="typeId">Type identifier.</param>
	/// <param name="itemId">Item identifier.</param>
	/// <param name="number">Number.</param>
	private void SetEquipMaterial( string path,int typeId, int itemId, int number, int index )
	{
		// Sets the display count to the required number, fills the slot, and writes the label as
		// owned/needed, e.g. "2/3" for index 1.
		XHItemAttribute attribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID( typeId, itemId );
		Transform tf = rightElement.transform.Find( "Panel_1/ItemS/" + path );
		attribute.itemSingle.count = number;
		XHUIFillFunction.FilleElement( attribute.itemSingle,tf );
		XHPublicFunction.SetUILabelContentPath( tf, "Number", hasChipNumber[index].ToString() + "/" + number.ToString() );
		AddMaterial (attribute);
	}

	/// <summary>
	/// 添加材料
	/// </summary>
	/// <param name="material">Material.</param>
	private void AddMaterial( XHItemAttribute material )
	{
		// Deduplicates by itemId alone, so the first attribute stored for an id is kept.
		bool isHad = false;
		for( int i = 0; i < equipMaterial.Count; i++ )
		{
			if( equipMaterial[i].itemSingle.itemId == material.itemSingle.itemId )
			{
				isHad = true;
				break;
			}
		}
		if( !isHad )
		{
			equipMaterial.Add( material );
		}
	}

	private void UIButtonPanelOneEvent()
	{
		// Forwards the clicked button to the handlers registered under the right panel's name,
		// which end up in PanelOneHandle.
		UIButton btn = UIButton.current;
		XHDelegateListen.PerformUIPanelBtnEvent ( rightPanelOne.name, btn );
	}

	private void PanelOneHandle( GameObject obj )
	{
		if( obj.name == "Head_1" || obj.name == "Head_2" || obj.name == "Head_3" )
		{
			// Reads the digit after "Head_", so "Head_2" gives 2. Clicking the current head does
			// nothing.
			int indexIDX = int.Parse( obj.name.Substring(5,1) );
			if( indexIDX != headIndex )
			{
				headIndex = indexIDX;
				// The texture name is split on '_', and element 1 is taken as the item id to show.
				// Element 0 is compared as a type id in the material branch below.
				List<int> str = XHPublicFunction.GetIntInterception(obj.GetComponentInChildren<UITexture>().name,'_');
				equipId = str[1];
				materialId = equipId;
				RequestChipData( equipId );
			}
		}else if( obj.name == "ButtonCompFormula" )
		{
			RequestChipEquip();
		}else if( obj.name == "Equip1" || obj.name == "Equip2" || obj.name == "Equip3")
		{
			// Matches the slot's texture type and id against cached materials. Without a match,
			// item stays a fresh XHItemAttribute.
			List<int> str = XHPublicFunction.GetIntInterception(obj.GetComponentInChildren<UITexture>().name,'_');
			XHItemAttribute item = new XHItemAttribute();
			for( int i = 0; i < equipMaterial.Count; i++ )
			{
				if( str[1] == equipMaterial[i].itemSingle.itemId && str[0] == equipMaterial[i].itemSingle.typeId )
				{
					item = equipMaterial[i];
					break;
				}
			}
			// A type-51 material goes one level deeper: headIndex grows and its own recipe is
			// fetched. Other types open their source panel instead.
			if( item.itemSingle.typeId == 51 )
			{
				headIndex += 1;
				materialId = item.itemSingle.itemId;
				RequestChipData( item.itemSingle.itemId );
			}else
			{
				XHUIViewPublicFunction.LoadSourcePanel( item,null,item.itemSingle.typeId, item.itemSingle.itemId );
			}
		}else if( obj.name == "BtnClose")
		{
			Clear( rightPanelOne );
		}
	}
	/// <summary>
	/// 道具加成
	/// </summary>
	/// <param name="isUpdate">If set to <c>true</c> is update.</param>
	private void UpdateGetPropNum( bool isUpdate )
	{
		if( isUpdate )
		{
			// Only refreshes when a craft view has been opened since the last close;
			// Clear resets materialId to zero.
			if( materialId != 0 )
			{
				RequestChipData( materialId );
			}
		}
	}

	/// <summary>
	/// 请求装备碎片合成
	/// </summary>
	private void RequestChipEquip()
	{
		// With TcpPlayerBaseData.bgsy at zero or below, the player gets the "背包已满" reminder and no
		// request is sent.
		if( Singleton<TcpPlayerBaseData>.instance.bgsy <= 0 )
		{
			XHUIViewPublicFunction.LoadRemind ("背包已满");
			return;
		}
		// Crafts the piece the right panel shows (equipId): the slot's own equipment, or the
		// sub-material opened from it.
		Dictionary< string,object >parms = new Dictionary<string, object>{ { "action", "act_5004" }, { "chipId", equipId }, { "objId", heroID } };
		// type 1 marks heroes and 2 marks masters, and objId carries the hero id in both cases.
		if( roleType == XHRoleType.Hero )
		{
			parms.Add("type",1 );
		}else
		{
			parms.Add("type",2 );
		}
		ValteTra.RegisterReceiveEvent ("act_5004", ReceieveChipEquipMesg );
		ValteTra.SendData( "act5", parms );
	}

	private void ReceieveChipEquipMesg( string mesg )
	{
		if( ReceieveResult(mesg,XHServerModel.EquipChip) )
		{
			XHScenePanelManager.instance.AddAudio("hechengchenggong");
			// Only the slot's own piece can be worn once crafted; a crafted sub-material leaves the
			// left panel as it is.
			if( equipId == attribute.itemSingle.itemId )
			{
				btnWearEquip.gameObject.SetActive(true);
				btnComEquip.gameObject.SetActive(false);
				// The wear button is enabled only if the hero's level has reached the item's use
				// level.
				if( heroLevel >= attribute.itemUseLevel){
					XHPublicFunction.SetUIButtonState(btnWearEquip,"btn_yello","装    备",true);
				}else
				{
					XHPublicFunction.SetUIButtonState(btnWearEquip, "btn_galy", "等级不足",false);
				}
			}
			// Polls isClose every 0.02 seconds, so the craft effects stop as soon as the popup
			// closes.
			InvokeRepeating ("InvokeEffect", 0, 0.02f);
			LoadEffect();
			if( XHRoleElementBase.Instance.chipEquipEvent != null )
			{
				XHRoleElementBase.Instance.chipEquipEvent( XHParsJsonData.ParseEquipChipData( mesg ) );
			}
			// Redraws the crafted item, then subtracts the consumed materials locally instead of
			// waiting for a new counts reply. For example, 5 owned minus 3 needed gives "2/3", and
			// the button turns disabled.
			for( int i = 0; i < equipMaterial.Count; i++ )
			{
				if( equipMaterial[ i ].itemSingle.itemId == equipId )
				{
					FillRightFirstPanel( equipMaterial[ i ] );
					hasChipNumber[ 0 ] = hasChipNumber[ 0 ] - equipMaterial[ i ].equipMaterial1.number;
					hasChipNumber[ 1 ] = hasChipNumber[ 1 ] - equipMaterial[ i ].equipMaterial2.number;
					hasChipNumber[ 2 ] = hasChipNumber[ 2 ] - equipMaterial[ i ].equipMaterial3.number;
					// Clamps to zero so the labels never show a negative owned count.
					if( hasChipNumber[0] < 0 )
					{
						hasChipNumber[0] = 0;
					}
					if( hasChipNumber[1] < 0)
					{
						hasChipNumber[1] = 0;
					}
					if( hasChipNumber[2] < 0)
					{
						hasChipNumber[2] = 0;
					}
					Transform equip = rightElement.transform.Find( "Panel_1/ItemS/Equip1" );
					XHPublicFunction.SetUILabelContentPath( equip, "Number", hasChipNumber[0].ToString() + "/" + equipMaterial[ i ].equipMaterial1.number.ToString() );
					equip = rightElement.transform.Find( "Panel_1/ItemS/Equip2" );
					XHPublicFunction.SetUILabelContentPath( equip, "Number", hasChipNumber[1].ToString() + "/" + equipMaterial[ i ].equipMaterial2.number.ToString() );
					equip = rightElement.transform.Find( "Panel_1/ItemS/Equip3" );
					XHPublicFunction.SetUILabelContentPath( equip, "Number", hasChipNumber[2].ToString() + "/" + equipMaterial[ i ].equipMaterial3.number.ToString() );

					if( hasChipNumber[0] < equipMaterial[ i ].equipMaterial1.number || hasChipNumber[1] < equipMaterial[ i ].equipMaterial2.number || hasChipNumber[2] < equipMaterial[ i ].equipMaterial3.number )
					{
						XHPublicFunction.SetUIButtonState(buttonCompFormula, "btn_galy", "碎片不足",false);
					}else
					{
						XHPublicFunction.SetUIButtonState(buttonCompFormula, "btn_yello", "合    成",true);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing while open. Once closed, it stops both effect coroutines by name, cancels its
	/// own repeat, and closes the loading dialog.
	/// </summary>
	private void InvokeEffect()
	{
		if( isClose )
		{
			StopCoroutine("AddBoomEffect");
			StopCoroutine("AddEffect");
			CancelInvoke ("InvokeEffect");
			XHScenePanelManager.instance.EndUplodeDialog();
		}
	}

	/// <summary>
	/// 加载特效
	/// </summary>
	private void LoadEffect()
	{
		// The first craft loads ComEffect and then Synthesis_Boom in a chained callback, and
		// caches both. Later crafts reuse the cached prefabs.
		XHScenePanelManager.instance.LoadOpenPanel();
		if( effectBoom == null )
		{
			LoaderInfo.CallBack callback = (UnityEngine.Object target) =>{
				effectStorag = target as GameObject;
				LoaderInfo.CallBack BoomCallback = (UnityEngine.Object boom) =>{
					effectBoom = boom as GameObject;
					StartCoroutine("AddEffect");
					XHScenePanelManager.instance.EndUplodeDialog();
				};
				TFResources.LoadUIPrefabs( "XHUI/UIEffect/Synthesis/Synthesis_Boom",BoomCallback,true);
			};

			TFResources.LoadUIPrefabs( "XHUI/UIEffect/Synthesis/ComEffect",callback,true );
		}else
		{
			XHScenePanelManager.instance.EndUplodeDialog();
			StartCoroutine("AddEffect");
		}
	}

	private IEnumerator AddEffect()
	{
		// Waits one frame, then spawns the combine effect at the origin and schedules the burst.
		yield return new WaitForSeconds( 0.0f );
		StartCoroutine("AddBoomEffect");
		XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,effectStorag, Vector3.zero, "Effect" );
	}

	private IEnumerator AddBoomEffect()
	{
		// The burst appears 1.2 seconds after the combine effect, at a fixed offset. Both
		// coroutines are started by name so StopCoroutine(string) can stop them.
		yield return new WaitForSeconds(1.2f);
		XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,effectBoom,new Vector3( 2.3f,0.82f,0 ), "Boom");
	}

	private void AddUIPanelHandle()
	{
		// Maps every UIButton under the right element, inactive ones included, to PanelOneHandle,
		// under the right panel's name.
		panelBtnDict.Clear ();
		UIButton[] btns = rightElement.GetComponentsInChildren<UIButton>(true);
		for( int i = 0; i < btns.Length; i++ )
		{
			panelBtnDict.Add( btns[i],PanelOneHandle );
		}
		XHDelegateListen.AddBtnEventByUIButton( panelBtnDict,UIButtonPanelOneEvent,rightPanelOne.name );
	}

	private void RemoveRightPanelHandle( GameObject obj )
	{
		// Unregisters every button handler stored under the given object's name.
		XHDelegateListen.RemoveUIPanelBtnEvent( obj.name );
	}
	/// <summary>
	/// 循环查找按钮添加事件
	/// </summary>
	/// <param name="root">Root.</param>
	/// <param name="handle">Handle.</param>
	private void FindBtnEvent( GameObject root,XHDelegateListen.UIPanelBtnHandle handle )
	{
		// Collects only active buttons under root. Any of them already in panelBtnDict makes Add
		// throw.
		UIButton[] btn = root.GetComponentsInChildren<UIButton>();
		int count = btn.Length;
		for( int i = 0; i < count; i++  )
		{
			panelBtnDict.Add( btn[i], handle );
		}
	}
}
