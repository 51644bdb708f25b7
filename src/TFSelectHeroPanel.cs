/*
 * Drives the pre-battle lineup screen. It fills a scrollable left grid with one toggle per master
 * and one per hero from Singleton<TcpSelectHero>, and mirrors each chosen entry as a smaller frame
 * copy in fixed slots on the right. Grid toggles feed SelectCurrentMaster and SelectCurrentHero,
 * which call the Add/Remove methods that keep dicSelectMaster, dicSelectHeros and the
 * SelectHeroButton states in step, and clicking a frame copy removes that entry again. Adding a
 * master first removes any current one, and once the hero slots are full the unselected hero
 * buttons are disabled. The continue button needs at least one master and one hero before it calls
 * continueCallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TFSelectHeroPanel : MonoBehaviour {
	/// <summary>
	/// Set in Start to the panel that started most recently.
	/// </summary>
	public static TFSelectHeroPanel instance;
	private enum DisplayType {
		Name,
		Hp
	}
	public enum CombatType
	{
		TC,
		PK,
		TCTrialHero,
		PKTrialTower,
		PKRiding
	}
	public VoidCallback closeCallBack;
	public VoidCallback continueCallback;
	/// <summary>
	/// Read during Start for the title, the HP display and the blood prefab, so it must be set
	/// before Start runs; PKRiding switches hero cards from a name to an HP bar.
	/// </summary>
	public CombatType combateType = CombatType.TC;
	/// <summary>
	/// Matches the eight right-hand frame slots that InitGridPostion builds.
	/// </summary>
	private readonly int maxHeroCount = 8;
	/// <summary>
	/// Maps a hero id to its frame copy on the right; its count is the index of the next free slot
	/// in lsHeroFramePos.
	/// </summary>
	private Dictionary<int, GameObject> dicSelectHeros = new Dictionary<int, GameObject>();
	/// <summary>
	/// Local positions of the right-hand hero slots, each shifted by (2,7,0) from its box.
	/// </summary>
	private List<Vector3> lsHeroFramePos = new List<Vector3>();
	private UnityEngine.Object pfbSelectHeroToggle;
	private UIToggle heroToggle;
	private UIToggle masterToggle;
	private UIPanel clipPanel;
	private Vector3 orginPos;
	private UIDragScrollView dragScrollView;
	private Transform HeroGrid;
	private Transform MasterGrid;
	/// <summary>
	/// Holds at most one entry, because AddCombatMaster empties it before adding.
	/// </summary>
	private Dictionary<int, GameObject> dicSelectMaster = new Dictionary<int, GameObject>();
	private List<Vector3> lsMasterFramePos = new List<Vector3>();
	private Transform heroFrameBox;
	private Transform masterFrameBox;
	private UnityEngine.Object pfbHeroHeroBlood;
	/// <summary>
	/// Selection flag and grid button for each hero, read by CheckButtonEnable.
	/// </summary>
	private Dictionary<int, SelectHeroButton> dicHeroButton = new Dictionary<int,SelectHeroButton>();
	public Dictionary<int, UIToggle> dicMasterToggle = new Dictionary<int, UIToggle>();
	public Dictionary<int, UIToggle> dicHeroToggle = new Dictionary<int, UIToggle>();
	/// <summary>
	/// Returns a fresh copy of the selected ids, so editing the list doesn't change the selection.
	/// </summary>
	public List<int> lsSelectHeroId
	{
		get
		{
			List<int> ls = new List<int> ();
			ls.AddRange(dicSelectHeros.Keys);
			return ls;
		}
	}
	public List<int> lsSelectMasterId
	{
		get
		{
			List<int> ls = new List<int> ();
			ls.AddRange(dicSelectMaster.Keys);
			return ls;
		}
	}
	private void Start () {
		instance = this;
		InitSelectHeroData ();
	}
	/// <summary>
	/// Looks up fixed child paths, builds the slot positions, then loads the toggle prefab; the
	/// grids are built only inside that load callback, because they need the prefab.
	/// </summary>
	private void InitSelectHeroData()
	{
		clipPanel = transform.Find ("Left/ClipPanel").GetComponent<UIPanel> ();
		// Saved so that SelectCurrentType can reset the scroll position on each tab change.
		orginPos = clipPanel.transform.localPosition;
		HeroGrid = transform.Find ("Left/ClipPanel/HeroGrid");
		MasterGrid = transform.Find ("Left/ClipPanel/MasterGrid");
		dragScrollView = transform.Find ("Left/bg/Sprite3").GetComponent<UIDragScrollView>();
		
		SetCombatTitle ();
		InitGridPostion ();
		heroToggle = transform.Find ("Left/Toggle/HeroToggle").GetComponent<UIToggle> ();
		EventDelegate.Add (heroToggle.onChange, SelectCurrentType);
		masterToggle = transform.Find ("Left/Toggle/MasterToggle").GetComponent<UIToggle> ();
		EventDelegate.Add (masterToggle.onChange, SelectCurrentType);
		// The HP bar prefab is only needed when hero cards show HP instead of names.
		if (combateType == CombatType.PKRiding) {
			TFResources.LoadUIPrefabs ("PKCombat/HeroBlood", target => {
				pfbHeroHeroBlood = target;
			}, true);
		}
		TFResources.LoadUIPrefabs ("TCombat/SelectHeroToggle", target => {
			pfbSelectHeroToggle = target;
			// Masters are built before heroes, and both before the guide defaults, which index
			// both toggle dictionaries.
			InitAllMasterGrid();
			InitAllHeroGrid();
			// Setting the value raises onChange, so SelectCurrentType shows the hero grid.
			heroToggle.value = true;
			SetGuideDefaultData();
		}, true);
		TFGlobal.SetPanelButtonClickEvent (this.gameObject, ClickSelectHeroPanel);
	}
	/// <summary>
	/// Guide presets: master 50001 is pre-selected on every call, and waves 1, 2 and 4 each use
	/// fixed hero ids that must be present in dicHeroToggle, except 1031 on wave 1, which is
	/// checked first.
	/// </summary>
	private void SetGuideDefaultData()
	{
		AddCheckMaster (dicMasterToggle[50001]);
		if (TFGuideManager.guideWave == 1) {
			if(dicHeroToggle.ContainsKey(1031))
			{
				dicHeroToggle[1031].gameObject.SetActive (false);
			}
			AddCheckHero (dicHeroToggle[1038]);
		} else if (TFGuideManager.guideWave == 2) {
			// In waves 2 and 4 a TFDelayTween is added to the given hero toggle and pointed at the
			// Left panel's TweenPosition.
			TFDelayTween delay = dicHeroToggle[1031].gameObject.AddComponent<TFDelayTween>();
			delay.tweener = transform.Find ("Left").GetComponent<TweenPosition>();
		} else if (TFGuideManager.guideWave == 4) {
			TFDelayTween delay = dicHeroToggle[1038].gameObject.AddComponent<TFDelayTween>();
			delay.tweener = transform.Find ("Left").GetComponent<TweenPosition>();
		}
	}
	private void SetCombatTitle()
	{
		string wave = string.Empty;
		if (combateType == CombatType.TC) {
			wave = TFMapLevelPanel.mapNameStr + "  " + TFMapLevelPanel.mapWaveStr;
		} else if (combateType == CombatType.PK) {
			wave = "PK竞技场";
		} else if (combateType == CombatType.TCTrialHero) {
			wave = TFTrialHeroPanel.titleName;
		} else if (combateType == CombatType.PKTrialTower) {
			wave = "试练塔";
		} else if (combateType == CombatType.PKRiding) {
			wave = "千里走单骑";
		}
		transform.Find ("Top/WaveLabel").GetComponent<UILabel>().text = wave;
	}
	private void InitGridPostion()
	{
		heroFrameBox = transform.Find ("Right/SelectHeroGrid");
		masterFrameBox = transform.Find ("Right/SelectMasterGrid");
		GameObject target = heroFrameBox.Find ("box").gameObject;
		// Slot 0 is the existing box; the loop clones it for slots 1 to 7 in four columns, e.g. i
		// = 5 gives (5 % 4 * 85, 5 / 4 * -105) = (85, -105).
		lsHeroFramePos.Add (target.transform.localPosition - new Vector3(2,7,0));
		for (int i = 1; i < maxHeroCount; i++) {
			Vector3 pos = new Vector3(i % 4 * 85, i / 4 * -105);
			GameObject obj = TFGlobal.InstantiateUIObject (target, target.transform.parent, pos);
			lsHeroFramePos.Add(obj.transform.localPosition - new Vector3(2,7,0));
		}
		// The master has a single slot, taken from the Master node with the same offset.
		Vector3 masterPos = transform.Find("Right/Master").localPosition - new Vector3(2,7,0);
		lsMasterFramePos.Add (masterPos);
	}
	/// <summary>
	/// Shared click handler for the panel's buttons, branching on the clicked button's name.
	/// </summary>
	private void ClickSelectHeroPanel()
	{
		UIButton btn = UIButton.current;
		if (btn.name == "ContinueButton") {
			if(lsSelectMasterId.Count <= 0)
			{
				TFToast.Show("请选择出战主公！", 0.6f, 0.6f);
				return;
			}
			if(lsSelectHeroId.Count <= 0)
			{
				TFToast.Show("请选择出战英雄！", 0.6f, 0.6f);
				return;
			}
			// Clears the resource cache before handing off to continueCallback.
			TFResources.ClearAllCache();
			if(continueCallback != null)
			{
				continueCallback();
			}
		} else if (btn.name == "CloseButton") {
			if(closeCallBack != null)
			{
				closeCallBack();
			}
			// Closing destroys the panel after the callback; continuing leaves the panel's
			// lifetime to the callback.
			Destroy (this.gameObject);
		}
	}
	/// <summary>
	/// Checks a grid toggle, shows its CzSprite marker and adds the hero whose id is the toggle's
	/// name.
	/// </summary>
	private void AddCheckHero(UIToggle toggle)
	{
		toggle.Set (true);
		int key = int.Parse(toggle.name);
		toggle.transform.Find ("CzSprite").gameObject.SetActive (true);
		AddCombatHero (key);
	}
	private void AddCheckMaster(UIToggle toggle)
	{
		toggle.Set (true);
		toggle.transform.Find ("CzSprite").gameObject.SetActive (true);
		int key = int.Parse(toggle.name);
		AddCombatMaster (key);
	}
	/// <summary>
	/// isSelect is true while the hero has a frame copy; button stays null for heroes whose button
	/// must not be re-enabled.
	/// </summary>
	private class SelectHeroButton
	{
		public bool isSelect;
		public UIButton button;
	}
	private void InitAllMasterGrid()
	{
		int i = 0;
		int len = Singleton<TcpSelectHero>.instance.dicAllMaster.Count;
		foreach (SelectHeroData item in Singleton<TcpSelectHero>.instance.dicAllMaster.Values) {
			// Four columns spaced 125 by 150, e.g. i = 6 goes to (250, -150).
			Vector3 pos = new Vector3(i % 4 * 125, i / 4 * -150);
			GameObject herotoggle = TFGlobal.InstantiateUIObject (pfbSelectHeroToggle, MasterGrid, pos);
			herotoggle.name = item.heroId.ToString();
			SetSelectMasterIconData(herotoggle,item);
			
			UIToggle toggle = herotoggle.GetComponent<UIToggle>();
			// Puts all master toggles into one NGUI toggle group.
			toggle.group = 6;
			EventDelegate.Add(toggle.onChange, SelectCurrentMaster);
			dicMasterToggle.Add(item.heroId,toggle);
			// A nonzero cz pre-selects the entry.
			if(item.cz != 0)
			{
				AddCheckMaster(toggle);
			}
			// With more than 12 entries, each toggle passes drags on to the scroll view.
			if (len > 12) {
				herotoggle.AddComponent<UIDragScrollView> ();
			}
			i++;
		}
	}
	/// <summary>
	/// Fills a card's sprites, level, name and stars from the data, and loads the head image
	/// asynchronously.
	/// </summary>
	private void SetSelectMasterIconData(GameObject herotoggle,SelectHeroData item)
	{
		herotoggle.transform.Find ("Target/Profess").GetComponent<UISprite>().spriteName = "profess_" + item.occur;
		herotoggle.transform.Find ("Target/HeroBox").GetComponent<UISprite>().spriteName = "item_" + TFCharacter.GetSpriteColor(item.color);
		herotoggle.transform.Find("Target/LvSprite").GetComponent<UISprite>().spriteName = "mark_" + TFCharacter.GetSpriteColor (item.color);
		herotoggle.transform.Find ("LV").GetComponent<UILabel>().text = item.lv.ToString();
		GameObject star = herotoggle.transform.Find ("Star/star").gameObject;
		UILabel nameLabel = herotoggle.transform.Find ("NameLabel").GetComponent<UILabel> ();
		nameLabel.text = item.heroName;
		UITexture ticon = herotoggle.transform.Find ("Target/Texture").GetComponent<UITexture>();
		// When the image arrives, it also fills the matching frame copy in masterFrameBox if that
		// copy still has no texture, so whichever load finishes first covers both.
		TFResources.LoadImage ("Hero/Head/" + item.heroId, target => {
			if (null != target) {
				ticon.mainTexture = target as Texture;
				if (null != masterFrameBox) {
					Transform hero = masterFrameBox.Find (item.heroId.ToString ());
					if (null != hero) {
						UITexture tex = hero.Find ("Target/Texture").GetComponent<UITexture> ();
						if (null == tex.mainTexture) {
							tex.mainTexture = target as Texture;
						}
					}
				}
			}
		}, false);
		SetHeroStar (star, item.star);
	}
	/// <summary>
	/// Removes any current master, then places a 0.7-scale copy of the card in the single master
	/// slot.
	/// </summary>
	private void AddCombatMaster(int masterId)
	{
		if (!dicSelectMaster.ContainsKey (masterId)) {
			// Breaks right after removing, because moving on in a dictionary enumeration after the
			// dictionary changed would throw.
			foreach (int key in dicSelectMaster.Keys) {
				RemoveCombatMaster(key);
				break;
			}
			GameObject herotoggle = TFGlobal.InstantiateUIObject (pfbSelectHeroToggle, masterFrameBox, lsMasterFramePos[0]);
			herotoggle.name = masterId.ToString ();
			herotoggle.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
			dicSelectMaster.Add (masterId, herotoggle);
			SetSelectMasterIconData (herotoggle, Singleton<TcpSelectHero>.instance.dicAllMaster [masterId]);

			UIToggle toggle = herotoggle.GetComponent<UIToggle> ();
			// The frame copy must not act as a grid toggle; clicking it instead removes the master
			// whose id is the clicked object's name.
			EventDelegate.Remove (toggle.onChange, SelectCurrentMaster);
			toggle.transform.Find ("CheckSprite").gameObject.SetActive(false);
			UIButton btn = herotoggle.GetComponent<UIButton> ();
			EventDelegate.Add (btn.onClick, delegate()
			{
				int key = int.Parse(UIButton.current.name);
				RemoveCombatMaster(key);
			});
		}

	}
	/// <summary>
	/// Destroys the frame copy and unchecks the grid toggle with the same name; ids that are not
	/// selected are ignored.
	/// </summary>
	private void RemoveCombatMaster(int masterId)
	{
		if (dicSelectMaster.ContainsKey (masterId)) {
			Destroy(dicSelectMaster[masterId]);
			dicSelectMaster.Remove(masterId);
			UIToggle toggle = MasterGrid.Find(masterId.ToString()).GetComponent<UIToggle>();
			toggle.value = false;
			toggle.Set(false);
			toggle.transform.Find ("CzSprite").gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// onChange handler for master grid toggles: checking adds the master, unchecking removes it.
	/// </summary>
	private void SelectCurrentMaster()
	{
		UIToggle temp = UIToggle.current;
		int key = int.Parse (temp.name);
		if (temp.value) {
			AddCombatMaster(key);
			temp.transform.Find ("CzSprite").gameObject.SetActive(true);
		}
		else {
			RemoveCombatMaster(key);
		}
	}
	/// <summary>
	/// With the hero slots full, disables the button of every unselected hero; below the limit,
	/// re-enables them. Entries with a null button are left alone.
	/// </summary>
	private void CheckButtonEnable()
	{
		if(dicSelectHeros.Count >= maxHeroCount)
		{
			foreach(SelectHeroButton item in dicHeroButton.Values)
			{
				if(null != item.button && !item.isSelect)
				{
					item.button.isEnabled = false;
				}
			}
		}
		else
		{
			foreach(SelectHeroButton item in dicHeroButton.Values)
			{
				if(null != item.button && !item.isSelect)
				{
					item.button.isEnabled = true;
				}
			}
		}
	}
	/// <summary>
	/// Builds the hero grid in the order that TFGlobal.BubbleSort leaves in lsTemp.
	/// </summary>
	private void InitAllHeroGrid()
	{
		dicSelectHeros.Clear ();
		List<SelectHeroData> lsTemp = new List<SelectHeroData> ();
		lsTemp.AddRange (Singleton<TcpSelectHero>.instance.dicAllHero.Values); 
		TFGlobal.BubbleSort (lsTemp);
		int len = Singleton<TcpSelectHero>.instance.dicAllHero.Count; 
		// Every SelectHeroButton entry is created first, because AddCheckHero in the next loop
		// reaches AddCombatHero, which indexes dicHeroButton and runs CheckButtonEnable over it.
		for (int i = 0; i < len; i++) {
			SelectHeroButton data = new SelectHeroButton();
			dicHeroButton.Add(lsTemp[i].heroId,data);
		}
		for (int i = 0; i < len; i++) {
			Vector3 pos = new Vector3(i % 4 * 125, i / 4 * -150);
			GameObject herotoggle = TFGlobal.InstantiateUIObject (pfbSelectHeroToggle, HeroGrid, pos);
			herotoggle.name = lsTemp[i].heroId.ToString();
			UIButton btn = herotoggle.GetComponent<UIButton>();
			UIToggle toggle = herotoggle.GetComponent<UIToggle> ();
			if(len > 12)
			{
				herotoggle.AddComponent<UIDragScrollView>();
			}
			EventDelegate.Add(toggle.onChange, SelectCurrentHero);
			dicHeroToggle.Add (lsTemp[i].heroId,toggle);
			if(combateType != CombatType.PKRiding)
			{
				SetSelectHeroIconData (herotoggle,lsTemp[i],DisplayType.Name);
				dicHeroButton[lsTemp[i].heroId].button = btn;
			}
			else
			{
				SetSelectHeroIconData (herotoggle,lsTemp[i],DisplayType.Hp);
				// A hero with 0 HP gets a disabled button that is not stored in dicHeroButton, so
				// CheckButtonEnable never re-enables it.
				int hp = Singleton<TcpSelectHero>.instance.dicAllHeroHpPercent[lsTemp[i].heroId];
				if( hp == 0)
				{
					btn.isEnabled = false;
				}
				else
				{
					dicHeroButton[lsTemp[i].heroId].button = btn;
				}
			}
			if (lsTemp [i].cz != 0) {
				AddCheckHero (toggle);
			}
		}
		// Applies the slot limit once, after the pre-selected heroes were added.
		CheckButtonEnable ();
	}
	/// <summary>
	/// Shows num % 5 stars, with a remainder of 0 counting as 5: num = 7 gives 2 and num = 10 gives
	/// 5, while num = 0 shows none. Copies of the template star are placed 15 units apart.
	/// </summary>
	private void SetHeroStar(GameObject target,int num)
	{
		if (num == 0) {
			return;
		}
		target.SetActive (true);
		string star = "star";
		int count = num % 5;
		count = count == 0? 5 : count;
		for (int i = 0; i < count; i++) {
			Vector3 pos = new Vector3 (i * 15, 0);
			GameObject obj = TFGlobal.InstantiateUIObject(target,target.transform.parent,pos);
			obj.GetComponent<UISprite>().spriteName = star;
		}
	}
	/// <summary>
	/// Same card setup as for masters, except that Hp cards replace the name with an HP bar from
	/// pfbHeroHeroBlood at the name label's position.
	/// </summary>
	private void SetSelectHeroIconData(GameObject herotoggle,SelectHeroData item,DisplayType display)
	{
		herotoggle.transform.Find ("Target/Profess").GetComponent<UISprite>().spriteName = "profess_" + item.occur;
		herotoggle.transform.Find ("Target/HeroBox").GetComponent<UISprite>().spriteName = "item_" + TFCharacter.GetSpriteColor(item.color);
		herotoggle.transform.Find("Target/LvSprite").GetComponent<UISprite>().spriteName = "mark_" + TFCharacter.GetSpriteColor (item.color);
		herotoggle.transform.Find ("LV").GetComponent<UILabel>().text = item.lv.ToString();
		GameObject star = herotoggle.transform.Find ("Star/star").gameObject;
		UILabel nameLabel = herotoggle.transform.Find ("NameLabel").GetComponent<UILabel> ();
		if (display == DisplayType.Hp) {
			UnityEngine.Object obj = pfbHeroHeroBlood;
			Vector3 pos = nameLabel.transform.localPosition;
			GameObject hp = TFGlobal.InstantiateUIObject(obj,nameLabel.transform.parent,pos);
			UISlider slider = hp.GetComponent<UISlider>();
			// The stored HP is a percent, e.g. 45 becomes a slider value of 0.45.
			float percent = Singleton<TcpSelectHero>.instance.dicAllHeroHpPercent[item.heroId] / 100.0f;
			slider.value = percent;
			// At zero HP, CzSprite is reused with the qijue sprite and moved to (0, 12).
			if(percent == 0.0f)
			{
				UISprite cz = herotoggle.transform.Find ("CzSprite").GetComponent<UISprite>();
				cz.gameObject.SetActive(true);
				cz.spriteName = "qijue";
				cz.MakePixelPerfect();
				cz.transform.localPosition = new Vector3(0,12,0);
			}
		} else if (display == DisplayType.Name) {
			nameLabel.text = item.heroName;
		}
		UITexture ticon = herotoggle.transform.Find ("Target/Texture").GetComponent<UITexture>();
		int heroiconid = item.heroId;
		TFResources.LoadImage ("Hero/Head/" + heroiconid, target => {
			if (null != target) {
				ticon.mainTexture = target as Texture;
				if (null != heroFrameBox) {
					Transform hero = heroFrameBox.Find (heroiconid.ToString ());
					if (null != hero) {
						UITexture tex = hero.Find ("Target/Texture").GetComponent<UITexture> ();
						if (null == tex.mainTexture) {
							tex.mainTexture = target as Texture;
						}
					}
				}
			}
		}, false);
		SetHeroStar (star, item.star);
	}
	/// <summary>
	/// Places a 0.7-scale copy of the hero card in slot dicSelectHeros.Count, so the count must
	/// stay below maxHeroCount; clicking the copy removes the hero.
	/// </summary>
	private void AddCombatHero(int heroIdId)
	{
		if (!dicSelectHeros.ContainsKey (heroIdId)) {
			int count = dicSelectHeros.Count;
			GameObject herotoggle = TFGlobal.InstantiateUIObject (pfbSelectHeroToggle, heroFrameBox, lsHeroFramePos[count]);
			herotoggle.name = heroIdId.ToString ();
			herotoggle.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
			dicSelectHeros.Add (heroIdId, herotoggle);
			SetSelectHeroIconData (herotoggle, Singleton<TcpSelectHero>.instance.dicAllHero [heroIdId],DisplayType.Name);

			UIToggle toggle = herotoggle.GetComponent<UIToggle> ();
			EventDelegate.Remove (toggle.onChange, SelectCurrentHero);
			toggle.transform.Find ("CheckSprite").gameObject.SetActive(false);
			UIButton btn = herotoggle.GetComponent<UIButton> ();
			EventDelegate.Add (btn.onClick, delegate()
			                   {
				int key = int.Parse(UIButton.current.name);
				RemoveCombatHero(key);
			});
			dicHeroButton[heroIdId].isSelect = true;
			// This hides the marker on the frame copy, not on the grid toggle.
			toggle.transform.Find ("CzSprite").gameObject.SetActive(false);
			CheckButtonEnable();
		}
	}
	/// <summary>
	/// After the removal, the remaining frames are packed into slots 0, 1, ... in the dictionary's
	/// enumeration order, and the button limits are refreshed.
	/// </summary>
	private void RemoveCombatHero(int heroId)
	{
		if (dicSelectHeros.ContainsKey (heroId)) {
			Destroy (dicSelectHeros [heroId]);
			dicSelectHeros.Remove (heroId);
			UIToggle toggle = HeroGrid.Find (heroId.ToString ()).GetComponent<UIToggle> ();
			toggle.value = false;
			toggle.Set(false);
			toggle.transform.Find ("CzSprite").gameObject.SetActive(false);
			int i = 0;
			foreach(GameObject item in dicSelectHeros.Values)
			{
				item.transform.localPosition = lsHeroFramePos[i];
				i++;
			}
			dicHeroButton[heroId].isSelect = false;
			CheckButtonEnable();
		}
	}
	/// <summary>
	/// onChange handler for hero grid toggles; a check that arrives while all slots are full is
	/// ignored.
	/// </summary>
	private void SelectCurrentHero()
	{
		UIToggle temp = UIToggle.current;
		int key = int.Parse (temp.name);
		if (temp.value) {
			if(dicSelectHeros.Count >= maxHeroCount)
			{
				return ;
			}
			AddCombatHero(key);
			temp.transform.Find ("CzSprite").gameObject.SetActive(true);
		} else {
			RemoveCombatHero(key);
		}
	}
	/// <summary>
	/// onChange handler for the two tabs. The checked tab resets the clip panel scroll, shows its
	/// grid, enables dragging only with at least 12 entries and gets the bright label colors, while
	/// the unchecked tab gets dimmed colors.
	/// </summary>
	private void SelectCurrentType()
	{
		UIToggle temp = UIToggle.current;
		if (temp.value) {
			clipPanel.transform.localPosition = orginPos;
			clipPanel.clipOffset = Vector2.zero;
			if(temp.name == "HeroToggle")
			{
				HeroGrid.gameObject.SetActive(true);
				MasterGrid.gameObject.SetActive(false);
				if(Singleton<TcpSelectHero>.instance.dicAllHero.Count < 12)
				{
					dragScrollView.enabled = false;
				}
				else
				{
					dragScrollView.enabled = true;
				}
			}
			else if(temp.name == "MasterToggle")
			{
				HeroGrid.gameObject.SetActive(false);
				MasterGrid.gameObject.SetActive(true);
				if(Singleton<TcpSelectHero>.instance.dicAllMaster.Count < 12)
				{
					dragScrollView.enabled = false;
				}
				else
				{
					dragScrollView.enabled = true;
				}
			}
			temp.transform.Find("Label").GetComponent<UILabel>().color = new Color(253/255.0f, 241/255.0f, 214/255.0f, 255/255.0f);
			temp.transform.Find("Label").GetComponent<UILabel>().effectColor = new Color(80/255.0f, 57/255.0f, 36/255.0f, 255/255.0f);
		} else {
			temp.transform.Find("Label").GetComponent<UILabel>().color = new Color(167/255.0f, 157/255.0f, 135/255.0f, 255/255.0f);
			temp.transform.Find("Label").GetComponent<UILabel>().effectColor = new Color(60/255.0f, 26/255.0f, 21/255.0f, 255/255.0f);
		}
	}


}
