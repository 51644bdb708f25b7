/*
 * Runs the town screen while it exists as a component on the game manager's object. Each feature
 * registers a handler for a reply action, then sends the request; the handler parses the reply
 * into a singleton and loads a UI prefab. The PK, trial-tower and riding flows share one
 * select-hero panel field, whose continue callback sends the fight request. The fight reply
 * switches the game manager to the PK combat state, clears the town UI and destroys the panels.
 * Static fields carry the chosen opponent, tower or riding entry into combat, and sweep requests
 * cache their arguments so RequestCacheSweepCombat can repeat one with a new count.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFMainSceneManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null while another state manager is active.
	/// </summary>
	public static TFMainSceneManager instance;

	GameObject LevelPanel;
	TFSelectHeroPanel selectHeroPanel;

	[HideInInspector]
	public GameObject sweepPanel;
	/// <summary>
	/// Cached from the last sweep request that passed the count check; before any such request they
	/// are zero and null.
	/// </summary>
	int sdqCount;
	int combatType;
	int sweepWave;
	LoadCompleteCallback sweepCallback;

	/// <summary>
	/// Static so they outlive this component, which is destroyed on entering combat.
	/// </summary>
	public static XHArenaPlayerInfo pkEnemyData;
	public static XHTrialTower pkTrialTower;
	public static XHQianLiData pkRiding;

	TFRidingEnemyPanel ridingEnemyPanel;
	
	private void Awake()
	{
		instance=this;
	}
	
	void Start () {
		// Installs the hook that TFGameManager's LogOutGame and ReStartGame clear.
		Singleton<TcpPlayerBaseData>.instance.upgradeLevel=XHUIViewPublicFunction.LoadPlayerUpgrade;

		XHUIViewPublicFunction.OpenMainScene();
		if(null!=TFGuideManager.instance){
			TFGuideManager.instance.ExcuteLevelGuide ();
		}
	}

	void OnDestroy() {
		instance=null;
	}
	public void ClearMainUI(){
		if(null!=XHScenePanelManager.instance){
			XHScenePanelManager.instance.DestroyScene();
		}
	}
	/*连接请求关卡信息*/
	public void RequestMapLevelData(){
		// The request sends curMapId plus one, so a curMapId of 0 goes out as mapId 1.
		TFMapLevelPanel.curMapId=TFMapLevelPanel.GetMapId(TFMapLevelPanel.curLevelWave);

		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_7001"},/*关卡信息*/
			{"mapId" ,TFMapLevelPanel.curMapId+1}
		};

		// During guide wave 20 the guide adds its step to this request before it is sent.
		if(TFGuideManager.guideWave==20){
			TFGuideManager.instance.AddGuideStep(tDictionary,"20-0.0");
		}
		
		// The handler is registered before sending so the reply has a receiver.
		ValteTra.RegisterReceiveEvent("act_7001",ExplainMapLevelData);
		ValteTra.SendData ("act7",tDictionary);
	}
	/*获取关卡信息并弹出关卡界面*/
	void ExplainMapLevelData(string data)
	{
		// Parsing comes before the panel check, so the singleton holds the latest reply even when
		// no new panel opens.
		Singleton<TcpMapLevel>.instance.ExplainData(data);
		// A second request answered while the first one's panel stands (the guide's, sent as the town loads after a battle) opens no second panel.
		if(null!=LevelPanel) return;
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			LevelPanel=TFGlobal.InstantiateUIObject(target);
			
			LevelPanel.AddComponent<TFMapLevelPanel>();
		};
		TFResources.LoadUIPrefabs("TCombat/LevelPanel",tCallBack,true);
	}

	/*普通PK*/
	public void EnterPKCombat(XHArenaPlayerInfo playerData){
		// The uid stored here is later read with int.Parse in RequestPKCombatData, which throws if
		// it is not numeric.
		pkEnemyData=playerData;
		RequestPKHeroData ();
	}

	/*试练英雄*/
	public void EnterTrialHeroCombat(){
		RequestTrialHeroData();
	}

	/*爬塔PK*/
	public void EnterTrialTowerCombat(XHTrialTower trialTower){
		pkTrialTower = trialTower;
		RequestTrialTowerData();
	}

	/*千里走单骑*/
	public void EnterRidingCombat(XHQianLiData riding){
		pkRiding = riding;
		OpenRidingEnemyPanel();
	}

	/*向服务器请求 意思一下 换hid*/
	void RequestPKHeroData(){
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_10005"}
		};
		ValteTra.RegisterReceiveEvent("act_10005",ExplainAllHeroData);
		ValteTra.SendData ("act10",tDictionary);
	}
	/*解析人物数据并弹出界面*/
	void ExplainAllHeroData(string data){
		Singleton<TcpSelectHero>.instance.ExplainData(data);
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			selectHeroPanel=TFGlobal.InstantiateUIObject(target).AddComponent<TFSelectHeroPanel>();
			// Confirming the selection on the panel sends the PK fight request.
			selectHeroPanel.continueCallback=RequestPKCombatData;
			selectHeroPanel.combateType=TFSelectHeroPanel.CombatType.PK;
		};
		TFResources.LoadUIPrefabs("TCombat/SelectHeroPanel",tCallBack,true);
	}
	/*请求PK战斗数据*/
	void RequestPKCombatData(){
		// Master ids go first in the list, followed by hero ids.
		List<int> hids=new List<int>();
		hids.AddRange(selectHeroPanel.lsSelectMasterId);
		hids.AddRange(selectHeroPanel.lsSelectHeroId);
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_10008"},
			{"emId" ,int.Parse(pkEnemyData.uid)},
			{"hidLt",hids}
		};
		ValteTra.RegisterReceiveEvent("act_10008",ExplainPKCombateData);
		ValteTra.SendData ("act10",tDictionary);
	}
	void ExplainPKCombateData(string data){
		Singleton<TcpPKHero>.instance.ExplainData(data);
		TFPKManager.pkCombatType = TFPKManager.PKCombatType.Normal;
		// Entering PK state destroys this component only at the end of the frame, so the cleanup
		// lines after it still run on this instance.
		TFGameManager.instance.EnterPKCombatState();
		ClearMainUI();
		GameObject.Destroy(selectHeroPanel.gameObject);
		XHScenePanelManager.instance.DestroyArenaScene();
	}

	/*向服务器请求 意思一下 换hid*/
	void RequestTrialHeroData(){
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_12001"}
		};
		ValteTra.RegisterReceiveEvent("act_12001",ExplainTrialHeroData);
		ValteTra.SendData ("act12",tDictionary);
	}

	/*解析人物数据并弹出界面*/
	void ExplainTrialHeroData(string data){
		Singleton<TcpTrialHeroState>.instance.ExplainData(data);
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			TFGlobal.InstantiateUIObject(target).AddComponent<TFTrialHeroPanel>();
		};
		TFResources.LoadUIPrefabs("TCombat/TrialHeroPanel",tCallBack,true);
	}

	/*请求扫荡关卡任务*/
	public void RequestSweepCombat(int sweepTimes,int sdqCount,int combatType,int sweepWave,LoadCompleteCallback sweepCallback){
		// With a count of 3 and 5 sweeps the result is -2, so a toast is shown and nothing is
		// sent; equal counts pass.
		if(sdqCount-sweepTimes<0){
			TFToast.Show("扫荡券不足",0.6f,0.6f);
			return;
		}
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"diff",combatType},				/*问题难度*/
			{"wave",sweepWave},					/*关卡*/
			{"action","act_7006"},		/*扫荡*/
			{"times",sweepTimes}				/*扫荡次数*/
		};
		// Arguments are cached only after the check passes, for reuse by RequestCacheSweepCombat.
		this.sdqCount=sdqCount;
		this.combatType=combatType;
		this.sweepWave=sweepWave;
		this.sweepCallback=sweepCallback;
		ValteTra.RegisterReceiveEvent("act_7006",ExplainSweepData);
		ValteTra.SendData ("act7",tDictionary);
	}

	/*获取缓存的次数*/
	public  void RequestCacheSweepCombat(int sweepTimes){
		// Before any sweep request the cached count is 0, so any positive sweepTimes fails the
		// check.
		RequestSweepCombat(sweepTimes,sdqCount,combatType,sweepWave,sweepCallback);
	}

	/*解析扫荡返回的数据并弹出扫荡面板*/
	void ExplainSweepData(string data)
	{
		// ErrorCode 1 opens the sweep panel; codes 2, 3, 4 and 12 show a toast, and any other code
		// does nothing.
		if(ValteTra.ErrorCode==1){
			TFResources.LoadUIPrefabs("TCombat/SweepPanel",delegate(UnityEngine.Object target) {
				// The reward is parsed only after the prefab loads, just before the panel
				// component that shows it is added.
				Singleton<TcpSweepReward>.instance.ExplainData(data);
				sweepPanel=TFGlobal.InstantiateUIObject(target);
				
				sweepPanel.AddComponent<TFSweepPanel>();
				if(null!=sweepCallback){
					sweepCallback();
				}
			},true);
		}else if(ValteTra.ErrorCode==2){//未达到要求
			TFToast.Show("未达3星,不能扫荡",0.6f,0.6f);
		}else if(ValteTra.ErrorCode==3){//今日扫荡次数已达到上限
			TFToast.Show("攻打次数上线",0.6f,0.6f);
		}else if(ValteTra.ErrorCode==4){//扫荡券不足
			TFToast.Show("扫荡券不足",0.6f,0.6f);
		}else if(ValteTra.ErrorCode==12){
			TFToast.Show("体力不足",0.6f,0.6f);
		}
	}

	void RequestTrialTowerData(){
		
		/*打包要发送的数据*/
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_13002"}
		};
		
		/*发送数据包*/
		ValteTra.RegisterReceiveEvent("act_13002",ExplainTrialTowerData);
		ValteTra.SendData ("act13",tDictionary);
	}
	
	void ExplainTrialTowerData(string data){
		// The trial-tower reply is parsed into the same select-hero singleton that the PK flow
		// uses.
		Singleton<TcpSelectHero>.instance.ExplainData(data);
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			selectHeroPanel=TFGlobal.InstantiateUIObject(target).AddComponent<TFSelectHeroPanel>();
			selectHeroPanel.continueCallback=RequestTrialTwoerCombatData;
			selectHeroPanel.combateType=TFSelectHeroPanel.CombatType.PKTrialTower;
		};
		TFResources.LoadUIPrefabs("TCombat/SelectHeroPanel",tCallBack,true);
	}

	/*请求试练塔战斗数据*/
	void RequestTrialTwoerCombatData(){
		List<int> hids=new List<int>();
		hids.AddRange(selectHeroPanel.lsSelectMasterId);
		hids.AddRange(selectHeroPanel.lsSelectHeroId);
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_13003"},
			{"hidLt",hids},
			{"cs",pkTrialTower.id}
		};
		ValteTra.RegisterReceiveEvent("act_13003",ExplainTrialTowerCombateData);
		ValteTra.SendData ("act13",tDictionary);
	}
	void ExplainTrialTowerCombateData(string data){
		Singleton<TcpPKHero>.instance.ExplainData(data);
		TFPKManager.pkCombatType = TFPKManager.PKCombatType.TrialTower;
		TFGameManager.instance.EnterPKCombatState();
		ClearMainUI();
		GameObject.Destroy(selectHeroPanel.gameObject);
		GameObject.Destroy(XHTrialTowerView.instance.gameObject);
	}

	void OpenRidingEnemyPanel(){
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			ridingEnemyPanel=TFGlobal.InstantiateUIObject(target).AddComponent<TFRidingEnemyPanel>();
		};
		TFResources.LoadUIPrefabs("PKCombat/RidingEnemyPanel",tCallBack,true);
	}

	public void RequestRidingData(){
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_14002"},
			{"diff",pkRiding.checkDiff}
		};
		ValteTra.RegisterReceiveEvent("act_14002",ExplainRidingData);
		ValteTra.SendData ("act14",tDictionary);
	}
	void ExplainRidingData(string data){
		Singleton<TcpSelectHero>.instance.ExplainData(data);
		LoaderInfo.CallBack tCallBack=delegate(UnityEngine.Object target) {
			selectHeroPanel=TFGlobal.InstantiateUIObject(target).AddComponent<TFSelectHeroPanel>();
			selectHeroPanel.continueCallback=RequestRidingCombatData;
			selectHeroPanel.combateType=TFSelectHeroPanel.CombatType.PKRiding;
		};
		TFResources.LoadUIPrefabs("TCombat/SelectHeroPanel",tCallBack,true);

		// The enemy panel is destroyed right away, while the select panel is still loading.
		GameObject.Destroy(ridingEnemyPanel.gameObject);
	}
	
	/*请求千里走单骑战斗数据*/
	void RequestRidingCombatData(){
		List<int> hids=new List<int>();
		hids.AddRange(selectHeroPanel.lsSelectMasterId);
		hids.AddRange(selectHeroPanel.lsSelectHeroId);
		Dictionary<string,object> tDictionary=new Dictionary<string, object>{
			{"action","act_14003"},
			{"hidLt",hids}
		};
		ValteTra.RegisterReceiveEvent("act_14003",ExplainRidingCombateData);
		ValteTra.SendData ("act14",tDictionary);
	}
	void ExplainRidingCombateData(string data){
		Singleton<TcpPKHero>.instance.ExplainData(data);
		// The same cleanup order as the other PK replies, ending with the riding view that is
		// reached through its static instance.
		TFPKManager.pkCombatType = TFPKManager.PKCombatType.Riding;
		TFGameManager.instance.EnterPKCombatState();
		ClearMainUI();
		GameObject.Destroy(selectHeroPanel.gameObject);
		GameObject.Destroy(XHQianLiZouView.Insatnce.gameObject);
	}
}
