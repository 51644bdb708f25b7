/*
 * Runs one combat scene from loading to result. Start finds the map renderer and creates parent
 * objects, then loads each hero's clip-event table; only when every table has arrived does
 * LoadGameAssets start the other loaders, each adding its asset count to loadCount before the
 * loading progress receives it together with InitCombatData. InitCombatData shows the map, builds
 * the combat panel, one click area per hero point and the master's entrance. The public create
 * methods then place heroes and start the monster spawn and wave coroutines. CheckGameResult
 * counts deaths against MonsterTotal and escapes against a limit of ten, and
 * SettlementCombatResult stops play and sends the result request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TFTCManager:MonoBehaviour
{
	/// <summary>
	/// Assigned in Start and cleared in OnDestroy.
	/// </summary>
	public static TFTCManager instance;
	/// <summary>
	/// Static, so it outlives this component; LoadMap picks the map id from it and
	/// RequestCombatReslut picks the request from it.
	/// </summary>
	public static TCCombatType tcCombatType = TCCombatType.Normal;
	public enum TCCombatType
	{
		Normal,		//关卡
		TrialHero,	//试炼战斗
	}

	//存放GameObject的父物体
	Transform MonsterParent;
	public Transform EffectParent;
	Transform HeroParent;
	//加载数（设定进度条百分比用）
	int loadCount = 0;
	#region 预设数据
	//字典保存英雄行走事件数据，英雄预设
	public Dictionary<int,HeroClipEvent> dicHeroClipEvent = new Dictionary<int, HeroClipEvent>();
	/// <summary>
	/// Keyed by hero id; CreateCombatHero, CreateHelpCombatHero and CreateMasterEffect index it
	/// directly.
	/// </summary>
	public Dictionary<int,Object> dicPfbHero = new Dictionary<int, Object>();
	/// <summary>
	/// Filled by both LoadEffect and LoadAddEffect with bare effect names as keys, so a name must
	/// not come from both loaders or Add throws.
	/// </summary>
	public Dictionary<string,Object> dicPfbEffect = new Dictionary<string, Object>();
	/// <summary>
	/// Keyed by buff effect id without the "Buff/" prefix; null prefabs are still stored.
	/// </summary>
	public Dictionary<string,Object> dicPfbBuff = new Dictionary<string, Object>();
	//怪物预设
	Dictionary<int,Object>  dicPfbMosnter = new Dictionary<int, Object>();
	#endregion

	#region 怪物计数
	int monsterTotal = 0;
	/// <summary>
	/// Starts as the sum of monster_num over all spawn entries and is recounted in
	/// CreateCombatHero's counterpart CreateCombatMonster; a win needs monsterDieCount to reach it.
	/// </summary>
	public int MonsterTotal{
		get{return monsterTotal;}
		set{monsterTotal = value;}
	}
	int monsterAppearCount = 0;
	public int MonsterAppearCount{
		get{return monsterAppearCount;}
		set{monsterAppearCount = value;}
	}
	/// <summary>
	/// Incremented once per CheckGameResult call and reset in CreateCombatMonster.
	/// </summary>
	public int monsterDieCount = 0;
	//当前已逃跑的怪物数
	int monsterOmitCount = 0;
	public int MonsterOmitCount{
		get{return monsterOmitCount;}
		// Every assignment, including the reset to zero, refreshes all end targets and the panel,
		// so TFTCCombatPanel.instance must exist before this is set.
		set
		{
			monsterOmitCount = value;
			UpdateBaoZiCount();
			TFTCCombatPanel.instance.SetOrmitProgress(monsterOmitCount);
		}
	}
	#endregion

	#region 波数相关
	/// <summary>
	/// Number of spawn entries; the panel shows it divided by three, so 9 entries display as 3
	/// waves, and GetCurrentWave reads entries 0, 3, 6 as the first of each wave.
	/// </summary>
	public int totalWave;			//本次出现的怪物总波次，第一波表示每行第一只怪，可同时出现
	int curWave;
	public int CurWave{
		get{return curWave;}
		// Setting it refreshes the panel's wave label with totalWave / 3 as the total.
		private set
		{
			curWave = value;
			TFTCCombatPanel.instance.SetMapLabel(CurWave,totalWave/3);
		}
	}
	#endregion

	#region 地图/出生点/终点/角色数据
	Object pfbPointSign;
	Object pfbShadow;

	SpriteRenderer mapSprite;
	Sprite mapTexture;
	Object pfbDanger;

	/// <summary>
	/// Parsed road table; supplies lsCharaPoint, masterPoint, lsMonsterEndPoint and mapName.
	/// </summary>
	public TableMapRoad mapLineTableData = new TableMapRoad();
	/// <summary>
	/// One TFDanger per monster end point, rebuilt by CreateEndTarget at each CreateCombatMonster.
	/// </summary>
	public List<TFDanger> lsEndTarget = new List<TFDanger>();

	//出生点
	public int charaPointCount = 0;
	/// <summary>
	/// Keyed by point index 0 to charaPointCount - 1, filled by CreateClickAreaButton.
	/// </summary>
	public Dictionary<int,HeroPointData> dicHeroData = new Dictionary<int, HeroPointData>();
	/// <summary>
	/// nullPointSign is the placeholder shown before a hero is placed and is destroyed once one is;
	/// pointSign is the colored sign created on the placed hero.
	/// </summary>
	public class HeroPointData
	{
		public GameObject clickArea;
		public int heroId = 0;
		public int pointId;
		public GameObject nullPointSign = null;
		public TFTCHero hero = null;
		public GameObject pointSign;
	}
	
	#endregion
	#region 主角数据
	GameObject masterDisplayEffect;
	public TFTCMaster masterHero;
	public int masterId;
	#endregion
	#region 怪物数据
	List<int> lsHeroImgId = new List<int>();
	/// <summary>
	/// Keys 1 to 5, loaded in LoadMap and looked up with TFCharacter.GetSpriteColor's result.
	/// </summary>
	Dictionary<int,Texture2D> dicHeroSignTexture = new Dictionary<int, Texture2D>();
	//一个波次内的怪物数据列表
	public List<TFMonster> lsMonster = new List<TFMonster>();
	#endregion

	#region 战斗UI
	//地图点击区域
	GameObject pfbHeroClickArea = null;
	GameObject CombatPanel;
	//血条摄像机相关
	Object pfbTCCombatPanel;
	Object pfbMonsterBlood;
	Object pfbHpLabel1;
	Object pfbHpLabel2;
	#endregion

	static Dictionary<string,int> no;

	#region 战斗状态
	//关卡是否处于战斗状态中
	public bool isCombatState = false;
	#endregion
	#region 战斗结果
	public enum CombatResult
	{
		Win,
		Fail,
	}
	public CombatResult combatResult = CombatResult.Win;
	#endregion

	#region Start
	void Start(){
		instance = this;

		// Needs a scene object named "Scene" with a child "Map" holding a SpriteRenderer.
		Transform scene = GameObject.Find("Scene").transform;
		mapSprite = scene.Find("Map").GetComponent<SpriteRenderer>();
		MonsterParent = TFGlobal.NewGameObject("Monster",scene).transform;
		HeroParent = TFGlobal.NewGameObject("Hero",scene).transform;
		EffectParent = TFGlobal.NewGameObject("EffectParent",scene).transform;

		LoadHeroTableData();
	}
	#endregion

	#region Destroy
	void  OnDestroy(){
		// Buff, effect, monster and point dictionaries are emptied here; dicHeroSignTexture and
		// the lists are not.
		dicHeroClipEvent.Clear();
		dicPfbHero.Clear();
		dicPfbEffect.Clear();
		dicPfbBuff.Clear();
		dicPfbMosnter.Clear();
		dicHeroData.Clear();
		instance = null;
	}
	#endregion

	#region 加载资源
	/// <summary>
	/// Combat and help hero ids are deduplicated and the master id is appended. Each table arrives
	/// through a callback that records an entry even when the asset is null, so the count still
	/// completes, and LoadGameAssets runs when the dictionary holds as many entries as there are
	/// ids.
	/// </summary>
	void LoadHeroTableData(){
		//提取战斗中使用的英雄Id
		foreach (var item in Singleton<TcpTCHero>.instance.dicCombatHero.Values) {
			if(!lsHeroImgId.Contains(item.heroId)){
				lsHeroImgId.Add(item.heroId);
			}
		}

		// Keeps the last key, which is the master when the dictionary holds one entry.
		foreach (var item in Singleton<TcpTCHero>.instance.dicCombatMaster.Keys) {
			masterId = item;
		}

		foreach (var item in Singleton<TcpTCHero>.instance.dicCombatHelpHero.Values) {
			if(!lsHeroImgId.Contains(item.heroId)){
				lsHeroImgId.Add(item.heroId);
			}
		}
		lsHeroImgId.Add(masterId);

		//从表中提取英雄的行走事件
		for (int i = 0; i < lsHeroImgId.Count; i++) {
			// Copied to a local so each callback records its own id rather than the shared loop
			// variable.
			int id = lsHeroImgId[i];
			TFResources.LoadTableData("ClipEvent/" + id,delegate(Object target) {
				TextAsset json = target as TextAsset;
				HeroClipEvent handleClp = new HeroClipEvent();
				handleClp.isBinding = false;
				if(null != json){
					handleClp.dicMotionEvent = TFCharacter.ExplainMotionEvent(json.text);
				}
				dicHeroClipEvent.Add(id,handleClp);
				if(dicHeroClipEvent.Count == lsHeroImgId.Count){
					LoadGameAssets();
				}
			},false);
		}

	}

	/// <summary>
	/// LoadAudio and LoadEffect read dicHeroClipEvent, which is complete at this point;
	/// AddLoadingProgress comes last so it receives the total that every loader added to loadCount.
	/// </summary>
	void LoadGameAssets(){
		LoadCombatUI();
		LoadMap();
		LoadMonsterCharacter();
		LoadHeroCharacter();
		LoadAudio();
		LoadBuff();
		LoadAddEffect();
		LoadEffect();
		TFLoadingProgress.AddLoadingProgress(loadCount,InitCombatData);
	}

	/// <summary>
	/// These four prefabs add nothing to loadCount.
	/// </summary>
	void LoadCombatUI(){
		TFResources.LoadUIPrefabs("TCombat/CombatPanel",delegate(Object target) {
			pfbTCCombatPanel = target;
		},true);
		TFResources.LoadUIPrefabs("TCombat/MonsterBlood",delegate(Object target) {
			pfbMonsterBlood = target;
		},true);
		TFResources.LoadUIPrefabs("TCombat/HpLabel1",delegate(Object target) {
			pfbHpLabel1 = target;
		},true);
		TFResources.LoadUIPrefabs("TCombat/HpLabel2",delegate(Object target) {
			pfbHpLabel2 = target;
		},true);
	}

	void LoadMap(){
		// The map counts as ten load units: the road table, the map image, three 2D prefabs and
		// five sign images.
		loadCount += 10;
		// Normal uses curMapId + 1, so map 2 loads "MapRoad/3"; a trial with id 5 loads
		// "MapRoad/10005"; any other type leaves 0.
		int mapId = 0;
		if(TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal){
			mapId = TFMapLevelPanel.curMapId + 1;
		}else if(TFTCManager.tcCombatType == TFTCManager.TCCombatType.TrialHero){
			mapId = 10000 + TFTrialHeroPanel.trialId;
		}
		TFResources.LoadTableData("MapRoad/" + mapId,delegate(Object mapjson) {
			string mapJson = (mapjson as TextAsset).text;
			mapLineTableData.ExplainData(mapJson);
			// Nested inside the table callback because the image path needs mapName from the
			// parsed table.
			TFResources.LoadImage("Map/"+mapLineTableData.mapName,delegate(Object maptex) {
				Texture2D maptex2d = maptex as Texture2D;
				mapTexture = Sprite.Create(maptex2d,new Rect(0,0,maptex2d.width,maptex2d.height),new Vector2(0.5f,0.5f));
			},false);
		},false);
		TFResources.Load2DPrefab("PointSign",delegate(Object target) {
			pfbPointSign = target;
		},false);
		TFResources.Load2DPrefab("Shadow",delegate(Object target) {
			pfbShadow = target;
		},false);
		TFResources.Load2DPrefab("Danger",delegate(Object target) {
			pfbDanger = target;
		},false);
		for (int i = 0; i < 5; i++) {
			// Local copy per iteration so each callback stores under its own key 1 to 5.
			int signId = i + 1;
			TFResources.LoadImage("Sign/"+signId,delegate(Object tex) {
				Texture2D signTexture = tex as Texture2D;
				dicHeroSignTexture.Add(signId,signTexture);
			},false);
		}
	}

	void LoadMonsterCharacter(){
		List<int> lsMonsterImgId = new List<int>();
		// Adds to MonsterTotal and collects distinct image ids, so monsters that share an image
		// load one prefab; a monster id missing from dicMonsterAttributeData throws here.
		foreach (var item in Singleton<TcpMonster>.instance.lsMapMonsterData) {
			MonsterTotal += item.monster_num;	//怪物总数
			int monsterId = item.monster_id;
			MonsterData data = Singleton<TcpMonster>.instance.dicMonsterAttributeData[monsterId];
			if(!lsMonsterImgId.Contains(data.img)){
				lsMonsterImgId.Add(data.img);
			}
		}
		loadCount += lsMonsterImgId.Count;
		for (int i = 0; i < lsMonsterImgId.Count; i++) {
			int id = lsMonsterImgId[i];
			TFResources.LoadCharacter("Monster/"+id,delegate(Object target){
				// Stored by image id, which CreateSingleWaveMonster uses through
				// monsterAttribute.img.
				dicPfbMosnter.Add(id,target);
			},false);
		}
	}

	void LoadHeroCharacter(){
		loadCount += lsHeroImgId.Count;
		for (int i = 0; i < lsHeroImgId.Count; i++) {
			int id = lsHeroImgId[i];
			TFResources.LoadCharacter("Hero/"+id,delegate(Object target) {
				dicPfbHero.Add(id,target);
			},false);
		}
	}

	/// <summary>
	/// Gathers distinct effect and hurt audio ids from every clip event, adds the win, fail and
	/// four monster-death sounds, and loads each with no callback, so only loadCount tracks them.
	/// </summary>
	void LoadAudio(){
		List<string> lsAudio = new List<string>();
		foreach (var id in dicHeroClipEvent.Values) {
			foreach (var item in id.dicMotionEvent.Values) {
				foreach (var frameData in item) {
					if(!string.IsNullOrEmpty(frameData.effectAudioId) && !lsAudio.Contains(frameData.effectAudioId)){
						lsAudio.Add(frameData.effectAudioId);
					}
					if(!string.IsNullOrEmpty(frameData.hurtAudioId) && !lsAudio.Contains(frameData.hurtAudioId)){
						lsAudio.Add(frameData.hurtAudioId);
					}
				}
			}
		}
		lsAudio.Add("UI/win");
		lsAudio.Add("UI/fail");
		// i runs 1 to 4, giving die1 to die4.
		for (int i = 1; i < 5; i++) {
			lsAudio.Add("monsterdie/die" + i);
		}
		loadCount += lsAudio.Count;
		foreach (var audioId in lsAudio) {
			string audiostr = audioId;
			TFResources.LoadAudio(audiostr,null,false);
		}
	}

	/// <summary>
	/// Reads six tower skills per combat hero (indexes 0 to 5), skips skills whose add_buff_id is
	/// "0", and collects the distinct hit effect of each listed buff; buff ids missing from
	/// dicSKillBuff are logged and skipped. Help heroes are not scanned here.
	/// </summary>
	void LoadBuff(){
		List<string> lsBuff = new List<string>();
		foreach (var heroId in Singleton<TcpTCHero>.instance.dicCombatHero.Keys) {
			XHHeroXMLAttribute heroData = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(heroId);
			for (int i = 0; i < 6; i++) {
				//提取所有技能
				int towerSkillId = heroData.heroTowerSkillList[i];
				XHTowerSkill towerSkill = XHHeroXMLDataManage.Instance.GetTowerSkillData(towerSkillId);
				if(towerSkill != null && towerSkill.add_buff_id != "0"){
					//buff Id，提取加入战斗的buff
					int[] skillBuffId = TFDataHelper.BuffId(towerSkill.add_buff_id);
					for (int k = 0; k < skillBuffId.Length; k++) {
						if(!TFGameManager.instance.skillBuff.dicSKillBuff.ContainsKey(skillBuffId[k])){
							Debug.Log(skillBuffId[k]);
							continue;
						}
						//buff特效id
						string buffEffectId = TFGameManager.instance.skillBuff.dicSKillBuff[skillBuffId[k]].hit_effectid;
						if(!string.IsNullOrEmpty(buffEffectId) && !lsBuff.Contains(buffEffectId)){
							lsBuff.Add(buffEffectId);
						}

					}
				}

			}
		}
		loadCount += lsBuff.Count;
		foreach (var str in lsBuff) {
			string prefabStr = str;
			// The callback stores the prefab under prefabStr, which holds this iteration's name.
			TFResources.LoadEffect("Buff/"+prefabStr,delegate(Object target) {
				dicPfbBuff.Add(prefabStr,target);
				if(null == target){
					Debug.LogWarning("这个buff为空：" + prefabStr);
				}
			},false);
		}
	}
	
	/// <summary>
	/// Maps a clip name to the skill-level key: "attack3" gives 3, "maxAttack" gives 6, any other
	/// name gives 0.
	/// </summary>
	int GetAttackIndex(string skill){
		int skillIndex = 0;
		switch (skill) {
		case "attack1":
			skillIndex = 1;
			break;
		case "attack2":
			skillIndex = 2;
			break;
		case "attack3":
			skillIndex = 3;
			break;
		case "attack4":
			skillIndex = 4;
			break;
		case "attack5":
			skillIndex = 5;
			break;
		case "maxAttack":
			skillIndex = 6;
			break;
		}
		return skillIndex;
	}

	/// <summary>
	/// For combat and help heroes, a clip's effect and hurt ids load only when the hero's
	/// dicSkillLevel has that clip's index, so "attack3" needs key 3 and unmatched names need key
	/// 0; every other id in dicHeroClipEvent, such as the master, loads all its clips' effects. The
	/// master's max-skill effect is added last.
	/// </summary>
	void LoadEffect(){
		//挂在英雄上的特效需要根据等级判断加载，英雄提供的技能特效要根据技能等级判断加载
		List<string> lsEffect = new List<string>();
		foreach (var pair in dicHeroClipEvent) {
			//motionEvent 动画事件
			foreach (var motionEvent in pair.Value.dicMotionEvent) {
				if(Singleton<TcpTCHero>.instance.dicCombatHero.ContainsKey(pair.Key) || Singleton<TcpTCHero>.instance.dicCombatHelpHero.ContainsKey(pair.Key)){
					TCHeroData tchero = null;
					if(Singleton<TcpTCHero>.instance.dicCombatHero.ContainsKey(pair.Key)){
						tchero = Singleton<TcpTCHero>.instance.dicCombatHero[pair.Key];
					}else{
						tchero = Singleton<TcpTCHero>.instance.dicCombatHelpHero[pair.Key];
					}
					int skillIndex = GetAttackIndex(motionEvent.Key);
					if(tchero.dicSkillLevel.ContainsKey(skillIndex)){
						foreach (var frameData in motionEvent.Value) {
							if(!string.IsNullOrEmpty(frameData.id) && !lsEffect.Contains(frameData.id)){
								lsEffect.Add(frameData.id);
							}
							if(!string.IsNullOrEmpty(frameData.hurtId) && !lsEffect.Contains(frameData.hurtId)){
								lsEffect.Add(frameData.hurtId);
							}
						}
					}
				}else{
					foreach (var frameData in motionEvent.Value) {
						if(!string.IsNullOrEmpty(frameData.id) && !lsEffect.Contains(frameData.id)){
							lsEffect.Add(frameData.id);
						}
						if(!string.IsNullOrEmpty(frameData.hurtId) && !lsEffect.Contains(frameData.hurtId)){
							lsEffect.Add(frameData.hurtId);
						}
					}
				}
			}
		}
		//主角大招特效
		string maxSkillName;
		// Throws if masterId has no entry in dicSKill.
		MasterMaxSkill skill = TFGameManager.instance.masterMaxSkill.dicSKill[masterId];
		maxSkillName = skill.effect_name;
		if(!lsEffect.Contains(maxSkillName)){
			lsEffect.Add(maxSkillName);
		}
		

		loadCount += lsEffect.Count;
		foreach (var str in lsEffect) {
			string effectstr = str;
			TFResources.LoadEffect(effectstr,delegate(Object target) {
				// lsEffect has no duplicates, so a key already present here can only have come
				// from LoadAddEffect.
				if(dicPfbEffect.ContainsKey(effectstr)){
					Debug.Log(effectstr);
				}
				dicPfbEffect.Add(effectstr,target);
				if(null == target){
					// Finds which hero and clip referenced the missing effect by id, ignoring
					// hurtId; with several matches the last one is reported.
					string heroIdstr = string.Empty;
					string aniName = string.Empty;
					foreach (var pair in dicHeroClipEvent) {
						//motionEvent 动画事件
						foreach (var motionEvent in pair.Value.dicMotionEvent) {
							foreach (var frameData in motionEvent.Value) {
								if(frameData.id == effectstr){
									heroIdstr = pair.Key.ToString();
									aniName = motionEvent.Key;
								}
							}
						}
					}
					Debug.LogWarning("这个特效为空：" + effectstr + "/heroId:" + heroIdstr + "/aniName:" + aniName);
				}
			},false);
		}
	}

	/// <summary>
	/// Loads from "Add/" but stores under the bare name, so lookups such as
	/// dicPfbEffect["monster_Death"] omit the prefix; master id 3 adds "master_Max3".
	/// </summary>
	void LoadAddEffect(){
		List<string> lsEffect = new List<string>();
		lsEffect.Add("monster_Death");
		lsEffect.Add("hero_Angry");
		lsEffect.Add("master_Display");
		lsEffect.Add("combat_Fire");
		lsEffect.Add("win_Firework");
		lsEffect.Add("win_Light");
		lsEffect.Add("hero_Upgrade");
		lsEffect.Add("master_Max" + masterId);
		loadCount += lsEffect.Count;
		foreach (var str in lsEffect) {
			string effectstr = str;
			TFResources.LoadEffect("Add/"+effectstr,delegate(Object target) {
				dicPfbEffect.Add(effectstr,target);
			},false);
		}
	}
	#endregion

	#region 初始化战斗数据
	/// <summary>
	/// Runs after loading; with 9 spawn entries both label values are 3 until GetCurrentWave
	/// overwrites them.
	/// </summary>
	void InitCombatData(){
		TFFadeCamera.FadeCameraOut(0.3f, 1f);

		mapSprite.sprite = mapTexture;
		mapSprite.sortingOrder = -5;

		CombatPanel = TFGlobal.InstantiateUIObject(pfbTCCombatPanel,1);
		// Added before the code below and CreateMasterEffect use TFTCCombatPanel.instance.
		CombatPanel.AddComponent<TFTCCombatPanel>();

		CreateClickAreaButton();
		StartCoroutine(CreateMasterEffect());
		TFTCCombatPanel.instance.SetMapLabel(Singleton<TcpMonster>.instance.lsMapMonsterData.Count/3,Singleton<TcpMonster>.instance.lsMapMonsterData.Count/3);
	}

	/// <summary>
	/// Clones the panel's HeroClickArea template at each road point, raised 0.4 world units, sized
	/// 100 by 120 with a matching collider, and names it with the index that keys its dicHeroData
	/// entry.
	/// </summary>
	void CreateClickAreaButton(){
		pfbHeroClickArea = CombatPanel.transform.Find("TopLeft/HeroClickArea").gameObject;
		charaPointCount = mapLineTableData.lsCharaPoint.Count;
		for(int i = 0;i < charaPointCount;i ++){
			Vector3 pos = TFGlobal.WorldToUIPostion(mapLineTableData.lsCharaPoint[i] + new Vector3(0f,0.4f,0f));
			//创建Hero点击区
			GameObject clkArea = TFGlobal.InstantiateUIObject(pfbHeroClickArea,CombatPanel.transform,1);
			clkArea.transform.position = pos;
			UISprite sprite = clkArea.GetComponent<UISprite>();
			sprite.SetDimensions(100,120);
			BoxCollider2D box = sprite.gameObject.AddComponent<BoxCollider2D>();
			box.size = new Vector2((float)sprite.width,(float)sprite.height);
			clkArea.name = i.ToString();
			HeroPointData pointData = new HeroPointData();
			pointData.clickArea = clkArea;
			pointData.pointId = i;
			dicHeroData.Add(i,pointData);
		}
	}

	#region 创建身处
	/// <summary>
	/// 创建英雄所在位置标记，比如头像框的框
	/// </summary>
	public void CreatePointSign(int pointId)
	{
		// pointId must already be a key in dicHeroData. The inner "Sign" bobs 0.3 units up and
		// back every 0.5 seconds without end, since -1 loops indefinitely.
		Vector3 pos = mapLineTableData.lsCharaPoint[pointId];
		GameObject sign = TFGlobal.InstantiateTarget(pfbPointSign,HeroParent,pos);
		dicHeroData[pointId].nullPointSign = sign;
		Transform signTran = sign.transform.Find("Sign");
		float y = signTran.position.y;
		signTran.DOMoveY(y + 0.3f,0.5f).SetLoops(-1,LoopType.Yoyo);
		sign.isStatic = true;
	}
	#endregion

	/// <summary>
	/// Destroys the previous end targets first, so repeated combats do not stack them.
	/// </summary>
	void CreateEndTarget()
	{
		//清空重置终点
		foreach (var item in lsEndTarget){
			Destroy(item.gameObject);
		}
		lsEndTarget.Clear();
		foreach (var item in mapLineTableData.lsMonsterEndPoint){
			//位置
			Vector3 pos = item.pos;
			TFDanger dang = TFGlobal.InstantiateTarget(pfbDanger,HeroParent,pos).AddComponent<TFDanger>();
			lsEndTarget.Add(dang);
		}
	}


	/// <summary>
	/// Called on every MonsterOmitCount assignment and calls RemoveBaoZi on every end target.
	/// </summary>
	void UpdateBaoZiCount() 
	{
		foreach (var item in lsEndTarget){
			item.RemoveBaoZi();
		}
	}

	/// <summary>
	/// pos is local to parent and scale is applied evenly on all axes.
	/// </summary>
	public void CreateShadow(Transform parent,Vector3 pos,float scale = 1){
		GameObject shadow = TFGlobal.InstantiateTarget(pfbShadow,parent);
		shadow.transform.localScale = Vector3.one*scale;
		shadow.transform.localPosition = pos;
	}

	#region 创建英雄
	//创建被布阵英雄
	public void CreateCombatHero(int pointId,int heroId)
	{
		// Needs a loaded prefab for heroId, an entry in dicCombatHero and an existing point; the
		// placeholder is destroyed, and the sign texture key from GetSpriteColor must be one of 1
		// to 5.
		Vector3 pos = mapLineTableData.lsCharaPoint[pointId];
		Object pfb = dicPfbHero[heroId];
		TFTCHero hero = TFCharacter.CreateTCHero(pfb,HeroParent,pos);
		hero.gameObject.name = heroId + "_" + pointId;
		dicHeroData[pointId].hero = hero;
		dicHeroData[pointId].heroId = heroId;
		if(dicHeroData.ContainsKey(pointId) && null != dicHeroData[pointId].nullPointSign)
			Destroy(dicHeroData[pointId].nullPointSign);
		hero.tcpHeroData = Singleton<TcpTCHero>.instance.dicCombatHero[heroId];
		int index = TFCharacter.GetSpriteColor(hero.tcpHeroData.color);
		dicHeroData[pointId].pointSign = TFCharacter.CreateHeroSign(hero.gameObject,dicHeroSignTexture[index]);
	}

	//创建主角特效
	IEnumerator CreateMasterEffect(){
		foreach (var item in Singleton<TcpTCHero>.instance.dicCombatMaster.Values) {
			GameObject hero = TFGlobal.InstantiateTarget(dicPfbHero[item.heroId],HeroParent,new Vector3(0,20f,-2f));
			masterHero = hero.AddComponent<TFTCMaster>();
			masterHero.tcpHeroData = item;
		}
		//将主角定位到第一个点
		Vector3 pos = mapLineTableData.masterPoint;
		masterDisplayEffect = TFGlobal.InstantiateTarget(dicPfbEffect["master_Display"],EffectParent);
		masterDisplayEffect.transform.position = pos;
		yield return new WaitForSeconds(1.3f);
		if(masterHero.gameObject.activeSelf){
			masterHero.transform.position = pos;
			masterHero.SetHeroDepth(pos);
		}
	}
	#endregion

	#region 创建怪物

	#region 画所有路径
	void DrawPathLine()
	{
	}
	#endregion

	/// <summary>
	/// Waits start_time, then spawns monster_num monsters cd_time apart; names use the running
	/// MonsterAppearCount, so they stay unique across all spawn coroutines.
	/// </summary>
	IEnumerator CreateSingleWaveMonster(MapMonster mapmonsterdata,MonsterData monsterAttribute)
	{
		yield return new WaitForSeconds(mapmonsterdata.start_time);
		for(int num = 0;num<mapmonsterdata.monster_num;num++)
		{
			//已创建怪物数+1
			MonsterAppearCount++;
			GameObject monster = Instantiate(dicPfbMosnter[monsterAttribute.img]) as GameObject;
			monster.transform.SetParent(MonsterParent);
			monster.gameObject.name = "monster" + MonsterAppearCount;
			TFMonster tfmonster = monster.AddComponent<TFMonster>();
			tfmonster.tcpMonsterData = monsterAttribute;
			tfmonster.roadId = mapmonsterdata.road_num;
			lsMonster.Add(tfmonster);
			yield return new WaitForSeconds(mapmonsterdata.cd_time);
		}
	}

	/// <summary>
	/// Waits the gap between the first entries of consecutive waves: start times 5, 20, 40 at
	/// entries 0, 3, 6 give waits of 5, 15 and 20, moving CurWave to 1, 2 and 3.
	/// </summary>
	IEnumerator GetCurrentWave(){
		int total = totalWave/3;
		TFTCCombatPanel.instance.SetMapLabel(1,total);
		float times = 0;
		for(int i = 0;i < total ; i++){
			if(CurWave == 0){
				times = Singleton<TcpMonster>.instance.lsMapMonsterData[0].start_time;
			}else{
				times = Singleton<TcpMonster>.instance.lsMapMonsterData[CurWave * 3].start_time - Singleton<TcpMonster>.instance.lsMapMonsterData[(CurWave - 1) * 3].start_time;
			}
			yield return new WaitForSeconds(times);
			CurWave ++;
		}
	}

	public void CreateCombatMonster()
	{
		// Stops the spawn and wave coroutines of a previous attempt, and a pending
		// CreateMasterEffect too.
		StopAllCoroutines();
		MonsterAppearCount = 0;
		monsterDieCount = 0;
		MonsterOmitCount = 0;
		foreach (var item in lsMonster) {
			item.isCheckDie = false;
			Destroy(item.gameObject);
		}
		lsMonster.Clear();
		totalWave = Singleton<TcpMonster>.instance.lsMapMonsterData.Count;
		// Goes through the setter, so the wave label updates.
		CurWave = 0 ;
		// Splits raised the total in an earlier attempt, so it is counted again from the spawns.
		MonsterTotal = 0;
		foreach (var item in Singleton<TcpMonster>.instance.lsMapMonsterData)
		{
			MonsterTotal += item.monster_num;
			//time
			int monsterId = item.monster_id;
			StartCoroutine(CreateSingleWaveMonster(item,Singleton<TcpMonster>.instance.dicMonsterAttributeData[monsterId]));
		}
		// Runs beside the spawn coroutines and only drives the wave label.
		StartCoroutine(GetCurrentWave());
		CreateEndTarget();
	}
	#endregion

	/// <summary>
	/// Destroys each remaining placeholder; the click areas stay.
	/// </summary>
	public void StartClearBeforeCombatData()
	{
		//关卡开始前清空占位符，使地图准备状态时不再看到占位符，直接显示英雄
		foreach (var item in dicHeroData.Values) {
			if(null != item.nullPointSign){
				Destroy(item.nullPointSign);
			}
		}
	}
	#endregion

	/// <summary>
	/// True when at least one point has a hero.
	/// </summary>
	public bool isHaveHero()
	{
		int count = 0;
		foreach (var item in dicHeroData.Values) {
			if(null != item.hero){
				count++;
			}
		}
		return count > 0 ? true : false;
	}

	#region 实例化UI界面上的血条，Label
	public UISlider InstantiateBlood(){
		// Created at (0, 1000, 0); this method places it nowhere else.
		GameObject blood = TFGlobal.InstantiateUIObject(pfbMonsterBlood,new Vector3(0,1000f,0),1);
		UISlider slider = blood.GetComponent<UISlider>();
		return slider;
	}

	public void InstantiateBloodLabel1(Vector3 targetPos,string value){
		
		GameObject label = TFGlobal.InstantiateUIObject(pfbHpLabel1,1);
		label.transform.position = TFGlobal.WorldToUIPostion(targetPos);
		UILabel ui = label.GetComponentInChildren<UILabel>();
		ui.text = value;
	}

	/// <summary>
	/// Type 1 and 2 swap the child sprite at "Label/Sprite" to the named sprite; any other type
	/// keeps the prefab's sprite.
	/// </summary>
	public void InstantiateBloodLabel2(Vector3 targetPos,string value,int type){
		GameObject label = TFGlobal.InstantiateUIObject(pfbHpLabel2,1);
		label.transform.position = TFGlobal.WorldToUIPostion(targetPos);
		UILabel ui = label.GetComponentInChildren<UILabel>();
		ui.text = value;
		if(type == 1){
			UISprite sprite = label.transform.Find("Label/Sprite").GetComponent<UISprite>();
			sprite.spriteName = "baoji";
			sprite.MakePixelPerfect();
		}else if(type == 2){
			UISprite sprite = label.transform.Find("Label/Sprite").GetComponent<UISprite>();
			sprite.spriteName = "shanbi";
			sprite.MakePixelPerfect();
		}

	}

	public void InstantiateDieEffect(Vector3 pos){
		// Uses the prefab that LoadAddEffect stored under "monster_Death".
		GameObject eff = TFGlobal.InstantiateTarget(dicPfbEffect["monster_Death"],EffectParent);
		eff.transform.position = pos;
	}

	public void InstantiateAngryEffect(Vector3 pos){
		GameObject gameEffect = TFGlobal.InstantiateTarget(dicPfbEffect["hero_Angry"],EffectParent);
		gameEffect.transform.position = pos;
	}
	#endregion

	#region Result
	/// <summary>
	/// Each call counts one death. The escape check comes first, so ten or more escapes fail even
	/// when the death count has reached the total; with MonsterTotal 30 and fewer than 10 escapes,
	/// the 30th call wins.
	/// </summary>
	public void CheckGameResult()
	{
		monsterDieCount ++;
		if(MonsterOmitCount >= 10)
		{
			if(isCombatState){
				combatResult = CombatResult.Fail;
				SettlementCombatResult();
				isCombatState = false;
			}
		}
		else if(monsterDieCount >= MonsterTotal)
		{
			if(isCombatState){
				combatResult = CombatResult.Win;
				SettlementCombatResult();
				isCombatState = false;
			}
		}
	}

	void SettlementCombatResult()
	{
		//游戏结束后回复游戏速度
		Time.timeScale = 1f;
		// Stops spawning and wave coroutines; RequestCombatReslut starts after this, so it keeps
		// running.
		StopAllCoroutines();
		foreach (var item in lsMonster) {
			Destroy(item.gameObject);
		}
		lsMonster.Clear();
		CombatPanel.SetActive(false);
		
		// A win waits 3 seconds before the request, a failure 1 second.
		if(combatResult == CombatResult.Win){
			//result win
			TFDebug.Log("game over: win--MonsterOmitCount:"+ MonsterOmitCount);
			PlayHeroResultAnimation("win");
			StartCoroutine(RequestCombatReslut(3f));
		}else if(combatResult == CombatResult.Fail){
			//result fail
			TFDebug.Log("game over: fail--MonsterOmitCount:"+ MonsterOmitCount);
			PlayHeroResultAnimation("idle");
			StartCoroutine(RequestCombatReslut(1f));
		}
	}
	//战斗结束 英雄播放动画
	void PlayHeroResultAnimation(string clip)
	{
		foreach (HeroPointData item in dicHeroData.Values) {
			if(null != item.hero){
				if(clip == "idle"){
					item.hero.PlayIdleAnimation();
				}else if(clip == "win"){
					item.hero.PlayWinAnimation();
				}
			}
		}
	}

	//发送服务器请求
	IEnumerator RequestCombatReslut(float delay){
		if(null != TFGuideManager.instance){
			yield return new WaitForSeconds(delay * 0.5f);
			TFGuideManager.instance.ExcuteTCCombatOverGuide();
			yield return new WaitForSeconds(delay * 0.5f);
		}else{
			yield return new WaitForSeconds(delay * 0.5f);
		}
		if(TFTCManager.tcCombatType == TCCombatType.Normal){
			Dictionary<string, object> dicResult = new Dictionary<string, object>();
			dicResult.Add("action", "act_7005");
			dicResult.Add("diff", TFMapLevelPanel.combatType);
			dicResult.Add("wave", TFMapLevelPanel.selectWave );
			dicResult.Add("lostNum", MonsterOmitCount);
			ValteTra.RegisterReceiveEvent("act_7005",TFTCCombatPanel.instance.OpenResultPanel);
			ValteTra.SendData("act7",dicResult);
		}else if(TFTCManager.tcCombatType == TCCombatType.TrialHero){
			Dictionary<string,object> dicResult = new Dictionary<string, object>();
			dicResult.Add("fbid",TFTrialHeroPanel.trialId);
			dicResult.Add("diff",TFTrialHeroPanel.diffId);
			dicResult.Add("action","act_12005");
			dicResult.Add("lostNum",MonsterOmitCount);
			ValteTra.RegisterReceiveEvent("act_12005",TFTCCombatPanel.instance.OpenResultPanel);
			ValteTra.SendData("act12",dicResult);
		}
	}
	#endregion

	/// <summary>
	/// Destroys the parent objects with their heroes, monsters and effects, empties the singleton
	/// data and resource cache, and resets the time scale; dicPfbBuff is only cleared in OnDestroy.
	/// </summary>
	public void ClearTCCombatData()
	{
		dicPfbHero.Clear();
		dicPfbEffect.Clear();
		dicPfbMosnter.Clear();
		dicHeroSignTexture.Clear();
		Time.timeScale = 1f;
		if(null != MonsterParent){
			Destroy(MonsterParent.gameObject);
		}
		if(null != HeroParent){
			Destroy(HeroParent.gameObject);
		}
		if(null != EffectParent){
			Destroy(EffectParent.gameObject);
		}
		Destroy(CombatPanel);
		mapSprite.sprite = null;
		Singleton<TcpMonster>.instance.ClearData();
		Singleton<TcpTCHero>.instance.ClearData();
		Singleton<TcpResultReward>.instance.ClearData();
		TFResources.ClearAllCache();
	}

	#region 引导相关
	// 引导要求是指引时，把主角放置下定位点，怪物刷出即为一波，不显示地图引导框
	public void SetDisplayGuide1Data()
	{
		// Reactivates the master that HideGuideMaster disabled and places it on masterPoint.
		masterHero.gameObject.SetActive(true);
		masterHero.transform.position = mapLineTableData.masterPoint;
		masterHero.SetHeroDepth(mapLineTableData.masterPoint);

	}
	#region 助战
	/// <summary>
	/// Same as CreateCombatHero but takes the hero data from dicCombatHelpHero.
	/// </summary>
	public void CreateHelpCombatHero(int pointId,int heroId)
	{
		Vector3 pos = mapLineTableData.lsCharaPoint[pointId];
		Object pfb = dicPfbHero[heroId];
		TFTCHero hero = TFCharacter.CreateTCHero(pfb,HeroParent,pos);
		hero.gameObject.name = heroId + "_" + pointId;
		dicHeroData[pointId].hero = hero;
		dicHeroData[pointId].heroId = heroId;
		if(dicHeroData.ContainsKey(pointId) && null != dicHeroData[pointId].nullPointSign)
			Destroy(dicHeroData[pointId].nullPointSign);
		hero.tcpHeroData = Singleton<TcpTCHero>.instance.dicCombatHelpHero[heroId];
		int index = TFCharacter.GetSpriteColor(hero.tcpHeroData.color);
		dicHeroData[pointId].pointSign = TFCharacter.CreateHeroSign(hero.gameObject,dicHeroSignTexture[index]);
	}
	#endregion

	/// <summary>
	/// Removes the display effect and disables the master.
	/// </summary>
	void HideGuideMaster(){
		if(null != masterDisplayEffect){
			Destroy(masterDisplayEffect);
		}
		if(null != masterHero.gameObject){
			masterHero.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Leaves only point 0 usable by removing every other placeholder and click area.
	/// </summary>
	public void SetHideGuide1Data()
	{
		foreach (var item in dicHeroData) {
			if(item.Key != 0){
				Destroy(item.Value.nullPointSign);
				Destroy(item.Value.clickArea);
			}
		}
		HideGuideMaster();
	}
	/// <summary>
	/// Leaves points 0 and 1 usable.
	/// </summary>
	public void SetHideGuide2Data(){
		foreach (var item in dicHeroData) {
			if(item.Key != 0 && item.Key != 1){
				Destroy(item.Value.nullPointSign);
				Destroy(item.Value.clickArea);
			}
		}
		HideGuideMaster();
	}
	/// <summary>
	/// Keeps placeholders at points 0 and 1 and click areas at points 0 to 3.
	/// </summary>
	public void SetHideGuide3Data(){
		foreach (var item in dicHeroData) {
			if(item.Key != 0 && item.Key != 1){
				Destroy(item.Value.nullPointSign);
			}
			if(item.Key != 0 && item.Key != 1 && item.Key != 2 && item.Key != 3){
				Destroy(item.Value.clickArea);
			}
		}
		HideGuideMaster();

	}
	/// <summary>
	/// Removes only posId's placeholder; click areas and the master are untouched.
	/// </summary>
	public void SetHideGuide4Data(int posId){
		foreach (var item in dicHeroData) {
			if(item.Key == posId){
				Destroy(item.Value.nullPointSign);
			}
		}
	}
	#endregion
}
