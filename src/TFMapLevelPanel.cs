/*
 * Runs the campaign map and wave selection screen. On enable it caches UI references and loads
 * prefabs asynchronously. It then builds six chapter pages of ten map buttons each, and for the
 * chosen map it lays out the wave toggles, rewards, star boxes and the state of the elite button.
 * Per-map data lives in the TcpMapLevel singleton: it is snapshotted into dicMapData per map id
 * and restored on later visits, or requested with act_7001 on a first visit. Starting a fight
 * chains act_7003, the hero selection panel, act_7002 and then combat, while static fields carry
 * the selection and display strings past this panel's destruction.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TFMapLevelPanel : MonoBehaviour
{
    /// <summary>
    /// Pairs a map button's label with both of its star texts, so switching between normal and
    /// elite only swaps text without recomputing the totals.
    /// </summary>
    public struct MapStarData
    {
        public UILabel label;
        public string normalText;
        public string hardText;
    }

    //combatType 的取值: 1 普通, 2 精英
    public enum TFTCBattleType
    {
        Elite = 2,
    }

    public static int maxLevelWave;
    /// <summary>
    /// Zero-based index of the selected wave; adding 1 gives the monster_wave id used as the key
    /// for rewards, attack counts and the combat request.
    /// </summary>
    public static int curLevelWave;
    /// <summary>
    /// Zero-based map index across all chapters (chapter k, slot i is k*10+i). The server and the
    /// star dictionaries use curMapId + 1.
    /// </summary>
    public static int curMapId;
    /// <summary>
    /// 1 for normal and 2 for elite, as the enum comment states. It stays at its default until a
    /// toggle switches on, and SetMapStarLabel changes no label for any other value.
    /// </summary>
    public static int combatType;
    /// <summary>
    /// Wave id sent in act_7002. It is set only by RequestCombatData.
    /// </summary>
    public static int selectWave;

    /// <summary>
    /// These are static so they outlive this panel, which destroys itself on entering combat.
    /// SetNormalLevelLableText fills them for normal waves and RequestCombatData overwrites them
    /// for elite maps.
    /// </summary>
    public static string mapChapterIdStr;
    public static string mapChapterNameStr;
    public static string mapNameStr;
    public static string mapWaveStr;

    /// <summary>
    /// Cache of per-map snapshots keyed by zero-based map id. Dictionary.Add throws on a duplicate
    /// key, so each id may be stored only once. ClickMapToggle only requests, and so only caches,
    /// ids that are missing.
    /// </summary>
    private Dictionary<int, TcpMapLevel.SingleMapData> dicMapData = new Dictionary<int, TcpMapLevel.SingleMapData>();

    /// <summary>
    /// One parent transform per chapter page. Index 0 is the scene's Parent0 and the others are its
    /// clones.
    /// </summary>
    private Transform[] mapToggleParent;
    /// <summary>
    /// Sizes the page parents, the page dots and the scroll-value mapping. InitMapToggle has
    /// exactly six position lists, so this value must match them.
    /// </summary>
    private int chapterCount = 6;
    private UIScrollBar scrollBar;
    private UICenterOnChild centerChild;
    private UISprite[] pointSpots;

    private UITweener normalTween;
    private UITweener hardTween;

    private Transform LevelGrid;
    /// <summary>
    /// Stays null until the LevelToggle prefab load callback runs. InitLevelToggle instantiates
    /// from it.
    /// </summary>
    private Object pfbLevelToggle;

    private UIButton HardCombatButton;

    private UILabel[] normalLabels;
    private UIPanel normalRewardPanel;
    private Vector3 normalRewardPanelPos;
    private Transform normalPropGrid;
    private GameObject pfbItemBasic;

    private UIPanel hardRewardPanel;
    private Vector3 hardRewardPanelPos;
    private Transform hardPropGrid;
    private UILabel[] hardLabels;

    private GameObject BoxGrid;
    /// <summary>
    /// The three star boxes, indexed 0..2 for box numbers 1..3.
    /// </summary>
    private UIButton[] BoxButtons = new UIButton[3];
    private UISprite[] BoxSprites = new UISprite[3];
    /// <summary>
    /// One-based number of the box whose claim is in flight. ExplainRewardBox reads it when the
    /// reply arrives.
    /// </summary>
    private int boxIndex;
    private Object pfbLevelRewardBoxPanel;

    private TFSelectHeroPanel selectHeroPanel;

    /// <summary>
    /// Receives one entry per map button in creation order, 60 in all.
    /// </summary>
    private List<MapStarData> lsMapStarData = new List<MapStarData>();

    /// <summary>
    /// Stored in a field because the sweep completion callback subtracts it from the ticket count.
    /// </summary>
    private int sweepCount;
    /// <summary>
    /// Set by the label-text methods to the labels that show the sweep ticket count. The sweep
    /// callback writes both, so both setters must have run first.
    /// </summary>
    private UILabel sweepLabel1;
    private UILabel sweepLabel2;

    /// <summary>
    /// Last map shown. A click on the same map is ignored.
    /// </summary>
    private int preMapId = -1;

    #region mono behaviour

    public static TFMapLevelPanel instance = null;
    /// <summary>
    /// InitData runs first because every load callback below relies on the references it caches.
    /// Inside the MapToggle callback, InitMapChapter must precede InitMapToggle, which needs the
    /// page parents, centerChild and the page dots. The final snapshot runs synchronously and
    /// stores the singleton's current data under curMapId, before the prefab callbacks may have
    /// fired.
    /// </summary>
    void OnEnable()
    {
        instance = this;
        this.InitData();

        TFResources.LoadUIPrefabs("TCombat/MapToggle",
            (target) =>
            {
                InitMapChapter();
                InitMapToggle(target);
            },true);
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName",
           (target) =>
           {
               pfbItemBasic = target as GameObject;
           }, true);
        

        TFResources.LoadUIPrefabs("TCombat/LevelToggle",
            (target) =>
            {
                pfbLevelToggle = target;
                InitLevelToggle();
            }, true);

        TFResources.LoadUIPrefabs("TCombat/LevelRewardBoxPanel",
            (target) =>
            {
                pfbLevelRewardBoxPanel = target;
            }, true);

        this.CopySingleMapData();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Walks the configured maps, adding up each map's wave count, and returns the first map index
    /// whose running total exceeds levelWave. With two maps of 10 waves each, 9 gives 0 and 10
    /// gives 1. A wave beyond the last total falls through to 0.
    /// </summary>
    public static int GetMapId(int levelWave)
    {
        int countWave = 0;
        for (int i = 0; i < TFGameManager.instance.mapLevel.lsMapLevel.Count; i++)
        {
            countWave += TFGameManager.instance.mapLevel.lsMapLevel[i].wave_num;
            if (levelWave < countWave)
            {
                return i;
            }
        }
        return 0;
    }
    #endregion

    // actions ===============================================

    #region action

    void InitMapChapter()
    {
        // Each page after the first is a clone of Parent0 shifted 538 units right per page, so
        // page 3 (i = 2) sits at +1076. Textures are loaded by one-based page number ("map1" to
        // "map6").
        Transform trfPageGrid = TFGlobal.FindTransformInTargetChild(transform, "MapGrid");

        mapToggleParent = new Transform[chapterCount];
        GameObject parent = trfPageGrid.Find("Parent0").gameObject;
        mapToggleParent[0] = parent.transform;
        for (int i = 0; i < chapterCount; i++)
        {
            if (i != 0)
            {
                // backTexture1, backTexture2 and mapId are declared inside the loop, so each
                // asynchronous texture callback writes to its own page's textures.
                GameObject go = TFGlobal.InstantiateUIObject(parent, trfPageGrid, 1);
                go.transform.localPosition += new Vector3(538 * i, 0, 0);
                mapToggleParent[i] = go.transform;
            }
            UITexture backTexture1 = mapToggleParent[i].transform.Find("Texture1").GetComponent<UITexture>();
            int mapId = i + 1;
            TFResources.LoadUITexture("LevelLine/map" + mapId,
                (target) =>
                {
                    backTexture1.mainTexture = target as Texture;
                }, true);
            UITexture backTexture2 = mapToggleParent[i].transform.Find("Texture2").GetComponent<UITexture>();
            TFResources.LoadUITexture("LevelLine/xianlu" + mapId,
                (target) =>
                {
                    backTexture2.mainTexture = target as Texture;
                }, true);
        }
        


        // Recentres once the pages exist. InitMapToggle recentres again after filling them.
        centerChild = trfPageGrid.GetComponent<UICenterOnChild>();
        centerChild.Recenter();


        //浏览进度显示点
        pointSpots = new UISprite[chapterCount];
        // The page dots are clones of pointSpot0. UITable.Reposition lays them out after all are
        // added, and UpdateChapterName later highlights the current one.
        UITable table = TFGlobal.FindTransformInTargetChild(transform, "PagePoint").GetComponent<UITable>();
        GameObject goPointSpot0 = table.transform.Find("pointSpot0").gameObject;
        pointSpots[0] = goPointSpot0.GetComponent<UISprite>();
        for (int i = 1; i < chapterCount; i++)
        {
            GameObject pointSpot = TFGlobal.InstantiateUIObject(goPointSpot0, table.transform, 1);
            pointSpots[i] = pointSpot.GetComponent<UISprite>();
        }
        table.Reposition();
    }

    /// <summary>
    /// Stores the five per-map fields of the TcpMapLevel singleton under curMapId. It runs after
    /// the first enable and after each act_7001 reply, so it must follow the parse that filled the
    /// singleton.
    /// </summary>
    void CopySingleMapData()
    {
        TcpMapLevel.SingleMapData data = new TcpMapLevel.SingleMapData();
        data.lsMapWave = Singleton<TcpMapLevel>.instance.lsMapWave;
        data.waveAttack = Singleton<TcpMapLevel>.instance.waveAttack;
        data.waveStar = Singleton<TcpMapLevel>.instance.waveStar;
        data.rewardBox = Singleton<TcpMapLevel>.instance.rewardBox;
        data.dicRewardProp = Singleton<TcpMapLevel>.instance.dicRewardProp;

        dicMapData.Add(curMapId, data);
    }

    /// <summary>
    /// Writes a cached snapshot back into the singleton, because InitLevelToggle and the label
    /// methods read only the singleton.
    /// </summary>
    void SetSingleMapData(TcpMapLevel.SingleMapData mapdata)
    {
        Singleton<TcpMapLevel>.instance.lsMapWave = mapdata.lsMapWave;
        Singleton<TcpMapLevel>.instance.waveAttack = mapdata.waveAttack;
        Singleton<TcpMapLevel>.instance.waveStar = mapdata.waveStar;
        Singleton<TcpMapLevel>.instance.rewardBox = mapdata.rewardBox;
        Singleton<TcpMapLevel>.instance.dicRewardProp = mapdata.dicRewardProp;
    }

    /// <summary>
    /// Local positions of the ten map buttons on each page, keyed by page index 0..5. The last
    /// three pages share one layout. Each list needs ten entries because the loop indexes 0..9.
    /// </summary>
    void InitMapToggle(Object pfbMapToggle)
    {
        Dictionary<int, List<Vector3>> dicChapterPos = new Dictionary<int, List<Vector3>>();
        List<Vector3> lsPos1 = new List<Vector3>()
        {
            new Vector3(-172,-158,0),
            new Vector3(-4f,-157,0),
            new Vector3(204f,-80,0),
            new Vector3(185,43,0),
            new Vector3(50,5,0),
            new Vector3(-100,30,0),
            new Vector3(-193,108,0),
            new Vector3(-78,175,0),
            new Vector3(51,171,0),
            new Vector3(192,156,0)
        };
        List<Vector3> lsPos2 = new List<Vector3>()
        {
            new Vector3(-158,154,0),
            new Vector3(-181,-3,0),
            new Vector3(-151,-152,0),
            new Vector3(12,-154,0),
            new Vector3(-18,-9,0),
            new Vector3(-29,129,0),
            new Vector3(112f,158f,0),
            new Vector3(195,90,0),
            new Vector3(140,-30,0),
            new Vector3(192,-157,0)
        };
        List<Vector3> lsPos3 = new List<Vector3>()
        {
            new Vector3(-180f,-155,0),
            new Vector3(-191f,-10,0),
            new Vector3(-172,141,0),
            new Vector3(-46,159,0),
            new Vector3(66,76,0),
            new Vector3(-46,-21,0),
            new Vector3(23,-145,0),
            new Vector3(146,-145,0),
            new Vector3(198,6,0),
            new Vector3(186,156,0)
        };
        List<Vector3> lsPos4 = new List<Vector3>()
        {
            new Vector3(-184,142,0),
            new Vector3(-13,158,0),
            new Vector3(143,157,0),
            new Vector3(194,48,0),
            new Vector3(65,-5,0),
            new Vector3(-69,9,0),
            new Vector3(-181,-63,0),
            new Vector3(-66,-150,0),
            new Vector3(73,-154,0),
            new Vector3(195,-137,0)
        };
        List<Vector3> lsPos5 = new List<Vector3>()
        {
            new Vector3(-184,142,0),
            new Vector3(-13,158,0),
            new Vector3(143,157,0),
            new Vector3(194,48,0),
            new Vector3(65,-5,0),
            new Vector3(-69,9,0),
            new Vector3(-181,-63,0),
            new Vector3(-66,-150,0),
            new Vector3(73,-154,0),
            new Vector3(195,-137,0)
        };
        List<Vector3> lsPos6 = new List<Vector3>()
        {
            new Vector3(-184,142,0),
            new Vector3(-13,158,0),
            new Vector3(143,157,0),
            new Vector3(194,48,0),
            new Vector3(65,-5,0),
            new Vector3(-69,9,0),
            new Vector3(-181,-63,0),
            new Vector3(-66,-150,0),
            new Vector3(73,-154,0),
            new Vector3(195,-137,0)
        };
        dicChapterPos.Add(0, lsPos1);
        dicChapterPos.Add(1, lsPos2);
        dicChapterPos.Add(2, lsPos3);
        dicChapterPos.Add(3, lsPos4);
        dicChapterPos.Add(4, lsPos5);
        dicChapterPos.Add(5, lsPos6);

        int mapId = 0;
        for (int k = 0; k < chapterCount; k++)
        {
            for (int i = 0; i < 10; i++)
            {
                // For example, page k = 1 and slot i = 3 give mapId 13. The button is named "13",
                // and ClickMapToggle parses that name back.
                mapId = k * 10 + i;
                GameObject go = TFGlobal.InstantiateUIObject(pfbMapToggle, mapToggleParent[k],
                    dicChapterPos[k][i], 1.0f);
                go.AddComponent<UIDragScrollView>();

                go.name = mapId.ToString();
                UILabel levelLabel = go.transform.Find("Bottom/Label").GetComponent<UILabel>();

                // Each wave can earn three stars, so a map with 10 waves shows "x/30".
                int firstStarNum = TFGameManager.instance.mapLevel.lsMapLevel[mapId].wave_num * 3;
                string normalLevelStr = string.Empty;
                string hardLevelStr = string.Empty;

                UIButton tgbt = go.GetComponent<UIButton>();
                // A map counts as unlocked when its index is below the number of entries in
                // dicNormalStar, which is then read with the one-based key mapId + 1. With 3
                // entries, maps 0 to 2 are clickable and map 2 reads key 3, which assumes the keys
                // run 1..N. Locked buttons are disabled and show 0 stars.
                if (mapId < Singleton<TcpMapLevel>.instance.mapStar.dicNormalStar.Count)
                {
                    EventDelegate.Add(tgbt.onClick, ClickMapToggle);
                    normalLevelStr = Singleton<TcpMapLevel>.instance.mapStar.dicNormalStar[mapId + 1]
                            + "/" + firstStarNum;
                }
                else
                {
                    tgbt.isEnabled = false;
                    normalLevelStr = 0 + "/" + firstStarNum;
                }
                // Elite totals come from the hard-level config. A map without an elite star entry
                // shows 0 of that map's elite star total.
                if (Singleton<TcpMapLevel>.instance.mapStar.dicHardStar.ContainsKey(mapId + 1))
                {
                    hardLevelStr = Singleton<TcpMapLevel>.instance.mapStar.dicHardStar[mapId + 1]
                        + "/" + TFGameManager.instance.hardLevel.lsHardLevel[mapId].star;
                }
                else
                {
                    hardLevelStr = 0 + "/" + TFGameManager.instance.hardLevel.lsHardLevel[mapId].star;
                }

                MapStarData starData = new MapStarData();
                starData.label = levelLabel;
                starData.normalText = normalLevelStr;
                starData.hardText = hardLevelStr;
                lsMapStarData.Add(starData);

                UIToggle toggle = go.GetComponent<UIToggle>();
                // The fifth and tenth slots of every page are boss maps. They get the boss
                // sprites, and their bottom label is lowered by 16 units to fit.
                if (i == 4 || i == 9)
                {
                    UISprite backSprite = tgbt.tweenTarget.GetComponent<UISprite>();
                    backSprite.spriteName = "bos";
                    backSprite.MakePixelPerfect();

                    UISprite activeSprite = toggle.activeSprite.GetComponent<UISprite>();
                    activeSprite.spriteName = "bos";
                    activeSprite.MakePixelPerfect();

                    UISprite spriteParent = toggle.activeSprite.transform.Find("Sprite").GetComponent<UISprite>();
                    spriteParent.spriteName = "bossguangqia_click";
                    spriteParent.MakePixelPerfect();

                    go.transform.Find("Bottom").localPosition -= new Vector3(0, 16, 0);
                }                

                // Preselects the button of the map that is already open.
                if (mapId == curMapId)
                {
                    toggle.value = true;
                }
                toggle.transform.Find("Label").GetComponent<UILabel>().text
                    = TFGameManager.instance.mapLevel.lsMapLevel[mapId].map_name;
            }
        }

        // The scroll bar is created in code and attached as the map scroll view's horizontal bar.
        // Its onChange keeps the chapter title and page dots in step with the scroll.
        GameObject mapPanel = transform.Find("Left/MapLevel/MapPanel").gameObject;
        GameObject go2 = TFGlobal.CreateUIGameObject("scroll", mapPanel.transform.parent);
        scrollBar = go2.AddComponent<UIScrollBar>();
        scrollBar.fillDirection = UIProgressBar.FillDirection.BottomToTop;

        EventDelegate.Add(scrollBar.onChange, UpdateChapterName);
        mapPanel.GetComponent<UIScrollView>().horizontalScrollBar = scrollBar;
        // Maps the open map's chapter onto 0..1. For curMapId 23, the chapter is 3 and the value
        // is 2/5 = 0.4.
        int id = (curMapId/10) + 1;
        scrollBar.value = (float)(id -1) / (float)(chapterCount - 1);

        centerChild.Recenter();
    }

    /// <summary>
    /// Shows normal or elite star totals on every map button according to combatType.
    /// </summary>
    void SetMapStarLabel()
    {
        foreach(MapStarData data in lsMapStarData)
        {
            if (combatType == 1)
            {
                data.label.text = data.normalText;
            }
            else if (combatType == 2)
            {
                data.label.text = data.hardText;
            }
        }
    }

    private void UpdateChapterName()
    {
        // The inverse of the scroll mapping: 0.4 × 5 = 2, rounded and plus 1, gives chapter 3.
        // dicChapterName is keyed by that one-based chapter, and hardLabels[0] holds the chapter
        // header.
        int chapterId = Mathf.RoundToInt(scrollBar.value * (chapterCount - 1)) + 1;
        hardLabels[0].text = "第" + chapterId + "章-"
            + TFGameManager.instance.mapLevel.dicChapterName[chapterId];

        for (int i = 0; i < pointSpots.Length; i++)
        {
            if (chapterId - 1 == i)
            {
                pointSpots[i].spriteName = "fengyediand_dangqian";
            }
            else
            {
                pointSpots[i].spriteName = "fengyedian";
            }
        }
    }

    /// <summary>
    /// The button name is the zero-based map id. A cached map is restored and rebuilt at once.
    /// Otherwise act_7001 is sent and ExplainMapLevelData rebuilds when the reply arrives. preMapId
    /// is updated before the reply, so a repeated click on the same map sends no second request.
    /// </summary>
    void ClickMapToggle()
    {
        curMapId = int.Parse(UIButton.current.name);
        if (curMapId != preMapId)
        {
            if (dicMapData.ContainsKey(curMapId))
            {
                this.SetSingleMapData(dicMapData[curMapId]);
                this.InitLevelToggle();
            }
            else
            {
                //step1:request data
                Dictionary<string, object> protocal = new Dictionary<string, object>();
                protocal.Add("action", "act_7001");
                protocal.Add("mapId", curMapId + 1);

                ValteTra.RegisterReceiveEvent("act_7001", this.ExplainMapLevelData);
                ValteTra.SendData("act7", protocal);
            }
            preMapId = curMapId;
        }
    }

    /// <summary>
    /// Parses into the singleton first, rebuilds the wave grid from it, and only then snapshots it
    /// under curMapId.
    /// </summary>
    void ExplainMapLevelData(string data)
    {
        Singleton<TcpMapLevel>.instance.ExplainData(data);
        InitLevelToggle();

        this.CopySingleMapData();
    }

    /// <summary>
    /// Caches UI references and wires handlers. hardLabels[n] is the child "Label(n+1)" and
    /// normalLabels[n] is "nLabel(n+1)". All panel buttons share ClickMapLevelPanel, which branches
    /// on the button name.
    /// </summary>
    void InitData()
    {
        BoxGrid = transform.Find("Left/TypeButton/BoxGrid").gameObject;

        TFGlobal.SetPanelButtonClickEvent(gameObject, ClickMapLevelPanel);

        UIToggle normalToggle = TFGlobal.FindTransformInTargetChild(transform, "NormalToggle").GetComponent<UIToggle>();
        EventDelegate.Add(normalToggle.onChange, ToggleCombatType);
        UIToggle hardToggle = TFGlobal.FindTransformInTargetChild(transform, "HardToggle").GetComponent<UIToggle>();
        EventDelegate.Add(hardToggle.onChange, ToggleCombatType);

        normalTween = transform.Find("NormalPanel").GetComponent<TweenPosition>();
        hardTween = transform.Find("HardPanel").GetComponent<TweenPosition>();

        HardCombatButton = transform.Find("HardPanel/Button/dCombatButton").GetComponent<UIButton>();

        LevelGrid = TFGlobal.FindTransformInTargetChild(transform, "LevelGrid");

        normalPropGrid = transform.Find("NormalPanel/ClipPanel/PropGrid").transform;
        normalRewardPanel = normalPropGrid.parent.GetComponent<UIPanel>();
        normalRewardPanelPos = normalPropGrid.transform.parent.localPosition;

        hardPropGrid = transform.Find("HardPanel/ClipPanel/PropGrid").transform;
        hardRewardPanel = hardPropGrid.parent.GetComponent<UIPanel>();
        hardRewardPanelPos = hardPropGrid.transform.parent.localPosition;

        hardLabels = new UILabel[11];
        for (int i = 0; i < hardLabels.Length; i++)
        {
            hardLabels[i] = TFGlobal.FindTransformInTargetChild(transform, "Label" + (i + 1)).GetComponent<UILabel>();
        }
        normalLabels = new UILabel[6];
        for (int i = 0; i < normalLabels.Length; i++)
        {
            normalLabels[i] = TFGlobal.FindTransformInTargetChild(transform, "nLabel" + (i + 1)).GetComponent<UILabel>();
        }
        for (int i = 0; i < 3; i++)
        {
            BoxSprites[i] = transform.Find("Left/TypeButton/BoxGrid/RewardBox" + (i + 1) + "/Background").GetComponent<UISprite>();
            Transform trfRewardBox = TFGlobal.FindTransformInTargetChild(transform, "RewardBox" + (i + 1));
            UIButton backBox = trfRewardBox.GetComponent<UIButton>();
            // All three boxes share one handler, which recovers the box number from the button
            // name.
            EventDelegate.Add(backBox.onClick, ClickOpenRewardStarPanel);
            BoxButtons[i] = backBox;
        }

        // Marks the already-open map as current so clicking its button does not reload it.
        preMapId = curMapId;
    }

    /// <summary>
    /// Both mode toggles share this handler. Only the toggle that switches on acts, so turning one
    /// off does nothing.
    /// </summary>
    private void ToggleCombatType()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            if (toggle.name == "NormalToggle")
            {
                combatType = 1;
                normalTween.PlayForward();
                hardTween.PlayReverse();

                BoxGrid.SetActive(true);
                this.SetMapStarLabel();

            }
            else if (toggle.name == "HardToggle")
            {
                
                // While the tutorial manager exists and its guide wave is below 20, elite mode is
                // refused: the toggle is switched back off and combatType keeps its previous
                // value.
                if (null != TFGuideManager.instance && TFGuideManager.guideWave < 20)
                {
                    TFToast.Show("通关【钜鹿】后开启");
                    toggle.Set(false);
                    return;
                }
                combatType = 2;
                hardTween.PlayForward();
                normalTween.PlayReverse();

                // Star boxes belong to normal stars only, so they are hidden in elite mode.
                BoxGrid.SetActive(false);
                this.SetMapStarLabel();
            }

            
        }
    }

    void ClickMapLevelPanel()
    {
        string name = UIButton.current.name;
        if (name == "CloseButton")
        {
            // Closing destroys the panel and re-enables the scene behind it.
            Destroy(gameObject);
            XHScenePanelManager.instance.EnableFalseScene(true);
        }
        else if (name == "nButton1" || name == "dButton1")
        {
            RequestSweepCombat(1);
        }
        else if (name == "nButton2" || name == "dButton2")
        {
            if (combatType == 1)
            {
                RequestSweepCombat(10);
            }
            else
            {
                RequestSweepCombat(3);
            }
        }
        else if (name == "dCombatButton" || name == "nCombatButton")
        {
            if (name == "dCombatButton")
            {
                // An elite attempt needs enough stamina for the elite cost. Its attack count for
                // today, looked up by the elite monster_wave and treated as 0 if absent, must also
                // be below play_num.
                if (Singleton<TcpPlayerBaseData>.instance.act < TFGameManager.instance.hardLevel.lsHardLevel[curMapId].cost)
                {
                    TFToast.Show("体力不足,请充值!");
                    return;
                }
                else
                {
                    int monsterWave = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].monster_wave;
                    int num0 = Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack.ContainsKey(monsterWave) ?
                        Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack[monsterWave] : 0;
                    int num1 = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].play_num;
                    if (num0 >= num1)
                    {
                        TFToast.Show("攻打次数上线,请明日再来!");
                        return;
                    }
                }
                
            }
            else
            {
                if (Singleton<TcpPlayerBaseData>.instance.act < TFGameManager.instance.mapLevel.lsMapLevel[curMapId].cost)
                {
                    TFToast.Show("体力不足,请充值!");
                    return;
                }
            }

            // The panel is only made invisible, not destroyed, so the hero panel's close callback
            // can show it again.
            gameObject.GetComponent<UIPanel>().alpha = 0.0f;
            RequestAllHeroData();
        }
    }

    /// <summary>
    /// Enables the elite combat button only when three conditions hold. The map must have an elite
    /// star entry, and the selected wave must reach need_monster_wave: with a requirement of 10,
    /// curLevelWave 9 gives 10 &gt;= 10. The attack count stored under curMapId + 1 must also be
    /// absent or below play_num.
    /// </summary>
    void CheckDiffButtonState()
    {
        bool diffIsOpen = Singleton<TcpMapLevel>.instance.mapStar.dicHardStar.ContainsKey(curMapId + 1);
        
        bool wave2SNum = curLevelWave + 1 >= TFGameManager.instance.hardLevel.lsHardLevel[curMapId].need_monster_wave;

        bool attackNumEnable = false;
        if (!Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack.ContainsKey(curMapId + 1))
        {
            attackNumEnable = true;
        }
        else if (Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack[curMapId + 1] >= TFGameManager.instance.hardLevel.lsHardLevel[curMapId].play_num)
        {
            attackNumEnable = false;
        }
        else
        {
            attackNumEnable = true;
        }

        if (diffIsOpen && wave2SNum && attackNumEnable)
        {
            HardCombatButton.isEnabled = true;
        }
        else
        {
            HardCombatButton.isEnabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the wave grid for curMapId, one toggle per configured wave. Star keys are gathered
    /// and sorted with TFGlobal.BubbleSort, and the first element is taken as the first wave's id.
    /// An empty star dictionary makes lsRecord[0] throw, and no unlocked wave makes lsToggle[0]
    /// throw.
    /// </summary>
    void InitLevelToggle()
    {
        bool isMatchLevel = false;
        List<UIToggle> lsToggle = new List<UIToggle>();

        TcpMapLevel.MapWave curLevel = CurrentMapWave();
        TFGlobal.ClearChildObject(LevelGrid);
        int levelCount = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num;
        //第一波的下标
        List<int> lsRecord = new List<int>();
        foreach (int key in Singleton<TcpMapLevel>.instance.waveStar.dicNormalStar.Keys)
        {
            lsRecord.Add(key);
        }
        TFGlobal.BubbleSort(lsRecord, 1);
        int firstIndex = lsRecord[0];

        for (int i = 0; i < levelCount; i++)
        {
            GameObject go = TFGlobal.InstantiateUIObject(pfbLevelToggle, LevelGrid, 1.0f);
            // Toggles are named with wave ids from firstIndex onward. ToggleCurrentLevel subtracts
            // 1 to get curLevelWave, so firstIndex 11 and i = 2 give "13" and then 12.
            go.name = (firstIndex + i).ToString();
            // Five toggles per row, 72 units apart, with rows 100 units lower. For example, i = 7
            // goes to (144, -100).
            Vector3 pos = new Vector3((i % 5) * 72, (i / 5) * (-100), 0);
            go.transform.localPosition = pos;
            UILabel levelLabel = go.transform.Find("Label").GetComponent<UILabel>();
            levelLabel.text = (i + 1).ToString();

            UIButton tgbt = go.GetComponent<UIButton>();
            // Waves with a star record are treated as the unlocked prefix of the map. Their star
            // count is read through the sorted key at the same position.
            if (i < Singleton<TcpMapLevel>.instance.waveStar.dicNormalStar.Count)
            {
                Transform trfStar = go.transform.Find("Star");
                trfStar.gameObject.SetActive(true);
                int starNum = Singleton<TcpMapLevel>.instance.waveStar.dicNormalStar[lsRecord[i]];
                SetWaveStar(trfStar, starNum);

                UIToggle toggle = go.GetComponent<UIToggle>();
                EventDelegate.Add(toggle.onChange,ToggleCurrentLevel);
                lsToggle.Add(toggle);

                // show_wave is the one-based position within the map. Switching a toggle on is
                // meant to fill the normal-side rewards and labels through ToggleCurrentLevel.
                // When no wave matches, the first toggle is chosen instead.
                if (i == curLevel.show_wave - 1)
                {
                    toggle.value = true;
                    isMatchLevel = true;
                }
            }
            else
            {
                tgbt.isEnabled = false;
                tgbt.transform.Find("enable").gameObject.SetActive(true);
                levelLabel.gameObject.SetActive(false);
            }
            // lsMapWave must hold at least wave_num entries. A locked boss wave gets the darker
            // "bossan" sprite, and boss waves hide their number label.
            if (Singleton<TcpMapLevel>.instance.lsMapWave[i].isBoss)
            {
                GameObject goBoss = go.transform.Find("Boss").gameObject;
                goBoss.SetActive(true);
                if (i >= Singleton<TcpMapLevel>.instance.waveStar.dicNormalStar.Count)
                {
                    goBoss.GetComponent<UISprite>().spriteName = "bossan";
                }
                levelLabel.gameObject.SetActive(false);
            }
        }
        if (!isMatchLevel)
        {
            lsToggle[0].value = true;
        }
        // After the grid is built, the elite labels and rewards, the star boxes and the elite
        // button state are refreshed for the same map.
        SetHardLevelLabelText();
        InitHardCombatReward();

        CheckRewardBox();

        CheckDiffButtonState();
    }

    /// <summary>
    /// Fills the elite panel: map name, stars, advised power, cost and today's attacks (looked up
    /// by the elite monster_wave). It also shows the sweep ticket count sdq and keeps that label
    /// for the sweep callback.
    /// </summary>
    void SetHardLevelLabelText()
    {
        int num0 = 0;
        if (Singleton<TcpMapLevel>.instance.mapStar.dicHardStar.ContainsKey(curMapId + 1))
        {
            num0 = Singleton<TcpMapLevel>.instance.mapStar.dicHardStar[curMapId + 1];
        }
        
        hardLabels[1].text = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].map_name;
        hardLabels[3].text = num0 + "/" + TFGameManager.instance.hardLevel.lsHardLevel[curMapId].star;
        hardLabels[4].text = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].advise_power.ToString();
        hardLabels[7].text = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].cost.ToString();
        int monsterWave = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].monster_wave;
        int num1 = Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack.ContainsKey(monsterWave) ? 
            Singleton<TcpMapLevel>.instance.waveAttack.dicHardAttack[monsterWave] : 0;
        hardLabels[8].text = num1 + "/" + TFGameManager.instance.hardLevel.lsHardLevel[curMapId].play_num;
        hardLabels[9].text = Singleton<TcpMapLevel>.instance.sdq.ToString();
        sweepLabel2 = hardLabels[9];
        hardLabels[10].text = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].map_name + "精英";
    }

    /// <summary>
    /// Fills the normal panel for the selected wave and sets the static display strings used after
    /// entering combat. A play_num of 0 means no daily limit. Otherwise the count is looked up by
    /// show_wave and defaults to 0.
    /// </summary>
    void SetNormalLevelLableText()
    {
        TcpMapLevel.MapWave curlevel = CurrentMapWave(); 
        mapChapterIdStr = "第" + TFGameManager.instance.mapLevel.lsMapLevel[curMapId].chapters_id + "章";
        mapChapterNameStr = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].chapters;
        mapNameStr = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].map_name;
        mapWaveStr = "第" + curlevel.show_wave + "波";
        normalLabels[2].text = curlevel.advise_power.ToString();
        if (curlevel.play_num == 0)
        {
            normalLabels[3].text = "无限制";
        }
        else
        {
            int num = 0;
            if (Singleton<TcpMapLevel>.instance.waveAttack.dicNormalAttack.ContainsKey(curlevel.show_wave))
            {
                num = Singleton<TcpMapLevel>.instance.waveAttack.dicNormalAttack[curlevel.show_wave];
            }
            normalLabels[3].text = num + "/" + curlevel.play_num;
        }
        
        normalLabels[4].text = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].cost.ToString();
        normalLabels[5].text = Singleton<TcpMapLevel>.instance.sdq.ToString();
        sweepLabel1 = normalLabels[5];
    }

    void SetRewardBoxData()
    {
        int firstStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * 3;
        int normalStarNum = Singleton<TcpMapLevel>.instance.mapStar.dicNormalStar[curMapId + 1];
        hardLabels[2].text = normalStarNum + "/" + firstStarNum;
    }

    /// <summary>
    /// Builds the elite reward preview. DIAMOND amounts add into goldNum, shown in hardLabels[5],
    /// and GOLD amounts add into diamondNum, shown in hardLabels[6]. ITEM entries are skipped and
    /// other props are kept once per itemId, with count reset to 0. The clip panel is moved back to
    /// its stored origin so a previous scroll does not carry over.
    /// </summary>
    void InitHardCombatReward()
    {
        int goldNum = 0;
        int diamondNum = 0;
        TFGlobal.ClearChildObject(hardPropGrid);
        List<XHItemSingle> lsProp = new List<XHItemSingle>();
        foreach (RewardProp prop in TFGameManager.instance.hardLevel.lsHardLevel[curMapId].lsRewarProp)
        {
            if (prop.propType == XHItemType.DIAMOND)
            {
                goldNum += prop.baseNum;
            }
            else if (prop.propType == XHItemType.GOLD)
            {
                diamondNum += prop.baseNum;
            }
            else
            {
                if (prop.propType == XHItemType.ITEM)
                {
                    continue;
                }
                bool isIntroduce = false;
                XHItemSingle item = TFDataHelper.ParseItemSingle(prop);
                item.count = 0;
                foreach (XHItemSingle propSingle in lsProp)
                {
                    if (propSingle.itemId == item.itemId)
                    {
                        isIntroduce = true;
                        break;
                    }
                }
                if (!isIntroduce)
                {
                    lsProp.Add(item);
                }

            }
        }
        hardRewardPanel.transform.localPosition = hardRewardPanelPos;
        hardRewardPanel.clipOffset = Vector3.zero;

        XHUIFillFunction.FillHasReward(lsProp, Vector3.zero, 60, hardPropGrid, pfbItemBasic,
            new Vector3(0.5f, 0.5f, 1), null, false);

        hardLabels[5].text = goldNum.ToString();
        hardLabels[6].text = diamondNum.ToString();
       
    }

    /// <summary>
    /// The normal-mode counterpart for the selected wave, keyed by wave id curLevelWave + 1. A wave
    /// missing from dicRewardProp throws. Unlike the elite list, item counts are left as parsed.
    /// </summary>
    void InitNormalCombaReward()
    {
        int goldNum = 0;
        int diamondNum = 0;
        TFGlobal.ClearChildObject(normalPropGrid);
        List<XHItemSingle> lsProp = new List<XHItemSingle>();
        foreach (RewardProp prop in Singleton<TcpMapLevel>.instance.dicRewardProp[curLevelWave + 1])
        {
            if (prop.propType == XHItemType.DIAMOND)
            {
                goldNum += prop.baseNum;
            }
            else if (prop.propType == XHItemType.GOLD)
            {
                diamondNum += prop.baseNum;
            }
            else
            {
                if (prop.propType == XHItemType.ITEM)
                {
                    continue;
                }
                bool isIntroduce = false;
                XHItemSingle item = TFDataHelper.ParseItemSingle(prop);
                foreach (XHItemSingle propSingle in lsProp)
                {
                    if (propSingle.itemId == item.itemId)
                    {
                        isIntroduce = true;
                        break;
                    }
                }
                if (!isIntroduce)
                {
                    lsProp.Add(item);
                }
                
            }
        }
        normalRewardPanel.transform.localPosition = normalRewardPanelPos;
        normalRewardPanel.clipOffset = Vector3.zero;
        XHUIFillFunction.FillHasReward(lsProp, Vector3.zero, 60, normalPropGrid, pfbItemBasic,
            new Vector3(0.5f, 0.5f, 1), null, false);
        normalLabels[0].text = goldNum.ToString();
        normalLabels[1].text = diamondNum.ToString();
       
    }

    /// <summary>
    /// Sets the first num star sprites under target, inactive ones included, to the lit sprite. A
    /// num larger than the sprite count throws. Toggles are freshly instantiated on every rebuild,
    /// so no earlier state needs clearing.
    /// </summary>
    void SetWaveStar(Transform target,int num)
    {
        UISprite[] lsStar = target.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < num; i++)
        {
            lsStar[i].spriteName = "star";
        }
    }

    /// <summary>
    /// Computes all three box states, hides every box and its light, then walks the boxes in order.
    /// It shows only the first box that is unearned (0) or claimable (2), or the last box when all
    /// are claimed, and writes a progress label into hardLabels[2]. For example, with 10 waves, 15
    /// stars and box 1 claimed: box 1 is state 1 and skipped, and box 2 is state 0, shown closed
    /// with "15/20".
    /// </summary>
    void CheckRewardBox()
    {
        Dictionary<int, int> dicNum = new Dictionary<int, int>();
        for (int i = 0; i < BoxSprites.Length; i++)
        {
            int rewardNum = CheckRewardBoxState(i + 1);
            dicNum.Add(i + 1, rewardNum);
            BoxButtons[i].gameObject.SetActive(false);
            BoxSprites[i].transform.Find("RewardLight").gameObject.SetActive(false);
        }
        for (int i = 0; i < dicNum.Count; i++)
        {
            int num = dicNum[i + 1];
            if (num == 0)
            {
                BoxSprites[i].spriteName = "box1";
                BoxSprites[i].transform.Find("RewardLight").gameObject.SetActive(false);
                BoxSprites[i].MakePixelPerfect();
                BoxButtons[i].gameObject.SetActive(true);

                int firstStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * (i + 1);
                int normalStarNum = Singleton<TcpMapLevel>.instance.mapStar.dicNormalStar[curMapId + 1];
                hardLabels[2].text = normalStarNum + "/" + firstStarNum;
                break;
            }
            else if (num == 1)
            {
                BoxSprites[i].spriteName = "box3";
                BoxSprites[i].transform.Find("RewardLight").gameObject.SetActive(false);
                BoxSprites[i].MakePixelPerfect();
                if (i == dicNum.Count - 1)
                {
                    BoxButtons[i].gameObject.SetActive(true);

                    int firstStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * (i + 1);
                    int normalStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * (i + 1);
                    hardLabels[2].text = normalStarNum + "/" + firstStarNum;
                    break;
                }
            }
            else if (num == 2)
            {
                BoxSprites[i].spriteName = "box2";
                BoxSprites[i].transform.Find("RewardLight").gameObject.SetActive(true);
                BoxSprites[i].MakePixelPerfect();
                BoxButtons[i].gameObject.SetActive(true);

                int firstStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * (i + 1);
                int normalStarNum = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * (i + 1);
                hardLabels[2].text = normalStarNum + "/" + firstStarNum;
                break;
            }          
        }
    }

    /// <summary>
    /// 0 不能领取|1 已经领取|2 可领取
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    int CheckRewardBoxState(int index)
    {
        int isReward = 0;
        if (Singleton<TcpMapLevel>.instance.mapStar.dicNormalStar[curMapId + 1] <
            TFGameManager.instance.mapLevel.lsMapLevel[curMapId].wave_num * index)
        {
            isReward = 0;
        }
        else
        {
            bool isGet = false;
            //是否已经领取这个奖励
            for (int i = 0; i < Singleton<TcpMapLevel>.instance.rewardBox.lsNormalRewardBox.Count; i++)
            {
                if (Singleton<TcpMapLevel>.instance.rewardBox.lsNormalRewardBox[i] == index)
                {
                    isGet = true;
                    break;
                }
                else
                {
                    isGet = false;
                }
            }
            if (isGet)
            {
                isReward = 1;
            }
            else
            {
                isReward = 2;
            }
        }
        return isReward;
    }

    void ClickOpenRewardStarPanel()
    {
        UIButton backButton = UIButton.current;
        // Skips the nine characters of "RewardBox" to read the box number, so "RewardBox2" gives
        // 2. The state is recomputed at click time.
        int index = int.Parse(backButton.name.Substring(9));
        int rewardState = CheckRewardBoxState(index);
        if (rewardState == 0)
        {
            TFToast.Show("条件还没达到");
            return;
        }
        else if (rewardState == 1)
        {
            TFToast.Show("已经领取过");
            return;
        }
        else if (rewardState == 2)
        {
            boxIndex = index;
            RequestGetRewardBox();
        }
    }

    void RequestGetRewardBox()
    {
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("action", "act_7007");
        sendData.Add("mapId", curMapId + 1);
        sendData.Add("num", boxIndex);

        // During guide wave 4 the request also carries the tutorial step.
        if (TFGuideManager.guideWave == 4)
        {
            TFGuideManager.instance.AddGuideStep(sendData, "4-0.0");
        }

        ValteTra.RegisterReceiveEvent("act_7007", ExplainRewardBox);
        ValteTra.SendData("act7", sendData);

    }

    void ExplainRewardBox(string data)
    {
        Singleton<TcpRewardBox>.instance.ExplainData(data);
        // The claim is recorded locally so CheckRewardBox can advance to the next box without
        // refetching map data. The reward popup then opens over this panel.
        Singleton<TcpMapLevel>.instance.rewardBox.lsNormalRewardBox.Add(boxIndex);
        this.CheckRewardBox();
        TFGlobal.InstantiateUIObject(pfbLevelRewardBoxPanel, transform, 1f).AddComponent<TFRewardBoxPanel>();
    }


    /// <summary>
    /// Acts only when a wave toggle switches on. The toggle name minus 1 becomes curLevelWave, and
    /// the rewards and labels are then refilled for that wave.
    /// </summary>
    void ToggleCurrentLevel()
    {
        UIToggle toggle = UIToggle.current;
        if (toggle.value)
        {
            curLevelWave = int.Parse(UIToggle.current.name) - 1;
            InitNormalCombaReward();
            SetNormalLevelLableText();
        }
    }

    /// <summary>
    /// Returns the wave whose monster_wave equals curLevelWave + 1, or a newly constructed MapWave
    /// when none matches.
    /// </summary>
    TcpMapLevel.MapWave CurrentMapWave()
    {
        TcpMapLevel.MapWave mapWave = new TcpMapLevel.MapWave();
        foreach (TcpMapLevel.MapWave tmp in Singleton<TcpMapLevel>.instance.lsMapWave)
        {
            if (tmp.monster_wave == curLevelWave + 1)
            {
                mapWave = tmp;
                break;
            }
        }
        return mapWave;
    }

    /// <summary>
    /// Sends the difficulty and the one-based map id. The reply continues in ExplainAllHeroData.
    /// </summary>
    void RequestAllHeroData()
    {
        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("diff", combatType);
        sendData.Add("mapId", curMapId + 1);
        sendData.Add("action", "act_7003");
        ValteTra.RegisterReceiveEvent("act_7003", ExplainAllHeroData);
        ValteTra.SendData("act7", sendData);
    }

    /// <summary>
    /// Opens the hero selection panel. Continuing there calls RequestCombatData, and closing it
    /// makes this panel visible again.
    /// </summary>
    void ExplainAllHeroData(string data)
    {
        Singleton<TcpSelectHero>.instance.ExplainData(data);

        LoaderInfo.CallBack lcb = (target) =>
        {
            selectHeroPanel = TFGlobal.InstantiateUIObject(target, 1.0f).AddComponent<TFSelectHeroPanel>();
            selectHeroPanel.continueCallback = RequestCombatData;
            selectHeroPanel.closeCallBack = () =>
            {
                gameObject.GetComponent<UIPanel>().alpha = 1.0f;
            };
            selectHeroPanel.combateType = TFSelectHeroPanel.CombatType.TC;
        };
        TFResources.LoadUIPrefabs("TCombat/SelectHeroPanel", lcb, true);
    }

    void RequestCombatData()
    {
        // Master ids come first, followed by hero ids.
        List<int> selectId = new List<int>();
        selectId.AddRange(selectHeroPanel.lsSelectMasterId);
        selectId.AddRange(selectHeroPanel.lsSelectHeroId);

        // A normal fight sends the selected wave id. An elite fight sends the map's elite
        // monster_wave and replaces the display strings with the elite map name.
        if (combatType == 1)
        {
            selectWave = curLevelWave + 1;
        }
        else if (combatType == 2)
        {          
            HardLevel curLevel = TFGameManager.instance.hardLevel.lsHardLevel[curMapId]; 
            selectWave = curLevel.monster_wave;


            mapChapterIdStr = "第" + TFGameManager.instance.mapLevel.lsMapLevel[curMapId].chapters_id + "章";
            mapChapterNameStr = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].chapters;
            mapNameStr = TFGameManager.instance.mapLevel.lsMapLevel[curMapId].map_name + "精英";
        }

        Dictionary<string, object> sendData = new Dictionary<string, object>();
        sendData.Add("diff", combatType);
        sendData.Add("wave", selectWave);
        sendData.Add("action", "act_7002");
        sendData.Add("hidLt", selectId); 
        ValteTra.RegisterReceiveEvent("act_7002", ExplainCombatData);
        ValteTra.SendData("act7", sendData);
    }

    void ExplainCombatData(string data)
    {
        // The same reply is parsed by both the monster and hero singletons before combat starts.
        Singleton<TcpMonster>.instance.ExplainData(data);
        Singleton<TcpTCHero>.instance.ExplainData(data);
       
        TFTCManager.tcCombatType = TFTCManager.TCCombatType.Normal;
        TFGameManager.instance.EnterTCCombatState();

        TFMainSceneManager.instance.ClearMainUI();

        // Both panels are destroyed once combat is entered. Only the statics set earlier remain
        // for the combat scene.
        Destroy(selectHeroPanel.gameObject);
        Destroy(gameObject);

        if (null != TFGuideManager.instance)
        {
            TFGuideManager.instance.ExplainExterHeroData();
        }
    }

    /// <summary>
    /// Uses the same wave id rule as combat. The completion callback deducts the sweep count from
    /// the local ticket total, updates both ticket labels and makes the panel visible again. Both
    /// labels must already have been set by the panel's label methods.
    /// </summary>
    public void RequestSweepCombat(int count)
    {        
        int waveId = 0;
        if (combatType == 1)
        {
            waveId = curLevelWave + 1;
        }
        else
        {
            waveId = TFGameManager.instance.hardLevel.lsHardLevel[curMapId].monster_wave;
        }
        sweepCount = count;
        TFMainSceneManager.instance.RequestSweepCombat(count, Singleton<TcpMapLevel>.instance.sdq,
            combatType, waveId, () =>
            {
                Singleton<TcpMapLevel>.instance.sdq -= sweepCount;
                sweepLabel1.text = Singleton<TcpMapLevel>.instance.sdq.ToString();
                sweepLabel2.text = Singleton<TcpMapLevel>.instance.sdq.ToString();
                gameObject.GetComponent<UIPanel>().alpha = 1.0f; ;
            });
    }
    #endregion
}
