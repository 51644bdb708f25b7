/*
 * Runs the trial panel, which has four flip cards, one per trial. Each card has a front (Item1:
 * picture, open time and rewards) and a back (Item2: remaining tries and six difficulty buttons).
 * Clicking a card's RotateButton plays its TweenRotation while Update swaps the active face. A
 * difficulty click stores trialId and diffId and sends act_12003; the reply opens the hero
 * selection panel, which leads to act_12002 with the chosen heroes, and that reply enters combat
 * and destroys both panels. Card and button indices are parsed from the names "PanelN" and "i_j",
 * so those names must keep that form.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFTrialHeroPanel : MonoBehaviour {

	/// <summary>
	/// Holds one card's tween and its two faces. lsRotatePanel stores them in card order, so a list
	/// index equals the number in the card's name.
	/// </summary>
	private struct RotatePanel
	{
		public TweenRotation panel;
		public GameObject Item1;
		public GameObject Item2;
	}
	private List<RotatePanel> lsRotatePanel = new List<RotatePanel> ();
	
	private RotatePanel curTweenPanel;
	/// <summary>
	/// True while a card flip plays. Update swaps faces only while it is set, and the tween's
	/// finish delegate clears it.
	/// </summary>
	public bool isRotate;
	
	/// <summary>
	/// Static and 1-based, so the values persist from the click through both server requests and
	/// their replies.
	/// </summary>
	public static int trialId;
	public static int diffId;
	private GameObject pfbItemBasic;
	private TFSelectHeroPanel selectHeroPanel;
	public static string titleName;

	// Use this for initialization
	void Start () {
		titleName = "武将试炼";
		//[变量赋值] 按钮
		UIButton closeBtn =  transform.Find("Top/CloseButton").GetComponent<UIButton>();
		//[添加代理事件] 为按钮注册指向功能函数
		EventDelegate.Add (closeBtn.onClick, SetClickPanelButton);
		
		TFResources.LoadUIPrefabs ("XHUI/Public/ItemBasicNoName", target => {
			pfbItemBasic = target as GameObject;
		}, true);
		
		TFMoneyPanel.CreateMoneyPanel (transform, 3);
		
		InitTrialHeroItemPanel ();
	}
	
	// Update is called once per frame
	void Update () {
		if (isRotate) {
			// The face switches at 80 degrees. Above that the back (Item2) shows, and at or below
			// it the front (Item1), so the swap happens mid-flip.
			if (curTweenPanel.panel.transform.localEulerAngles.y > 80) {
				curTweenPanel.Item1.SetActive (false);
				curTweenPanel.Item2.SetActive (true);
			} else if (curTweenPanel.panel.transform.localEulerAngles.y < 100) {
				curTweenPanel.Item2.SetActive (false);
				curTweenPanel.Item1.SetActive (true);
			}
		}
	}
	
	private void SetClickPanelButton(){
		UIButton Btn = UIButton.current;
		if(Btn.name == "CloseButton"){
			Destroy( this.gameObject);
			XHScenePanelManager.instance.EnableFalseScene(true);
		}
	}
	
	private void InitTrialHeroItemPanel ()
	{
		UIGrid grid = transform.Find ("Clippanel/Grid").GetComponent<UIGrid> ();

		//每一个panel，里面包含 Item1的正面大图和一个名字， Item2的信息和开始按钮
		GameObject panel = grid.transform.Find ("Panel0").gameObject;
		// Panel0 in the scene is the template and becomes card 0. Cards 1 to 3 are its clones
		// named Panel1 to Panel3, which the later Substring(5) parsing relies on.
		for (int i=0; i<4; i++) {
			GameObject panelItem = null;
			if (i == 0) {
				panelItem = panel;
			}else if(i > 0){
				panelItem = TFGlobal.InstantiateUIObject(panel, grid.transform);
				panelItem.name = "Panel" + i;
			}

			RotatePanel rotatePanel = new RotatePanel ();
			rotatePanel.panel = panelItem.GetComponent<TweenRotation> ();
			rotatePanel.Item1 = panelItem.transform.Find ("Item1").gameObject;
			UITexture texture = rotatePanel.Item1.transform.Find("Texture").GetComponent<UITexture>();
			// index and texture are fresh locals in each iteration, so each texture callback sets
			// its own card to trial1 to trial4, even if it completes after the loop.
			int index = i+1;
			TFResources.LoadUITexture ("TrialHero/trial" + index, tex => {
				texture.mainTexture = tex as Texture2D;
			}, true);
			rotatePanel.Item2 = panelItem.transform.Find ("Item2").gameObject;
			lsRotatePanel.Add (rotatePanel);

			TFGlobal.SetPanelButtonClickEvent(panelItem, ClickRotatePanel);
		}

		//严格执行 先item1 在item2
		//把获得的数据 放在 item1 item2 上 

		for (int i=0; i<4; i++) {
			InitTrialItem1(lsRotatePanel[i].Item1);

			// A card whose kq is 0 keeps its front filled but is shown disabled, and its back is
			// never filled. lsTrialState must have at least four entries.
			if(Singleton<TcpTrialHeroState>.instance.lsTrialState[i].kq == 0)
			{
				TFGlobal.SetUIItemDisabledState(lsRotatePanel[i].panel.transform, false);
				continue;
			}
			else
			{
				InitTrialItem2(lsRotatePanel[i].Item2);
			}
		}
		
		grid.Reposition ();
	}
	
	private void InitTrialItem1(GameObject parent)
	{
		//赋值 每个panel的  item 1
		int id = int.Parse (parent.transform.parent.name.Substring (5)) * 6;
		
		UILabel dataLabel = parent.transform.Find ("dataLabel").GetComponent<UILabel> ();
		dataLabel.text = TFGameManager.instance.trialHeroReward.lsTrialHeroReward [id].open_time;
		
		List<XHItemSingle> lsItemSingle = new List<XHItemSingle>();
		List<RewardProp> lsTFGiftReward = TFGameManager.instance.trialHeroReward.lsTrialHeroReward [id].lsReward;

		for (int j = 0; j < lsTFGiftReward.Count; j++) {
			// This writes baseNum into the shared reward rows held by TFGameManager, not into a
			// copy.
			lsTFGiftReward [j].baseNum = 0;
			lsItemSingle.Add(TFDataHelper.ParseItemSingle(lsTFGiftReward[j]));
		}
		
		Transform itemTransform = parent.transform.Find("ClipPanel/Grid");
		XHUIFillFunction.FillHasReward(lsItemSingle, Vector3.zero, 75, itemTransform, pfbItemBasic, new Vector3(0.6f, 0.6f, 1f), null, false);
		
		int length = lsItemSingle.Count;
		if(length < 4)
		{
			// Items sit 75 apart, so each missing slot below four shifts the grid right by half
			// that. Two items move by (4 - 2) * 37.5 = 75, which centres them.
			itemTransform.localPosition += new Vector3((4 - length)*37.5f, 0f, 0f);
		}
	}
	private void InitTrialItem2 (GameObject parent)
	{
		//赋值 每个panle的item 2
		
		int i = int.Parse (parent.transform.parent.name.Substring (5));
		parent.transform.Find ("Label").GetComponent<UILabel> ().text = "今日剩余次数:" + Singleton<TcpTrialHeroState>.instance.lsTrialState[i].cs + "/" + 
			 TFGameManager.instance.trialHeroReward.lsTrialHeroReward [i * 6].play_num;
		
		UIGrid grid = parent.transform.Find ("ClipPanel/Grid").GetComponent<UIGrid> ();
		UIButton obj = grid.transform.Find ("0_0").GetComponent<UIButton> ();
		for (int j=0; j<6; j++) {
			UIButton clone = null;
			// The scene button 0_0 is reused for j = 0 and renamed, so card 1 ends up with buttons
			// 1_0 to 1_5. ClickTrialTypeButton parses these names.
			if (j == 0) {
				clone = obj;
			} else {
				clone = TFGlobal.InstantiateUIObject(obj.gameObject, grid.transform).GetComponent<UIButton>();
			} 
			clone.transform.localEulerAngles = Vector3.zero;
			clone.name = i + "_" + j;
			
			int index = i * 6 + j;
			//创造clone体 并赋值
			clone.transform.Find ("Label1").GetComponent<UILabel> ().text = TFGameManager.instance.trialHeroReward.lsTrialHeroReward [index].des1;
			UISprite priority = clone.transform.Find ("Sprite1").GetComponent<UISprite> ();
			priority.spriteName = "type" + (j + 1);
			UILabel level = clone.transform.Find ("Label2_1").GetComponent<UILabel> ();
			UILabel notSatisfyLabel = clone.transform.Find ("Label2_2").GetComponent<UILabel> ();
			// A button is disabled when the player's level is below the row's need_level, and also
			// below when no tries remain; its click handler is still added.
			if (Singleton<TcpPlayerBaseData>.instance.lv >= TFGameManager.instance.trialHeroReward.lsTrialHeroReward [index].need_level) {
				level.text = "消耗体力：" + TFGameManager.instance.trialHeroReward.lsTrialHeroReward [index].cost + "点";
				notSatisfyLabel.text = "";
			} else {
				notSatisfyLabel.text = TFGameManager.instance.trialHeroReward.lsTrialHeroReward [index].need_level + "级开启";
				level.text = "";
				clone.isEnabled = false;
			}
			
			if(Singleton<TcpTrialHeroState>.instance.lsTrialState[i].cs == 0)	//次数 0 为不可进入
			{
				clone.isEnabled = false;
			}
			
			EventDelegate.Add (clone.onClick, ClickTrialTypeButton);
		}
		grid.Reposition ();
	}
	//旋转动画函数
	private void RotateTrialPanel(RotatePanel target)
	{
		// A flip starts only from rest near the front (below 10 degrees) or near the back (above
		// 170), so clicks during a flip are ignored. From the front the tween plays forward, and
		// from the back in reverse.
		if ((target.panel.transform.localEulerAngles.y < 10) == true || target.panel.transform.localEulerAngles.y > 170) {
			curTweenPanel = target;
			isRotate = true;
			target.panel.SetOnFinished(delegate {
				isRotate = false;
			});
			if (target.panel.transform.localEulerAngles.y < 10) {
				curTweenPanel.panel.PlayForward();
			} else if (target.panel.transform.localEulerAngles.y > 170) {
				curTweenPanel.panel.PlayReverse();
			}
		}
	}
	
	private void ClickRotatePanel(){
		UIButton Btn = UIButton.current;
		//根据对象 找到 父级类
		if (Btn.name == "RotateButton") {
			//找到对应的旋转panel
			int index = int.Parse(Btn.transform.parent.parent.name.Substring(5));
			RotateTrialPanel(lsRotatePanel[index]);
		}else if(Btn.name == "InfoButton"){
			int index = int.Parse(Btn.transform.parent.parent.name.Substring(5));
			UnityEngine.Debug.Log("打开：" + index + "信息");
			return;
		}
	}
	
	private void ClickTrialTypeButton(){
		UIButton Btn = UIButton.current;
		string[] tempstr = Btn.name.Split ('_');
		// For example, a button named 2_5 gives trialId 3 and diffId 6.
		trialId = int.Parse (tempstr [0]) + 1;
		diffId = int.Parse (tempstr [1]) + 1;
		RequestTrialHeroData ();
	}
	//请求数据，选择队形
	private void RequestTrialHeroData(){
	    Dictionary<string,object> sendData = new Dictionary<string, object> ();
		sendData.Add("action","act_12003");
		sendData.Add("fbid",trialId);
		sendData.Add("diff",diffId);
		
		ValteTra.RegisterReceiveEvent ("act_12003", ExplainTrialHeroData);
		ValteTra.SendData ("act12", sendData);
	}
	//得到数据 选中4个武将位置
	private void ExplainTrialHeroData(string data){
		Singleton<TcpSelectHero>.instance.ExplainData (data);
		LoaderInfo.CallBack callBack = target => {
			selectHeroPanel = TFGlobal.InstantiateUIObject(target).AddComponent<TFSelectHeroPanel>();
			// When the player continues, the selection panel calls RequestTrialHeroCombatData,
			// which reads the chosen ids back through selectHeroPanel.
			selectHeroPanel.continueCallback = RequestTrialHeroCombatData;
			selectHeroPanel.combateType = TFSelectHeroPanel.CombatType.TCTrialHero;
		};
		TFResources.LoadUIPrefabs("TCombat/SelectHeroPanel", callBack, true);
	}
	//请求战斗信息
	private void RequestTrialHeroCombatData(){
		List<int> hIDs = new List<int>();
		// Master ids come first, then hero ids, all in the single list sent as hidLt.
		hIDs.AddRange(selectHeroPanel.lsSelectMasterId);
		hIDs.AddRange(selectHeroPanel.lsSelectHeroId);
		Dictionary<string,object> sendData = new Dictionary<string, object> ();
		sendData.Add("action","act_12002");
		sendData.Add("fbid",trialId);
		sendData.Add("diff",diffId);
		sendData.Add("hidLt",hIDs);
		
		ValteTra.RegisterReceiveEvent ("act_12002", ExplainTrialHeroCombateData);
		ValteTra.SendData ("act12", sendData);
	}
	//得到战斗信息 和 bufff并进入战斗
	private void ExplainTrialHeroCombateData(string data){
		// The same reply text is parsed twice, once for the monsters and once for the player's
		// heroes.
		Singleton<TcpMonster>.instance.ExplainData (data);	//初始化怪物
		Singleton<TcpTCHero>.instance.ExplainData (data);	//初始化己方武将
		//进入战斗 把自己都清除掉
		TFTCManager.tcCombatType = TFTCManager.TCCombatType.TrialHero;
		TFGameManager.instance.EnterTCCombatState();
		TFMainSceneManager.instance.ClearMainUI ();
		Destroy (selectHeroPanel.gameObject);
		Destroy (gameObject);
	}
}
