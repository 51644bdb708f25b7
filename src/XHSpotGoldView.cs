/*
 * Drives the spot-gold window. Start wires the close button and the two request buttons, then
 * FillElement writes experience progress and the counters from XHSpotGoldDataManager. A button
 * press sends act_2013 with type 1 or 2. The reply handler parses the new data, redraws the
 * counters, plays a coin effect and opens a reward popup whose form depends on the returned
 * multiplier bs. The coin effect and both popup prefabs are loaded on first use and then reused
 * from their fields.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 点金面板代理
/// </summary>
public class XHSpotGoldView : XHDestroyWindow {
	
	/// <summary>
	/// Cached after its first load; LoadRemind instantiates it for rewards without a multiplier,
	/// and LoadTwoRemind uses remindTwoPrefab.
	/// </summary>
	private GameObject remindPrefab;							//奖励界面
	private GameObject remindTwoPrefab;							//减仙玉界面
	
	private GameObject coinEffectPrefab;						//金币效果
	
	void Start () {
		
		SetPanelBtnEvent();
		FillElement();
	}
	
	/// <summary>
	/// 设置ui面板按钮事件
	/// </summary>
	protected virtual void SetPanelBtnEvent(){

		// Buttons are matched by GameObject name; a child button with any other name gets no
		// handler here.
		Dictionary<UIButton,XHDelegateListen.UIPanelBtnHandle> uiButtonHandDic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();

		// The true argument makes inactive child buttons count as well.
		UIButton[] uiButtons = gameObject.GetComponentsInChildren<UIButton>(true);
		int buttonCount = uiButtons.Length;
		for (int i = 0;i < buttonCount;i++) {
			switch (uiButtons[i].name) {
			case "BtnClose":
				uiButtonHandDic.Add(uiButtons[i], CloseWindow);
				break;
			case "ButtonLow":
				uiButtonHandDic.Add(uiButtons[i], LowSpotGold);
				break;
			case "ButtonHeight":
				uiButtonHandDic.Add(uiButtons[i], HeightSpotGold);
				break;
			}
		}
		
		// Registration is keyed by this window's GameObject name.
		XHDelegateListen.AddBtnEventByUIButton(uiButtonHandDic, XHUIButtonEvent, gameObject.name);
	}
	
	private void FillElement(){

		XHPublicFunction.SetProgressValue(transform, "Bar", XHSpotGoldDataManager.Instance._exp,XHSpotGoldDataManager.Instance._expLimit);
	
		// Counters render as (value/limit); for example, 3 and 10 give (3/10).
		XHPublicFunction.SetUILabelContentPath(transform, "Gold/Number", "(" + XHSpotGoldDataManager.Instance._gjDJ.ToString() + "/" + XHSpotGoldDataManager.Instance._gjDJLimit.ToString() + ")");
		XHPublicFunction.SetUILabelContentPath(transform, "mianfei/Number", "(" + XHSpotGoldDataManager.Instance._ptDJ.ToString() + "/" + XHSpotGoldDataManager.Instance._ptDJLimit.ToString() + ")");
		XHPublicFunction.SetUILabelContentPath(transform, "Gold/Value", XHSpotGoldDataManager.Instance._gjDJCost.ToString());
	}
	
	/// <summary>
	/// 关闭当前界面
	/// </summary>
	/// <param name="obj">Object.</param>
	private void CloseWindow(GameObject obj){
		// Alpha is zeroed so the panel vanishes at once while the ShootDestroy coroutine runs.
		StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));

		UIPanel uipanel = gameObject.GetComponent<UIPanel>();
		uipanel.alpha = 0f;
		
		// The main scene panel is re-enabled only when no title panel is left in the list.
		if (XHScenePanelManager.instance.titlePanelList.Count == 0) {
			XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
		}
		XHScenePanelManager.instance.EffectOperation(false, true);
	}
	
	/// <summary>
	/// 低级点金
	/// </summary>
	/// <param name="obj">Object.</param>
	private void LowSpotGold(GameObject obj){
		// Type 1 is sent for ButtonLow and type 2 for ButtonHeight.
		RequestSpotGold(1);
	}

	/// <summary>
	/// 高级点金
	/// </summary>
	/// <param name="obj">Object.</param>
	private void HeightSpotGold(GameObject obj){
		RequestSpotGold(2);
	}
	
	/// <summary>
	/// 失去点金显示信息
	/// </summary>
	/// <param name="obj">Object.</param>
	private void RemindMesg(GameObject obj){

	}
	
	/// <summary>
	/// 点击面板背景隐藏
	/// </summary>
	/// <param name="obj">Object.</param>
	private void RewardPanelFalse(GameObject obj){

	}
	
	/// <summary>
	/// 请求点金
	/// </summary>
	/// <param name="typeId">Type identifier.</param>
	private void RequestSpotGold(int typeId){
		
		Dictionary<string,object> param = new Dictionary<string, object>();
		
		param.Add("action","act_2013");
		param.Add("type",typeId);
		
		// The reply handler is registered under the action name before the request goes out on the
		// act2 channel.
		ValteTra.RegisterReceiveEvent("act_2013",ReceieveSpotGold);
		
		ValteTra.SendData("act2",param);
	}
	
	/// <summary>
	/// 收到点金回复
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	private void ReceieveSpotGold(string mesg){

		// Nothing changes unless ReceieveResult accepts the reply as SpotGoldGetReward.
		if(ReceieveResult(mesg,XHServerModel.SpotGoldGetReward)){
			LoadCoinEffect();
			
			// Data is parsed before FillElement, so the redrawn counters show the values from the
			// reply.
			XHHelpPareJsonData.ParseSpotGoldData(mesg,false);
			FillElement();
			
			int bs = XHSpotGoldDataManager.Instance.spotGoldReward.bs;
			
			// A bs of 0 or 1 shows only the coin amount; larger values also get a multiplier
			// label.
			if(bs == 1 || bs == 0)
				LoadRemind(XHSpotGoldDataManager.Instance.spotGoldReward.coinAdd.ToString());
			else{
				
				string multiple = string.Empty;
				
				if(bs == 2){
					// Each multiplier is wrapped in NGUI colour markup; for example, bs 3 gives
					// x[d47907]3[-], and every value above 4 shares the last colour.
					multiple = "x[0fde22]" + bs + "[-]";
				}else if(bs == 3){	
					multiple = "x[d47907]" + bs + "[-]";
				}else if(bs == 4){
					multiple = "x[9636f8]" + bs + "[-]";
				}else{
					multiple = "x[ed0404]" + bs + "[-]";
				}
				
				LoadTwoRemind(XHSpotGoldDataManager.Instance.spotGoldReward.coinAdd.ToString(),multiple);
			}
		}
	}
	
	/// <summary>
	/// 加载金币效果
	/// </summary>
	private void LoadCoinEffect(){
		
		// Until the prefab is cached, the effect is created inside the load callback, so the first
		// effect appears only after loading finishes.
		if(coinEffectPrefab == null){
			
			LoaderInfo.CallBack achSuccess = delegate(Object target) {
				
				coinEffectPrefab = target as GameObject;
				
				XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,coinEffectPrefab,new Vector3(0,-0.3f,0),"CoinEffect");
				
			};
			
			TFResources.LoadUIPrefabs("XHUI/UIEffect/Coin",achSuccess, true);
		}else{
			
			XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent,coinEffectPrefab,new Vector3(0,-0.3f,0),"CoinEffect");
			
		}
	}
	
	/// <summary>
	///奖励信息
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	public void LoadRemind(string mesg){

		GameObject reminPanel = null;
		
		// On the first call, RewardRemind is loaded and the panel is made and labelled in the
		// callback; later calls instantiate the cached prefab at once.
		if(remindPrefab == null){
			
			LoaderInfo.CallBack achSuccess = delegate(Object target) {
				
				remindPrefab = target as GameObject;
				
				reminPanel = XHPublicFunction.CreateFirstUIPanel (XHFixedConstFunction.Insatnce.uiParentTarget, remindPrefab, new Vector3(0,-50,0), "XHRemindPanel");

				XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Label",mesg);
			};
			
			TFResources.LoadUIPrefabs("XHUI/Public/RewardRemind",achSuccess, true);
		}else{
			
			reminPanel = XHPublicFunction.CreateFirstUIPanel (XHFixedConstFunction.Insatnce.uiParentTarget, remindPrefab, new Vector3(0,-50,0), "XHRemindPanel");
			
			XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Label",mesg);
			
		}
	}
	
	/// <summary>
	///奖励信息
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	public void LoadTwoRemind(string mesg, string spot){

		GameObject reminPanel = null;
		
		// Same caching as LoadRemind, with the SpotGoldRemind prefab.
		if(remindTwoPrefab == null){
			
			LoaderInfo.CallBack achSuccess = delegate(Object target) {
				
				remindTwoPrefab = target as GameObject;
				
				reminPanel = XHPublicFunction.CreateFirstUIPanel (XHFixedConstFunction.Insatnce.uiParentTarget, remindTwoPrefab, new Vector3(0,-50,0), "XHRemindPanel");

				XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Label",mesg);
				// Number receives the marked-up multiplier built in ReceieveSpotGold.
				XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Number",spot);
			};
			
			TFResources.LoadUIPrefabs("XHUI/Public/SpotGoldRemind",achSuccess, true);
		}else{

			reminPanel = XHPublicFunction.CreateFirstUIPanel (XHFixedConstFunction.Insatnce.uiParentTarget, remindTwoPrefab, new Vector3(0,-50,0), "XHRemindPanel");
			
			XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Label",mesg);
			XHPublicFunction.SetUILabelContentPath(reminPanel.transform,"Number",spot);
		}
	}
	
}
