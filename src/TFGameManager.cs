/*
 * Boots the game and switches between its screen states. Awake sets the number culture, records
 * this object as the static instance and attaches two helper components. Start finds the loading
 * UI, builds four corner points under it and starts the asset check, whose completion callback
 * enters the welcome state. Each Enter*State method adds one state manager component to this same
 * object and destroys the others it lists. A static pair of methods shows a busy overlay, raising
 * the request panel only when more than one second has passed since the last SetTime call.
 */
using UnityEngine;
using System;

public class TFGameManager : MonoBehaviour{

	public static TFGameManager instance=null;
	/// <summary>
	/// Only EnterMainSceneState sets this, to true; LogOutGame and ReStartGame leave it as it is.
	/// </summary>
	public static bool isEntered{get;private set;}

	public static string macAddress;

	/// <summary>
	/// Time.time stamp from SetTime that OpenRequestPanel measures against.
	/// </summary>
	private static float currentTime;

	public static bool isLogined;

	/// <summary>
	/// Static and filled by InitLoading in Start, so the static panel methods work only after that
	/// has run.
	/// </summary>
	private static GameObject UIBox;
	private static GameObject RequestPanel;

	public Transform UIRootParent{get;private set;}
	
	[HideInInspector]
	public GameObject ProgressPanel;
	[HideInInspector]
	public UISlider loadingProgress;
	[HideInInspector]
	public UILabel tipLabel;
	[HideInInspector]
	public UITexture tipTexture;

	[HideInInspector]
	public GameObject[] UILimitPoints;
	UICamera uiCamera;
	GameObject logPanel;

	/// <summary>
	/// Each table is filled by its load callback in LoadTableData and holds no rows before that
	/// callback runs.
	/// </summary>
	public TableMapLevel mapLevel=new TableMapLevel();
	public TableHardLevel hardLevel=new TableHardLevel();
	public TableBaseData baseData=new TableBaseData();
	public TableSkillBuff skillBuff=new TableSkillBuff();
	public TableMasterSkill masterMaxSkill=new TableMasterSkill();
	public TableTrialHeroReward trialHeroReward=new TableTrialHeroReward();
	public TableMasterBuff masterBuff=new TableMasterBuff();

	private void Awake(){
		// Tables and replies write decimals with a dot, whatever the device's number format.
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		instance=this;
		gameObject.AddComponent<ValteTra>();
		gameObject.AddComponent<TFGuideManager> ();
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		macAddress=SystemInfo.deviceUniqueIdentifier;
	}

	// Use this for initialization
	void Start () {
		OpenLogPanel();
		// InitLoading must run before InitLimitPoint, because the corner points are parented under
		// the UIRootParent it sets.
		InitLoading();
		InitLimitPoint();

		// The callback is assigned before the check starts, so finishing the asset check enters
		// the welcome state.
		TFCheckAsset.CheckCompleteCallBack=new TFCheckAsset.UpdateCompleteCallback(EnterWelcomeState);
		TFCheckAsset.Instance().CheckAssetUpdate();

		// Unloads unused assets and forces a collection every 40 seconds, starting 10 seconds
		// after Start.
		InvokeRepeating("ClearUnusedAssets", 10, 40);
		TFAudio.audioLister=gameObject.GetComponent<AudioListener>();

		TFDebug.IsPrintLog=false;
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Home)||Input.GetKeyDown(KeyCode.Menu))
		{
			Application.Quit();
		}
	}
	
	private void InitLimitPoint()
	{
		
		// Half the screen size, later scaled into UI units; a 1280x720 screen gives 640 and 360,
		// and with a pixel adjustment of 1.5 the points sit at x ±960 and y ±540.
		float tAdjustScreenWidth=Screen.width*0.5f;
		float tAdjustScreenHeight=Screen.height*0.5f;
		
		/*左上、左下、右下、右上*/
		UILimitPoints=new GameObject[4];
		for(int i=0;i<UILimitPoints.Length;i++)
		{
			UILimitPoints[i]=TFGlobal.NewGameObject("point"+i,UIRootParent);
			UILimitPoints[i].hideFlags=HideFlags.HideInHierarchy;
		}
		
		// All four points share the same root, so reading the adjustment from point 0 for width
		// and point 2 for height gives the same factor.
		int tPixel=Mathf.FloorToInt(UIRoot.GetPixelSizeAdjustment(UILimitPoints[0])*tAdjustScreenWidth);
		int tHalfHeight=Mathf.FloorToInt(UIRoot.GetPixelSizeAdjustment(UILimitPoints[2])*tAdjustScreenHeight);
		
		UILimitPoints[0].transform.localPosition=new Vector3(-tPixel,tHalfHeight,0);
		UILimitPoints[1].transform.localPosition=new Vector3(-tPixel,-tHalfHeight,0);
		UILimitPoints[2].transform.localPosition=new Vector3(tPixel,-tHalfHeight,0);
		UILimitPoints[3].transform.localPosition=new Vector3(tPixel,tHalfHeight,0);
	}

	void OpenLogPanel(){
		// logPanel is set only when this load callback runs, so DestroyLogPanel before then has no
		// panel to remove.
		TFResources.Load("Common/LogPanel",delegate(UnityEngine.Object target) {
			logPanel=TFGlobal.InstantiateTarget(target);
		},true);
	}
	public void DestroyLogPanel(){
		Destroy(logPanel);
	}

	/// <summary>
	/// Logging out keeps the loaded scene: it clears the main UI, reopens the log panel and
	/// re-enters the welcome state, whereas ReStartGame reloads the whole level.
	/// </summary>
	public void LogOutGame(){
		isLogined=false;
		ValteTra.SetLoginServerIp ();
		// This is the hook TFMainSceneManager.Start installs; nulling it removes that hook while
		// no main scene runs.
		Singleton<TcpPlayerBaseData>.instance.upgradeLevel=null;
		TFMainSceneManager.instance.ClearMainUI ();
		OpenLogPanel ();
		EnterWelcomeState ();
	}

	public void ReStartGame(){
		isLogined=false;
		ValteTra.SetLoginServerIp ();
		Singleton<TcpPlayerBaseData>.instance.upgradeLevel=null;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void SetUIClickEventEnable(bool isenable){
		// The UICamera is looked up once on first use and cached; disabling it stops UI click
		// handling.
		if(null==uiCamera){
			uiCamera=FindObjectOfType<UICamera>();
		}
		uiCamera.enabled=isenable;
	}

	public void ClearUnusedAssets(){
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();//这句强行进行垃圾回收
	}

	void InitLoading(){
		UIRootParent=GameObject.Find("UILogding/Camera/HelpPanel").transform;
		UIBox=UIRootParent.transform.Find("Box").gameObject;
		RequestPanel=UIRootParent.transform.Find("RequestPanel").gameObject;
		ProgressPanel=UIRootParent.transform.Find("ProgressPanel").gameObject;
		loadingProgress=ProgressPanel.transform.Find("LoadingProgress").GetComponent<UISlider>();
		tipLabel=ProgressPanel.transform.Find("TipLabel").GetComponent<UILabel>();
		tipTexture=ProgressPanel.transform.Find("Texture").GetComponent<UITexture>();
	}

	public static void SetTime(){
		currentTime=Time.time;
	}

	public static void OpenRequestPanel(){
		// The box goes up on every call, but the request panel waits. With SetTime at 10.0, a call
		// at 10.5 shows only the box; a call at 11.2 also shows the panel.
		if(!UIBox.activeSelf){
			UIBox.SetActive(true);
		}

		if(Time.time-currentTime>1f){
			if(!RequestPanel.activeSelf){
				RequestPanel.SetActive(true);
				
			}
		}

	}

	public static void CloseRequestPanel(){
		// The request panel is hidden only when the box was active.
		if(UIBox.activeSelf){
			UIBox.SetActive(false);
			if(RequestPanel.activeSelf){
				RequestPanel.SetActive(false);
			}
		}
	}
	
	
	void LoadMasterWeaponData(){
		// The loop runs once, for id 50001; the text load is chained inside the texture callback
		// so ExplainData receives both, and a null texture stops the chain.
		for(int i=0;i<1;i++){
			int masterIdT=50000+i+1;
			TFResources.LoadCharacter("Wepaon/"+masterIdT+"T",delegate(UnityEngine.Object tTexture) {
				if(null==tTexture){return;}
				Texture2D texture=tTexture as Texture2D;
				int masterIdJ=masterIdT;
				TFResources.LoadCharacter("Wepaon/"+masterIdJ+"J",delegate(UnityEngine.Object tText) {
					TextAsset textAsset=tText as TextAsset;
					Singleton<TableWeapon>.instance.ExplainData(masterIdJ,texture,textAsset.text);
				});
			});
		}
	}

	/// <summary>
	/// The loads run independently, with no order among their callbacks.
	/// </summary>
	void LoadTableData(){
		TFResources.LoadTableData("CSV/MapLevel", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			mapLevel.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/HardLevel", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			hardLevel.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/BaseData", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			baseData.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/Skill_buff", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			skillBuff.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/Final_skill", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			masterMaxSkill.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/Master_buff", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			masterBuff.ExplainData(text.text);
		});
		TFResources.LoadTableData("CSV/Extra_reward", delegate(UnityEngine.Object target) {
			TextAsset text=target as TextAsset;
			trialHeroReward.ExplainData(text.text);
		});
		XHLoadCSVData.LoadTableData ();
	}
	public void LoadGameData(LoadCompleteCallback loadCallback){
		LoadMasterWeaponData ();
		LoadTableData ();
		// Registers 48 and the caller's callback with the loading progress, which reports
		// completion through that callback.
		TFLoadingProgress.AddLoadingProgress (48, loadCallback);
	}

	/// <summary>
	/// Unity's Destroy on a component takes effect at the end of the frame, so the old manager
	/// still exists for the rest of the current frame.
	/// </summary>
	public void EnterWelcomeState(){
		gameObject.AddComponent<TFWelcomeManager>();
		TFMainSceneManager mSceneManager=gameObject.GetComponent<TFMainSceneManager>();
		if(null!=mSceneManager){
			Destroy(mSceneManager);
		}
		TFTCManager tcManager=gameObject.GetComponent<TFTCManager>();
		if(null!=tcManager){
			Destroy(tcManager);
		}
		TFPKManager pkManager=gameObject.GetComponent<TFPKManager>();
		if(null!=pkManager){
			Destroy(pkManager);
		}
	}
	public void EnterMainSceneState(){
		gameObject.AddComponent<TFMainSceneManager>();
		TFWelcomeManager mSceneManager=gameObject.GetComponent<TFWelcomeManager>();
		if(null!=mSceneManager){
			Destroy(mSceneManager);
		}
		TFTCManager combateManager=gameObject.GetComponent<TFTCManager>();
		if(null!=combateManager){
			Destroy(combateManager);
		}
		TFPKManager pkManager=gameObject.GetComponent<TFPKManager>();
		if(null!=pkManager){
			Destroy(pkManager);
		}
		TFAudio.ClearAudioChannels();
		TFAudio.PlayAudio(ChannelType.Bg,"UI/zhujiemian",0);
		isEntered=true;
	}

	/// <summary>
	/// Only the main-scene manager is removed, so this is meant to be entered from the main scene.
	/// </summary>
	public void EnterTCCombatState(){
		gameObject.AddComponent<TFTCManager>();
		TFMainSceneManager mSceneManager=gameObject.GetComponent<TFMainSceneManager>();
		if(null!=mSceneManager){
			Destroy(mSceneManager);
		}

		TFAudio.ClearAudioChannels();
		TFAudio.PlayAudio(ChannelType.Bg,"UI/pk_fight",0);
	}
	public void EnterPKCombatState(){
		gameObject.AddComponent<TFPKManager>();
		TFMainSceneManager mSceneManager=gameObject.GetComponent<TFMainSceneManager>();
		if(null!=mSceneManager){
			Destroy(mSceneManager);
		}
		
		TFAudio.ClearAudioChannels();
		TFAudio.PlayAudio(ChannelType.Bg,"UI/pk_fight",0);
	}
}
