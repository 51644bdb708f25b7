/*
 * Runs one PK battle scene as a singleton component. Start builds the scene parents and starts a
 * chain of asynchronous loads: first one clip-event table for each distinct hero id, then, once
 * every table has arrived, the UI, map, hero, wing, audio and effect assets. Their counted total
 * goes to the loading progress together with InitCombatData, which lays out two mirrored 3x3 block
 * grids, puts enemy heroes on random enemy blocks and places both masters beside their grids.
 * Heroes standing on blocks when StartPKCombat runs are grouped by grid row, the blocks are
 * removed and combat state begins. SettlementCombatResult plays the outcome and, after a delay,
 * sends a result message chosen by the static pkCombatType; ClearCombatData tears the scene down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TFPKManager : MonoBehaviour
{
	/// <summary>
	/// Values are explicit because RequestCombatReslut sends (int)combatResult as the "suc" field,
	/// so Win goes out as 1 and Fail as 0.
	/// </summary>
	public enum CombatResult
	{
		Win =1,
		Fail =0,
	}

	/// <summary>
	/// Chooses which result message RequestCombatReslut builds; no message is sent for any value
	/// outside these three.
	/// </summary>
	public enum PKCombatType
	{
		Normal = 0,
		TrialTower = 1,
		Riding = 2,
	}
	
	/// <summary>
	/// Spacing between neighbouring cells in world units, used for the 3x3 block grids, the 18-cell
	/// hit area and the master offsets.
	/// </summary>
	public const float blockWidth = 1.1f;
	public const float blockHeigh = 1.25f;
	/// <summary>
	/// blockColumn * blockLine sets how many blocks StartPKCombat destroys on each side, so it has
	/// to stay equal to the 9 blocks InitHeroBlock creates.
	/// </summary>
	public const int blockColumn = 3;
	public const int blockLine = 3;
	
	public static TFPKManager instance;
	/// <summary>
	/// Static, so it outlives this component; it is read only when RequestCombatReslut runs, after
	/// the settlement delay.
	/// </summary>
	public static PKCombatType pkCombatType = PKCombatType.Normal;
	
	/// <summary>
	/// Running total of assets expected by the loading progress: 4 map assets, one per hero id, one
	/// per wing icon, every audio clip and every effect; the UI prefabs from LoadCombatUI are not
	/// counted.
	/// </summary>
	private int loadCount = 0;
	
	private Transform scene;
	[HideInInspector]
	public Transform EffectParent;
	private Transform PlayerCharaBlockParent;
	private Transform PlayerCharaParent;
	private Transform EnemyCharaBlockParent;
	private Transform EnemyCharaParent;
	
	//put hero texts
	private int blockCount;
	[HideInInspector]
	public TFPKHero curDragChara;
	[HideInInspector]
	public List<TFHeroBlock> lsPlayerBlockInside = new List<TFHeroBlock>();
	/// <summary>
	/// Bounds of the player grid, filled by InitHeroBlock as x = left, y = bottom, z = right, w =
	/// top in world space.
	/// </summary>
	[HideInInspector]
	public Vector4 insideRect = new Vector4();
	private GameObject PutCharaTipBlock;
	private GameObject CharaHitArea;
	/// <summary>
	/// The 18 hit-area cells created in LoadMap, in row-major order of a grid 6 wide and 3 tall.
	/// </summary>
	public List<GameObject> lsCharaHitArea = new List<GameObject>();
	private GameObject pfbCharaBlock;
	
	//enemy hero texts
	[HideInInspector]
    public List<TFHeroBlock> lsEnemyBlockInside = new List<TFHeroBlock>();

	//temp data
	private List<int> lsHeroImgId = new List<int>();

	//temp data
	[HideInInspector]
	public Vector3 heroOffsetPos;
	/// <summary>
	/// Keyed by hero id; its count reaching lsHeroImgId.Count is what starts LoadGameAssets.
	/// </summary>
	[HideInInspector]
	public Dictionary<int,HeroClipEvent> dicHeroClipEvent = new Dictionary<int, HeroClipEvent>();
	public Dictionary<int, Object> dicPfbHero = new Dictionary<int, Object>();
	public Dictionary<string, Object> dicPfbEffect = new Dictionary<string, Object>();
	
	//map data
	private SpriteRenderer mapSprite; 
	private Sprite mapTexture;

	//Combat State
	public bool isCombatState = false;
	
	//Combat result
	public CombatResult combatResult;
		
	//UI data
	private Object pfbPKCombatPanel;
	private GameObject CombatPanel;
	private Object pfbHeroBlood;
	private Object pfbHpLabel1;
	private Object pfbHpLabel2;

	/// <summary>
	/// Keyed by hero id, so a side holds at most one hero per id; CreatePlayerHero and
	/// CreateEnemyHero use Add, which throws on a repeated id.
	/// </summary>
	public Dictionary<int,TFPKHero> dicPlayerHero = new Dictionary<int, TFPKHero>();
	public Dictionary<int,TFPKHero> dicEnemyHero = new Dictionary<int, TFPKHero>();
	
	/// <summary>
	/// Filled by StartPKCombat and keyed by grid row 0 to 2 (block index / 3).
	/// </summary>
	public Dictionary<int,List<TFPKHero>> dicLsPlayHero = new Dictionary<int, List<TFPKHero>>();
	public Dictionary<int,List<TFPKHero>> dicLsEnemyHero = new Dictionary<int, List<TFPKHero>>();
	
	public int playerDieCount = 0;
	public int enemyDieCount = 0;

	//temp data
	public TFPKMaster playerMaster;
	public TFPKMaster enemyMaster;

	void Start()
	{
		// Static access point for the scene; OnDestroy sets it back to null.
		instance = this;

		scene = GameObject.Find("Scene").transform ;
		// The effect parent is a root object, unlike the four character and block roots created
		// under Scene.
		EffectParent = TFGlobal.NewGameObject("effectParent",null).transform;
		PlayerCharaBlockParent = TFGlobal.NewGameObject("playerCharaBlock",scene).transform;
		EnemyCharaBlockParent = TFGlobal.NewGameObject("enemyCharaBlock",scene).transform;
		PlayerCharaParent = TFGlobal.NewGameObject("playerChara",scene).transform;
		EnemyCharaParent = TFGlobal.NewGameObject("enemyChara",scene).transform;
		heroOffsetPos = new Vector3(0,0.475f,0);

		// Loading is chained so that clip events come first, because LoadAudio and LoadEffect read
		// dicHeroClipEvent to decide what to load.
		LoadHeroTableData();
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Moves the main camera's x to the value from GetScreenLimitOrthographicX, keeps its y and z,
	/// and attaches a TFDragCamera.
	/// </summary>
	void SetCameraPostion()
	{
		float orthographicX = TFGlobal.GetScreenLimitOrthographicX();
		Vector3 v = Camera.main.transform.position;
		Camera.main.transform.position = new Vector3(orthographicX,v.y,v.z);
		Camera.main.transform.gameObject.AddComponent<TFDragCamera>();
	}
	
	#region load data

	void LoadHeroTableData()
	{
		//加载模型数据
		foreach(PKHeroData heroData in Singleton<TcpPKHero>.instance.dicPlayerCombatHero.Values)
		{
			if(!lsHeroImgId.Contains(heroData.heroId))
			{
				lsHeroImgId.Add(heroData.heroId);
			}
		}
		
		foreach(PKHeroData heroData in Singleton<TcpPKHero>.instance.dicEnemyCombatHero.Values)
		{
			if(!lsHeroImgId.Contains(heroData.heroId))
			{
				lsHeroImgId.Add(heroData.heroId);
			}
		}

		int playerMasterHeroId = Singleton<TcpPKHero>.instance.playerMaster.heroId;
		if(!lsHeroImgId.Contains(playerMasterHeroId))
		{
			lsHeroImgId.Add(playerMasterHeroId);
		}

		int enemyMasterHeroId = Singleton<TcpPKHero>.instance.enemyMaster.heroId;
		if(!lsHeroImgId.Contains(enemyMasterHeroId))
		{
			lsHeroImgId.Add(enemyMasterHeroId);
		}

		// Example: player heroes 101 and 102, enemy heroes 102 and 103 and masters 101 and 104
		// give lsHeroImgId = [101, 102, 103, 104], so four tables are requested.
		for(int i = 0; i < lsHeroImgId.Count; i ++)
		{
			// Copied into a local so each callback adds its entry under its own id instead of
			// reading the loop variable after the loop has moved on.
			int hId = lsHeroImgId[i];
			TFResources.LoadTableData("ClipEvent/" + hId,delegate(UnityEngine.Object target)
			{
				TextAsset txtAsset = target as TextAsset;
				HeroClipEvent clipEvent = new HeroClipEvent();
				clipEvent.isBinding = false;
				// A missing table still counts: its entry is added with isBinding false and no
				// parsed motion events, so the count can still reach the total.
				if(null != txtAsset)
				{
					clipEvent.dicMotionEvent = TFCharacter.ExplainMotionEvent(txtAsset.text);
				}
				dicHeroClipEvent.Add(hId,clipEvent);
				// True only in the callback that adds the last id, so LoadGameAssets runs once
				// whatever order the tables arrive in.
				if(dicHeroClipEvent.Count == lsHeroImgId.Count)
				{
					LoadGameAssets();
				}
				
			},false);
		}
	}
	
	/// <summary>
	/// Every loader below adds its own assets to loadCount before the total is handed to the
	/// progress tracker; InitCombatData, passed along with it, is the step that uses the loaded
	/// prefabs.
	/// </summary>
	void LoadGameAssets()
	{
		LoadCombatUI();
		LoadMap();
		LoadHeroCharacter();
		LoadAudio();
		LoadEffect();

		//进度条－数量
		TFLoadingProgress.AddLoadingProgress(loadCount,InitCombatData);
	}
	
	/// <summary>
	/// The four UI prefabs are loaded with true as the last argument and are not added to
	/// loadCount; InitCombatData and the Instantiate methods use the stored prefabs.
	/// </summary>
	void LoadCombatUI()
	{
		TFResources.LoadUIPrefabs("PKCombat/CombatPanel",delegate(Object target)
		{
			pfbPKCombatPanel = target;
		},true);

		TFResources.LoadUIPrefabs("PKCombat/HeroBlood",delegate(Object target)
		{
			pfbHeroBlood = target;
		},true);

		TFResources.LoadUIPrefabs("TCombat/HpLabel1",delegate(Object target)
		{
			pfbHpLabel1 = target;
		},true);

		TFResources.LoadUIPrefabs("TCombat/HpLabel2",delegate(Object target)
		{
			pfbHpLabel2 = target;
		},true);
	}
	
	void LoadMap()
	{
		// Four counted loads follow: the background image and three 2D prefabs.
		loadCount += 4;
		
		// This local hides the field of the same name; both come from the object named Scene.
		Transform scene = GameObject.Find("Scene").transform;
		
		mapSprite = scene.Find("Map").GetComponent<SpriteRenderer>();
		TFResources.LoadImage("Map/pkBg", delegate(Object maptex) 
		{
			Texture2D tex2D = maptex as Texture2D;
			// A pivot of (0.5, 0.5) centres the sprite; it is put on mapSprite only in
			// InitCombatData.
			mapTexture = Sprite.Create(tex2D,new Rect(0,0,tex2D.width,tex2D.height),new Vector2(0.5f,0.5f));
		}
		,false);
		
		
		//角色方块
		TFResources.Load2DPrefab("CharaBlock",delegate(Object target)
		                         {
			pfbCharaBlock = target as GameObject;
		}
		,false);
		
		TFResources.Load2DPrefab("CharaTipBlock",delegate(Object target)
		                         {
			PutCharaTipBlock = TFGlobal.InstantiateTarget(target,scene);
			PutCharaTipBlock.SetActive(false);
		}
		,false);
		
		TFResources.Load2DPrefab("CharaHitArea",delegate(Object target)
		                         {
			CharaHitArea = TFGlobal.NewGameObject("hitArea",scene);
			// Builds 6 columns by 3 rows: column i % 6, row i / 6, lifted one block height so the
			// rows sit at y = 1.25, 0 and -1.25; for example i = 7 lands in column 1, row 1, at
			// local (1.1, 0).
			for(int i = 0; i < 18; i ++)
			{
				GameObject chb = TFGlobal.InstantiateTarget(target,CharaHitArea.transform);
				Vector3 pos = new Vector3(blockWidth * (i % 6),-blockHeigh * (i / 6),0) + new Vector3(0,blockHeigh,0);
				chb.transform.localPosition = pos;
				lsCharaHitArea.Add(chb);
			}
			
			// Stays hidden until SetHeroTipBlockEnable shows it together with the tip block.
			CharaHitArea.SetActive(false);
		}
		,false);
		
	}
	
	void LoadHeroCharacter()
	{
		// One character prefab per distinct hero id, stored in dicPfbHero for the CreatePKHero and
		// CreatePKMasterHero lookups.
		loadCount += lsHeroImgId.Count;
		for(int i = 0 ; i < lsHeroImgId.Count; i ++)
		{
			int id = lsHeroImgId[i];
			TFResources.LoadCharacter("Hero/" + id,delegate(Object target) {
				dicPfbHero.Add(id , target);
			},false);
		}

		List<string> lsWingId = new List<string>();
		// A master whose wing id is 0 adds no wing; two masters with the same icon id cause a
		// single load. Wing loads pass no callback and only count toward loadCount.
		if(Singleton<TcpPKHero>.instance.playerMaster.wingAttr.id != 0)
		{
			string wingId = XHMasterXmlDataManage.Instance.GetMasterWingData(Singleton<TcpPKHero>.instance.playerMaster.wingAttr.id,Singleton<TcpPKHero>.instance.playerMaster.wingAttr.color).iconId;
			if(!lsWingId.Contains(wingId))
			{
				lsWingId.Add(wingId);
			}
		}

		if(Singleton<TcpPKHero>.instance.enemyMaster.wingAttr.id != 0)
		{
			string wingId = XHMasterXmlDataManage.Instance.GetMasterWingData(Singleton<TcpPKHero>.instance.enemyMaster.wingAttr.id,Singleton<TcpPKHero>.instance.enemyMaster.wingAttr.color).iconId;
			if(!lsWingId.Contains(wingId))
			{
				lsWingId.Add(wingId);
			}
		}

		loadCount += lsWingId.Count;
		for(int i = 0 ; i < lsWingId.Count; i ++)
		{
			string id = lsWingId[i];
			TFResources.LoadCharacter("Wing/" + id,null,false);
		}
	}

	void LoadAudio()
	{
		List<string> lsAudios = new List<string>();
		// Collects every distinct effect audio id and hurt audio id across all motion events of
		// all heroes, skipping null or empty ids.
		foreach(HeroClipEvent item in dicHeroClipEvent.Values)
		{
			foreach(List<FrameData> lsFrameData in item.dicMotionEvent.Values)
			{
				foreach(FrameData fmData in lsFrameData)
				{
					if(!string.IsNullOrEmpty(fmData.effectAudioId))
					{
						if(!lsAudios.Contains(fmData.effectAudioId))
						{
							lsAudios.Add(fmData.effectAudioId);
						}
					}
					if(!string.IsNullOrEmpty(fmData.hurtAudioId))
					{
						if(!lsAudios.Contains(fmData.hurtAudioId))
						{
							lsAudios.Add(fmData.hurtAudioId);
						}
					}
				}
			}
		}

		//添加结算面板音效
		lsAudios.Add("UI/win");
		lsAudios.Add("UI/fail");

		// The two fixed result clips appended above are included in the count.
		loadCount += lsAudios.Count;
		
		foreach(string audioId in lsAudios)
		{
			TFResources.LoadAudio(audioId,null,false);
		}
	}

	void LoadEffect()
	{
		List<string> lsEffects = new List<string>();
		// Same walk as in LoadAudio, collecting frame effect ids and hurt effect ids.
		foreach(HeroClipEvent item in dicHeroClipEvent.Values)
		{
			foreach(List<FrameData> lsFrameData in item.dicMotionEvent.Values)
			{
				foreach(FrameData fmData in lsFrameData)
				{
					if(!string.IsNullOrEmpty(fmData.id))
					{
						if(!lsEffects.Contains(fmData.id))
						{
							lsEffects.Add(fmData.id);
						}
					}
					if(!string.IsNullOrEmpty(fmData.hurtId))
					{
						if(!lsEffects.Contains(fmData.hurtId))
						{
							lsEffects.Add(fmData.hurtId);
						}
					}
				}
			}
		}

		//添加结算面板特效
		lsEffects.Add("Add/win_Firework");
		lsEffects.Add("Add/win_Light");
		lsEffects.Add("Add/hero_Upgrade");

		// After this line loadCount holds the final total that LoadGameAssets hands over.
		loadCount += lsEffects.Count;
		Debug.Log("loadCount:" + loadCount);

		foreach(string id in lsEffects)
		{
			// Local copy so each callback stores its result under its own effect id.
			string effectId = id;
			TFResources.LoadEffect(effectId,delegate(Object target) 
			                       {
				dicPfbEffect.Add(effectId,target);
				// A null result is still stored under its id; the search below only builds the
				// warning, naming the last hero id and motion name whose frame id matches, and it
				// does not look at hurt ids.
				if(null == target)
				{
					string redId = string.Empty;
					string aniName = string.Empty;
					foreach(KeyValuePair<int,HeroClipEvent> red in dicHeroClipEvent)
					{
						foreach(KeyValuePair<string,List<FrameData>> ani in red.Value.dicMotionEvent)
						{
							foreach(FrameData frameData in ani.Value)
							{
								if(frameData.id == effectId)
								{
									redId = red.Key.ToString();
									aniName = ani.Key;
								}
							}
						}
					}
					Debug.LogWarning("这个特效为空：" + effectId + "/heroId:" + redId + "/aniName:" + aniName);
				}
			},false);
		}
	}
	#endregion

	#region init data

	/// <summary>
	/// Blocks are created before the enemy heroes and masters because both are positioned from the
	/// block lists, and the combat panel comes first because the master hp sliders are found inside
	/// it.
	/// </summary>
	void InitCombatData()
	{
		TFFadeCamera.FadeCameraOut(0.3f);

		mapSprite.sprite = mapTexture;

		CombatPanel = TFGlobal.InstantiateUIObject(pfbPKCombatPanel);
		CombatPanel.AddComponent<TFPKCombatPanel>();
		
		InitHeroBlock();
		InitEnemyHero();
		InitMasterHero();
	}
	
	void InitHeroBlock()
	{
		// Fixed at 9 for the 3x3 grid; InitEnemyHero also uses it as the range of its random block
		// indices.
		blockCount = 9;

		float posX = -3.25f;
		float posY = 0.96f;

		Vector3 offsetPlayer = new Vector3(posX,posY,0);
		for(int i = 0; i < blockCount; i ++)
		{
			// Player grid: column i % 3 grows rightwards from x = -3.25 and row i / 3 goes down
			// from y = 0.96, so block 5 (column 2, row 1) sits at (-1.05, -0.29) before the
			// parent's offset.
			Vector3 iPos = new Vector3(blockWidth * (i % 3),-blockHeigh * (i / 3),0);
			GameObject newBlock = TFGlobal.InstantiateTarget(pfbCharaBlock,PlayerCharaBlockParent,iPos + offsetPlayer);
			newBlock.name = i.ToString();
			TFHeroBlock chb = newBlock.AddComponent<TFHeroBlock>();
			chb.blockId = i;	
			lsPlayerBlockInside.Add(chb);
		}

		// Uses block 0 (top-left) and block 8 (bottom-right); with their centres at (-3.25, 0.96)
		// and (-1.05, -1.54) the rect is (-3.8, -2.165, -0.5, 1.585).
		insideRect.x = lsPlayerBlockInside[0].transform.position.x - blockWidth / 2;
		insideRect.y = lsPlayerBlockInside[blockCount - 1].transform.position.y - blockHeigh / 2;
		insideRect.z = lsPlayerBlockInside[blockCount - 1].transform.position.x + blockWidth / 2;
		insideRect.w = lsPlayerBlockInside[0].transform.position.y + blockHeigh / 2;

		// The enemy grid mirrors the player grid about x = 0: same rows, with the column index
		// growing leftwards from x = 3.25, so column 2 on each side is the one nearest the middle.
		Vector3 offsetEnemy = new Vector3(-posX,posY,0);
		for(int i = 0; i < blockCount; i ++)
		{
			Vector3 iPos = new Vector3(-blockWidth * (i % 3),-blockHeigh * (i / 3),0);
			GameObject newBlock = TFGlobal.InstantiateTarget(pfbCharaBlock,EnemyCharaBlockParent,iPos + offsetEnemy);
			newBlock.name = i.ToString();
			TFHeroBlock chb = newBlock.AddComponent<TFHeroBlock>();
			chb.blockId = i;
			lsEnemyBlockInside.Add(chb);
		}
	}
	
	void InitEnemyHero()
	{
		// Takes distinct random block indices and uses one per enemy hero in dictionary order, so
		// no two enemies share a block.
		List<int> lsIdx = TFGlobal.GetDontRepeatRandomNumbers(blockCount,8);

		int index = 0;
		foreach(PKHeroData data in Singleton<TcpPKHero>.instance.dicEnemyCombatHero.Values)
		{
			CreateEnemyHero(data,lsEnemyBlockInside[lsIdx[index]]);
			index ++;
		}
	}

	void InitMasterHero()
	{
		// x is one full block width and y half a block height.
		Vector3 offSetPos = new Vector3(blockWidth / 1.0f,blockHeigh / 2.0f,0);

		int playerHeroId = Singleton<TcpPKHero>.instance.playerMaster.heroId;
		playerMaster = TFCharacter.CreatePKMasterHero(dicPfbHero[playerHeroId],PlayerCharaParent,Singleton<TcpPKHero>.instance.playerMaster,1);
		// The player master stands one block left of and half a block below block 3, the first
		// block of the middle row; the enemy master mirrors this to the right of enemy block 3.
		playerMaster.transform.position = lsPlayerBlockInside[3].transform.position + new Vector3(-offSetPos.x , -offSetPos.y , 0);
		// These paths lie inside the combat panel instantiated in InitCombatData.
		playerMaster.hpSlider = CombatPanel.transform.Find("CombatPanel/TopLeft/Master/Progress Bar").GetComponent<UISlider>();

		int enemyHeroId = Singleton<TcpPKHero>.instance.enemyMaster.heroId;
		enemyMaster = TFCharacter.CreatePKMasterHero(dicPfbHero[enemyHeroId],EnemyCharaParent,Singleton<TcpPKHero>.instance.enemyMaster,-1);
		enemyMaster.transform.position = lsEnemyBlockInside[3].transform.position + new Vector3(offSetPos.x , -offSetPos.y , 0);
		enemyMaster.hpSlider = CombatPanel.transform.Find("CombatPanel/TopRight/Master/Progress Bar").GetComponent<UISlider>();
	}
	
	#endregion
	
	public void SetHeroBlockEnable(bool enable)
	{
		// Occupied blocks are hidden and empty ones shown whatever enable is; enable only switches
		// the shared parent, which hides or shows all of them.
		foreach(TFHeroBlock block in lsPlayerBlockInside)
		{
			if(null != block.chara)
			{
				block.gameObject.SetActive(false);
			}
			else
			{
				block.gameObject.SetActive(true);
			}
		}
		
		PlayerCharaBlockParent.gameObject.SetActive(enable);
	}
	
	public void SetHeroTipBlockEnable(bool enable)
	{
		// Both objects switch together and only when the tip block's state differs, so repeated
		// calls with the same value do nothing.
		if(PutCharaTipBlock.activeSelf != enable)
		{
			PutCharaTipBlock.SetActive(enable);
			CharaHitArea.SetActive(enable);
		}
	}
	
	public void SetHeroTipBlockPostion(Vector3 pos)
	{
		PutCharaTipBlock.transform.position = pos;
		// The hit area follows the tip block, shifted half a block width to the right.
		CharaHitArea.transform.position = pos + new Vector3(blockWidth/2,0,0);
	}

	/// <summary>
	/// Builds a player-side hero (last argument 1, where enemies use -1) without attaching it to a
	/// block or adding it to dicPlayerHero.
	/// </summary>
	public TFPKHero CreatePlayerHero(PKHeroData heroData)
	{
		TFPKHero pkHero = TFCharacter.CreatePKHero(dicPfbHero[heroData.heroId],PlayerCharaParent,heroData,1);
		pkHero.gameObject.tag = "Player";
		pkHero.tcpHeroData = heroData;
		return pkHero;
	}

	/// <summary>
	/// pointId is 1-based: pointId 1 uses block 0 and pointId 9 uses block 8.
	/// </summary>
	public void CreatePlayerHero(int pointId,int heroId)
	{
		TFPKHero pkHero = TFCharacter.CreatePKHero(dicPfbHero[heroId],PlayerCharaParent,Singleton<TcpPKHero>.instance.dicPlayerCombatHero[heroId],1);
		// The block and the hero are linked both ways; SetHeroBlockEnable and StartPKCombat read
		// block.chara.
		pkHero.block = lsPlayerBlockInside[pointId - 1];
		pkHero.block.chara = pkHero;
		pkHero.tcpHeroData = Singleton<TcpPKHero>.instance.dicPlayerCombatHero[heroId];
		pkHero.transform.position = pkHero.block.transform.position - heroOffsetPos;
		pkHero.SetHeroDepth(pkHero.transform.position);
		pkHero.gameObject.tag = "Player";
		
		dicPlayerHero.Add(Singleton<TcpPKHero>.instance.dicPlayerCombatHero[heroId].heroId,pkHero);
		// Each placement lowers heroCount on the shared combat data by one.
		pkHero.tcpHeroData.heroCount --;
	}

	private void CreateEnemyHero(PKHeroData heroData,TFHeroBlock block)
	{
		TFPKHero pkHero = TFCharacter.CreatePKHero(dicPfbHero[heroData.heroId],EnemyCharaParent,heroData,-1);
		pkHero.block = block;
		block.chara = pkHero;
		pkHero.tcpHeroData = Singleton<TcpPKHero>.instance.dicEnemyCombatHero[heroData.heroId];
		pkHero.transform.position = block.transform.position - heroOffsetPos;
		// Depth is taken from the same row's opposite outer column: column 0 uses column 2 (block
		// 3 uses block 5), column 2 uses column 0 (block 5 uses block 3), and column 1 keeps its
		// own block.
		int dx = block.blockId;
		if(block.blockId % 3 == 0)
		{
			dx = block.blockId + 3 - 1;
		}
		else if((block.blockId + 1) % 3 == 0)
		{
			dx = block.blockId - 2;
		}
		pkHero.SetHeroDepth(lsEnemyBlockInside[dx].transform.position - heroOffsetPos);
		pkHero.gameObject.tag = "Monster";
		dicEnemyHero.Add(heroData.heroId,pkHero);
	}
		
	/// <summary>
	/// Blocks are walked from 8 down to 0, so each row list holds column 2 first, then 1, then 0;
	/// both block lists are empty when this returns.
	/// </summary>
	public void StartPKCombat()
	{
		isCombatState = true;
		for(int i = lsPlayerBlockInside.Count - 1 ; i >= 0 ; i --)
		{
			if(null != lsPlayerBlockInside[i].chara)
			{
				int index = i / 3;
				if(!dicLsPlayHero.ContainsKey(index))
				{
					dicLsPlayHero[index] = new List<TFPKHero>();
				}
				dicLsPlayHero[index].Add(lsPlayerBlockInside[i].chara);
				lsPlayerBlockInside[i].chara.InitHeroData();
			}
		}
		for(int i = lsEnemyBlockInside.Count - 1 ; i >= 0 ; i --)
		{
			if(null != lsEnemyBlockInside[i].chara)
			{
				int index = i / 3;
				if(!dicLsEnemyHero.ContainsKey(index))
				{
					dicLsEnemyHero[index] = new List<TFPKHero>();
				}
				dicLsEnemyHero[index].Add(lsEnemyBlockInside[i].chara);
				lsEnemyBlockInside[i].chara.InitHeroData();
			}
		}
		// The masters' area checks run only after both row dictionaries are filled.
		instance.playerMaster.SetCheckAreaHero();
		instance.enemyMaster.SetCheckAreaHero();
		
		// The loop bound comes from the constants, so it reaches every block only while both lists
		// hold exactly blockColumn * blockLine entries.
		for(int i = 0,lcount = blockColumn * blockLine; i < lcount; i ++)
		{
			Destroy(lsPlayerBlockInside[i].gameObject);
			Destroy(lsEnemyBlockInside[i].gameObject);			
		}
		lsPlayerBlockInside.Clear();
		lsEnemyBlockInside.Clear();
	}

	#region instantiate

	public UISlider InstantiateBlood()
	{
		// Created at y = 1000 and returned without further positioning.
		GameObject go = TFGlobal.InstantiateUIObject(pfbHeroBlood,new Vector3(0,1000,0));
		UISlider slider = go.GetComponent<UISlider>();
		return slider;
	}

	//InstantiateBloodLabel2 的 type: 1 暴击, 2 闪避
	public static class BloodLabel
	{
		/// <summary>
		/// Named values for the type argument of InstantiateBloodLabel2: Crit = 1 and Miss = 2 pick
		/// its two sprite branches.
		/// </summary>
		public static class TextType
		{
			public const int Crit = 1;
			public const int Miss = 2;
		}
	}

	public void InstantiateBloodLabel1(Vector3 targetPos,string value)
	{
		GameObject go = TFGlobal.InstantiateUIObject(pfbHpLabel1);
		// The world position is converted to UI space so the label appears over the target.
		go.transform.position = TFGlobal.WorldToUIPostion(targetPos);
		UILabel label = go.GetComponentInChildren<UILabel>();
		label.text = value;
	}

	public void InstantiateBloodLabel2(Vector3 targetPos,string value,int type)
	{
		GameObject go = TFGlobal.InstantiateUIObject(pfbHpLabel2);
		go.transform.position = TFGlobal.WorldToUIPostion(targetPos);
		UILabel label = go.GetComponentInChildren<UILabel>();
		label.text = value;

		// Types 1 and 2 replace the sprite under Label/Sprite and resize it to its pixel size; any
		// other type keeps the prefab's sprite.
		if(type == 1)
		{
			UISprite sprite = go.transform.Find("Label/Sprite").GetComponent<UISprite>();
			sprite.spriteName = "baoji";
			sprite.MakePixelPerfect();
		}
		else if(type == 2)
		{
			UISprite sprite = go.transform.Find("Label/Sprite").GetComponent<UISprite>();
			sprite.spriteName = "shanbi";
			sprite.MakePixelPerfect();
		}

	}

	#endregion

	#region 结算
	/// <summary>
	/// The result request starts only while isCombatState is true, and the flag is then cleared, so
	/// only the first call sends it; stopping the masters and the win and destroy steps run on
	/// every call.
	/// </summary>
	public void SettlementCombatResult()
	{
		//结算
		if(isCombatState)
		{
			if(combatResult == CombatResult.Win)
			{
				// Waits 3 s after a win and 2 s after a failure before the result message is
				// built.
				StartCoroutine(RequestCombatReslut(3.0f));
			}
			else if(combatResult == CombatResult.Fail)
			{
				StartCoroutine(RequestCombatReslut(2.0f));
			}

			isCombatState = false;
		}

		if(playerMaster != null)
		{
			playerMaster.heroCtrl.StopAttack();
		}

		if(enemyMaster != null)
		{
			enemyMaster.heroCtrl.StopAttack();
		}

		//播放胜利动画
		if(combatResult == CombatResult.Win)
		{
			foreach(TFPKHero playHero in dicPlayerHero.Values)
			{
				// Unity's overloaded null check also skips heroes whose objects were already
				// destroyed.
				if(null != playHero)
				{
					playHero.PlayWinAnimation ();
				}
			}

			foreach(TFPKHero enemyHero in dicEnemyHero.Values)
			{
				if(null != enemyHero)
				{
					Destroy(enemyHero.gameObject);
				}
			}
		}
		else if(combatResult == CombatResult.Fail)
		{
			foreach(TFPKHero enemyHero in dicEnemyHero.Values)
			{
				if(null != enemyHero)
				{
					enemyHero.PlayWinAnimation ();
				}
			}

			foreach(TFPKHero playHero in dicPlayerHero.Values)
			{
				if(null != playHero)
				{
					Destroy(playHero.gameObject);
				}
			}
		}
	}

	IEnumerator RequestCombatReslut(float delay)
	{

		yield return new WaitForSeconds(delay);

		// Each mode sends its own action with suc set to 1 for Win or 0 for Fail, and registers
		// OpenResultPanel under that same action name for the reply.
		if(TFPKManager.pkCombatType == PKCombatType.Normal)
		{
			Dictionary<string,object> dicResult = new Dictionary<string, object>(); 
			
			dicResult.Add("action","act_10010");
			dicResult.Add("suc",(int)combatResult);
			// int.Parse throws if the stored uid is not a plain integer.
			dicResult.Add("ruid",int.Parse(TFMainSceneManager.pkEnemyData.uid)); 
			
			ValteTra.RegisterReceiveEvent("act_10010",TFPKCombatPanel.instance.OpenResultPanel);
			ValteTra.SendData("act10",dicResult);
		}
		else if(TFPKManager.pkCombatType == PKCombatType.TrialTower )
		{
			Dictionary<string,object> dicResult = new Dictionary<string, object>(); 
			
			dicResult.Add("action","act_13005");
			dicResult.Add("suc",(int)combatResult);
			dicResult.Add("cs",TFMainSceneManager.pkTrialTower .id);
			
			ValteTra.RegisterReceiveEvent("act_13005",TFPKCombatPanel.instance.OpenResultPanel);
			ValteTra.SendData("act13",dicResult);
		}
		else if(TFPKManager.pkCombatType == PKCombatType.Riding)
		{
			Dictionary<string,object> dicResult = new Dictionary<string, object>(); 
		
			dicResult.Add("action","act_14005");
			dicResult.Add("suc",(int)combatResult);
			// The value sent is hasLayer plus one.
			dicResult.Add("cs",TFMainSceneManager.pkRiding .hasLayer+1);
			dicResult.Add("hpnq",GetHeroSurplusData(dicPlayerHero));
			dicResult.Add("emHpnq",GetHeroSurplusData(dicEnemyHero));
		
			ValteTra.RegisterReceiveEvent("act_14005",TFPKCombatPanel.instance.OpenResultPanel);
			ValteTra.SendData("act14",dicResult);
		}
	}

	/// <summary>
	/// One snapshot per hero, keyed by hero id as text: hero 101 with HPValue 350 becomes "101"
	/// -&gt; {hp: 350, nq: its MaxAttackEnergy}.
	/// </summary>
	private Dictionary<string, object> GetHeroSurplusData(Dictionary<int,TFPKHero> dicTempHero)
	{
		Dictionary<string,object> dicHeroSurplusData = new Dictionary<string, object>();
		
		foreach(TFPKHero hero in dicTempHero.Values)
		{
			Dictionary<string,object> dicTemp = new Dictionary<string, object>();
			dicTemp.Add("hp",hero.HPValue);
			dicTemp.Add("nq",hero.MaxAttackEnergy);
			dicHeroSurplusData.Add((hero.tcpHeroData.heroId).ToString(),dicTemp);
		}
		
		return dicHeroSurplusData;
	}
	
	/// <summary>
	/// Removes the effect root and the four character and block roots, empties the map sprite,
	/// clears the shared hero and reward data and empties the resource cache; the combat panel, tip
	/// block and hit area are left in place.
	/// </summary>
	public void ClearCombatData()
	{
		mapSprite.sprite = null;
		
		Destroy(EffectParent.gameObject);
		Destroy(EnemyCharaBlockParent.gameObject);
		Destroy(EnemyCharaParent.gameObject);
		Destroy(PlayerCharaBlockParent.gameObject);
		Destroy(PlayerCharaParent.gameObject);
		
		Singleton<TcpPKHero>.instance.ClearData();
		Singleton<TcpResultReward>.	instance.ClearData();

		TFResources.ClearAllCache();
	}

	#endregion
}
