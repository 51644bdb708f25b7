/*
 * Runs a wave-based combat screen in two phases: a formation phase where heroes from an icon tray
 * are placed on map points, and a combat phase where three energy-priced master skills are cast.
 * Each formation edit is sent to the server as a form of point-to-hero entries, and hero objects
 * are placed or removed only in the reply handler; dicHeroPosData holds the layout and
 * dicHeroIconButton holds the icons of unplaced heroes. Start loads prefabs, then InitData builds
 * every panel, and the global UICamera.onPress hook closes popups and arms or releases skills. The
 * SKillEnergy setter drives the energy bar and skill buttons, and the result panels lead back to
 * the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// One instance per combat scene: Awake publishes it through the static instance field and
/// OnDestroy clears it.
/// </summary>
public class TFTCCombatPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside a live combat scene.
    /// </summary>
    public static TFTCCombatPanel instance;

    /// <summary>
    /// The four prefabs below are filled by load callbacks in Start; InitData and the methods it
    /// calls instantiate pfbAccreditHero, pfbAttackAreaPanel and pfbAccreditHeroButton, so those
    /// loads must have assigned them first.
    /// </summary>
    private Object pfbAccreditHeroButton;
    private Object pfbAccreditHero;
    private Object pfbAttackAreaPanel;
    private Object pfbStartTCPanel;

    private GameObject EmbattlePanel;
    private Transform HeroIconGrid;
    private UILabel mapLabel;
    private UILabel omitLabel;
    private UISprite quickSprite;

    private TFAutoSpriteSize AccreditHeroPanel;
    private UILabel heroAttributeLabel;
    private UISprite tipDirSprite;
    private UIButton accreditButton;
    /// <summary>
    /// Icon buttons of heroes that are not on the field, keyed by hero id; an entry is destroyed
    /// and removed when its hero is placed and recreated by DeleteHero when the hero is taken off.
    /// </summary>
    private Dictionary<int, GameObject> dicHeroIconButton = new Dictionary<int, GameObject>();
    private TweenPosition heroIconTween;
    /// <summary>
    /// Scale tween of the attack-range popup; played forward to show it and in reverse to hide it
    /// rather than toggling the object.
    /// </summary>
    private TweenScale AttackAreaPanel;
    private UITexture atkAreaTexture;

    private GameObject combatButtonFire;

    private GameObject harmTip;

    private GameObject ResultPanel;

    private GameObject MonsterInfoPanel;

    public GameObject CombatPanel { get; private set; }

    /// <summary>
    /// Runtime state of one skill button; isCding stays true from the cast until the cooldown mask
    /// tween finishes, and CheckSkillButtonAction leaves such a button alone.
    /// </summary>
    public struct SkillButtonData
    {
        public UIButton skillButton;

        public XHTowerSkill skillData;

        public bool isCding;
    }

    /// <summary>
    /// Three entries built in InitSkillButton; index i matches the object name "skill"+i and
    /// selectSkillId i+1, with index 0 being the big skill.
    /// </summary>
    private SkillButtonData[] skillButtons;

    /// <summary>
    /// 0 means no skill selected; 1, 2 and 3 map to skillButtons[0], [1] and [2].
    /// </summary>
    private int selectSkillId = 0;

    public bool isSelectSkill = false;

    private GameObject SelectSkill;
    private Object pfbBigSkill;

    /// <summary>
    /// Target of skill 3, chosen by IsClickHero on press and read by ReleaseSelectSkill and
    /// SetHeroBig.
    /// </summary>
    public TFTCHero clickSelectHero;

    /// <summary>
    /// Set on press by IsClickHero or IsClickGround and checked on release for skills 2 and 3;
    /// SetSkillSelectState clears it.
    /// </summary>
    public bool canRelease = false;
    private UISlider skillEnergySlider;
    private int skillEnergy = 0;
    private UILabel skillEnergyLabel;

    /// <summary>
    /// The point last clicked in ClickHeroPointSign; the accredit, info and delete flows all act on
    /// this point and the hero id held beside it.
    /// </summary>
    private TFTCManager.HeroPointData curSelectPointData;
    private int curSelectPointId;
    private int curSelectHeroId;

    /// <summary>
    /// Game speed multiplier, cycled between 1 and 2 by the quick button and copied into
    /// Time.timeScale there.
    /// </summary>
    private int quickTimes = 1;
    public int QuickTimes
    {
        get { return quickTimes; }
        private set
        {
            quickTimes = value;
            // The setter also swaps the quick button sprite, so quickSprite must be found before
            // the first assignment; InitData finds it on the line before setting 1.
            quickSprite.spriteName = "jiansu" + QuickTimes;
        }
    }

    /// <summary>
    /// Combat heroes in the order TFGlobal.BubbleSort leaves them; it decides both the tray order
    /// of icons and which heroes auto-placement puts on which point.
    /// </summary>
    private List<TCHeroData> lsBubbleHeroData = new List<TCHeroData>();
    /// <summary>
    /// Point index (0-based) to hero id for the current formation; the form sent to the server uses
    /// the index plus 1 as key.
    /// </summary>
    private Dictionary<int, int> dicHeroPosData = new Dictionary<int, int>();
    /// <summary>
    /// Master id stored under key 0 and added to every form unshifted, so it never collides with
    /// hero keys, which start at 1.
    /// </summary>
    private Dictionary<int, int> dicMasterPosData = new Dictionary<int, int>();

    /// <summary>
    /// Layout proposed by the last auto-embattle request; it becomes dicHeroPosData only when the
    /// server replies.
    /// </summary>
    private Dictionary<int, int> dicAutoCreateData = new Dictionary<int, int>();
    /// <summary>
    /// Extra camera made in Create2DEffect; it is not a child of this panel, so OnDestroy destroys
    /// it explicitly.
    /// </summary>
    private Camera effectCamera;

    /// <summary>
    /// Energy for casting skills, capped at 50; every set, including setting the same value,
    /// refreshes the bar and the skill buttons.
    /// </summary>
    public int SKillEnergy
    {
        get { return skillEnergy; }
        set
        {
            skillEnergy = value;
            // Clamped to 0..50, so 45 plus a gain of 10 stores 50 and spending more than the
            // current amount stores 0.
            skillEnergy = Mathf.Clamp(skillEnergy, 0, 50);
            ChangeEnergyEvent();
        }
    }
    private GameObject quickButton;
    private GameObject pauseButton;
    private GameObject oneKeyButton;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
        // UICamera.onPress is a static event, so the handler must be removed here or it would keep
        // firing into this destroyed panel.
        UICamera.onPress -= CheckPressEvent;
        if (null != effectCamera) Destroy(effectCamera.gameObject);
    }

    private void Start()
    {
        // Each load only stores the prefab; it is instantiated later by InitData or at the moment
        // it is needed.
        TFResources.LoadUIPrefabs("TCombat/SelectHeroToggle", target =>
        {
            pfbAccreditHeroButton = target;
        });

        TFResources.LoadUIPrefabs("TCombat/AccreditHero", target =>
        {
            pfbAccreditHero = target;
        });

        TFResources.LoadUIPrefabs("TCombat/AttackAreaPanel", target =>
        {
            pfbAttackAreaPanel = target;
        });

        TFResources.LoadUIPrefabs("TCombat/BigSkill", target =>
        {
            pfbBigSkill = target;
        });

        TFResources.LoadUIPrefabs("TCombat/StartTCPanel", target =>
        {
            pfbStartTCPanel = target;
        });
        // Runs right after the load calls and instantiates pfbAccreditHero and pfbAttackAreaPanel,
        // so those prefabs must already be assigned when it starts.
        InitData();

        // The guide hook runs after all panels exist, since guide steps call the
        // SetHide/SetDisplay methods that touch skill and top-bar buttons.
        if (null != TFGuideManager.instance)
        {
            TFGuideManager.instance.ExcuteTCCombatBeforeGuide();
        }
    }

    //初始化准备界面数据
    private void InitData()
    {
        // Registered once here and removed in OnDestroy; it closes popups on outside presses and
        // handles skill arming and release.
        UICamera.onPress += CheckPressEvent;
        TFGlobal.SetPanelButtonClickEvent(gameObject, ClickTCCombatPanelButton);
        EmbattlePanel = transform.Find("EmbattlePanel").gameObject;
        CombatPanel = transform.Find("CombatPanel").gameObject;
        HeroIconGrid = EmbattlePanel.transform.Find("BottomCenter/Panel/Grid");
        heroIconTween = EmbattlePanel.transform.Find("BottomCenter/Panel").GetComponent<TweenPosition>();

        quickSprite = CombatPanel.transform.Find("TopRight/Tween/QuickButton/Background").GetComponent<UISprite>();
        // Setting the property, not the field, also shows the sprite for speed 1.
        QuickTimes = 1;
        quickButton = CombatPanel.transform.Find("TopRight/Tween/QuickButton").gameObject;
        pauseButton = transform.transform.Find("TopLeft/PauseButton").gameObject;
        oneKeyButton = EmbattlePanel.transform.Find("TopLeft/AutoEmbattleButton").gameObject;

        //初始化任命英雄面板
        GameObject obj = TFGlobal.InstantiateUIObject(pfbAccreditHero, transform);
        accreditButton = obj.GetComponentInChildren<UIButton>();
        EventDelegate.Add(accreditButton.onClick, ClickAccreditHeroButton);
        heroAttributeLabel = obj.transform.Find("Label").GetComponent<UILabel>();
        tipDirSprite = obj.transform.Find("Sprite/Dir").GetComponent<UISprite>();
        AccreditHeroPanel = obj.GetComponent<TFAutoSpriteSize>();
        obj.SetActive(false);

        AttackAreaPanel = TFGlobal.InstantiateUIObject(pfbAttackAreaPanel, transform).GetComponent<TweenScale>();
        atkAreaTexture = AttackAreaPanel.transform.Find("Texture").GetComponent<UITexture>();
        TFGlobal.SetPanelButtonClickEvent(AttackAreaPanel.gameObject, ClickAttackAreaPanelButton);
        // The attack-range popup starts hidden through the fast reverse tween.
        SetAttackAreaPanelEnable(false);
        dicMasterPosData.Clear();
        // Fills key 0 with the master id; the forms sent to the server always carry this entry
        // besides the heroes.
        foreach (int masterId in Singleton<TcpTCHero>.instance.dicCombatMaster.Keys)
        {
            dicMasterPosData.Add(0, masterId);
        }
        //初始化任命英雄数据
        InitAccreditHeroUI();
        // Sorting must follow InitAccreditHeroUI, which fills the list, and precede
        // InitSaveHeroFormation, whose UpdateHeroIconPostion lays icons out in list order.
        TFGlobal.BubbleSort(lsBubbleHeroData, -1);
        //初始化保存英雄数据
        InitSaveHeroFormation();
        //创建2D特效
        Create2DEffect();
        //初始化技能按钮
        InitSkillButton();

        TFResources.LoadUIPrefabs("TCombat/HarmTip", target =>
        {
            harmTip = TFGlobal.InstantiateUIObject(target, transform);
            harmTip.SetActive(false);
        });

        // The monster info panel is built only once and hidden until the EnemyButton opens it.
        if (null == MonsterInfoPanel)
        {
            MonsterInfoPanel = transform.Find("TopLeft/MonsterInfoPanel").gameObject;
            CreateMonsterViewTexture();
            MonsterInfoPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 加载贴图
    /// </summary>
    private void CreateMonsterViewTexture()
    {
        // Builds one row per monster type, rows 60 units apart, reusing the template Item0 as the
        // first row and cloning it for the rest.
        Transform itemParent = MonsterInfoPanel.transform.Find("ClipPanel/Grid");
        GameObject itemObj = itemParent.Find("Item0").gameObject;
        int index = 0;
        List<GameObject> lsMonsterItem = new List<GameObject>();
        foreach (int type in Singleton<TcpMonster>.instance.dicMonsterViewData.Keys)
        {
            GameObject item = null;
            if (index == 0)
            {
                item = itemObj;
            }
            else
            {
                item = TFGlobal.InstantiateUIObject(itemObj, itemParent);
            }
            item.name = "item" + index;
            Vector3 itemPos = new Vector3(0, index * -60, 0);
            item.transform.localPosition = itemPos;
            UISprite icon = item.transform.Find("icon").GetComponent<UISprite>();
            icon.spriteName = "type" + type;
            UILabel label = icon.transform.Find("Label").GetComponent<UILabel>();
            label.text = GetMonsterTypeName(type);

            index++;
            lsMonsterItem.Add(item);
        }

        int index1 = 0;
        int maxLimit = 0;
        // This second pass walks the same unchanged dictionary in the same order, so
        // lsMonsterItem[index1] is the row made for this type above; it also finds the longest
        // group list.
        foreach (int type in Singleton<TcpMonster>.instance.dicMonsterViewData.Keys)
        {
            CreateMonsterItem(lsMonsterItem[index1], Singleton<TcpMonster>.instance.dicMonsterViewData[type]);
            index1++;
            if (Singleton<TcpMonster>.instance.dicMonsterViewData[type].Count > maxLimit)
            {
                maxLimit = Singleton<TcpMonster>.instance.dicMonsterViewData[type].Count;
            }
        }
        UISprite spite = MonsterInfoPanel.transform.Find("Sprite").GetComponent<UISprite>();
        // Background is sized from the widest row and row count: with 3 types and at most 4 groups
        // it becomes 4*90+50 = 410 wide and 3*60+20 = 200 high.
        spite.SetDimensions(maxLimit * 90 + 50, lsMonsterItem.Count * 60 + 20);
    }
    /// <summary>
    /// 通过类型获取名称
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private string GetMonsterTypeName(int id)
    {
        // Maps the monster type ids 1 to 7 to their display names; any other id gives an empty
        // string.
        string name = string.Empty;
        if(id == 1)
        {
            name = "普通";
        }else if (id == 2)
        {
            name = "飞行";
        }
        else if (id == 3)
        {
            name = "隐身";
        }
        else if (id == 4)
        {
            name = "物抗";
        }
        else if (id == 5)
        {
            name = "魔抗";
        }
        else if (id == 6)
        {
            name = "分裂";
        }
        else if (id == 7)
        {
            name = "Boss";
        }
        return name;
    }
    /// <summary>
    /// 创建怪物数量展示
    /// </summary>
    /// <param name="target"></param>
    /// <param name="lsViewData"></param>
    private void CreateMonsterItem(GameObject target,List<MonsterViewData> lsViewData)
    {
        // Lays the type's groups out 90 units apart in one row, reusing the template group as the
        // first item, each showing "X" plus its count and its image.
        Transform itemParent = target.transform.Find("Parent");
        GameObject itemObj = itemParent.Find("group").gameObject;
        int index = 0;
        foreach (MonsterViewData data in lsViewData)
        {
            GameObject item = null;
            if (index == 0)
            {
                item = itemObj;
            }
            else
            {
                item = TFGlobal.InstantiateUIObject(itemObj, itemParent);
            }
            Vector3 itemPos = new Vector3(index * 90, 0, 0);
            item.transform.localPosition = itemPos;
            UILabel label = item.transform.Find("Label").GetComponent<UILabel>();
            label.text = "X" + data.count;
            UITexture texutre = item.transform.Find("Texture").GetComponent<UITexture>();
            string imgPath = "MonsterView/" + data.img;
            TFResources.LoadImage(imgPath, (obj) =>
            {
                // The image loads through a callback, so the row object is checked before the
                // texture is written.
                if (null != target)
                {
                    texutre.mainTexture = obj as Texture;
                    texutre.MakePixelPerfect();
                }
            });
            index++;
        }
    }

    /// <summary>
    /// 设置地图界面的波数显示
    /// </summary>
    /// <param name="cur">Current.</param>
    /// <param name="total">Total.</param>
    public void SetMapLabel(int cur, int total)
    {
        // The label is looked up on first use and cached; NGUI colour markup wraps the text, so
        // cur 3 and total 10 show as the wave caption then "3/10".
        if (null == mapLabel)
        {
            mapLabel = transform.Find("TopLeft/Label").GetComponent<UILabel>();
        }
        mapLabel.text = "[AA8c6D]波数[-]   [ED6237]" + cur + "/" + total;
    }
    //创建支持2D特效的摄像机
    private void Create2DEffect()
    {
        GameObject mainCamera = Camera.main.gameObject;
        // Clones the main camera and strips its tag so Camera.main keeps returning the original
        // one.
        effectCamera = TFGlobal.InstantiateTarget(mainCamera).GetComponent<Camera>();
        effectCamera.tag = "Untagged";
        // Clearing only depth makes this camera draw over the scene; with depth 2 and a mask of
        // only the UIEffect layer it renders just the 2D effects.
        effectCamera.clearFlags = CameraClearFlags.Depth;
        effectCamera.cullingMask = 1 << LayerMask.NameToLayer("UIEffect");
        effectCamera.depth = 2;
        effectCamera.gameObject.name = "EffectCamera";
        effectCamera.nearClipPlane = -5;
        effectCamera.farClipPlane = 5;

        // The fire effect is put on the combat button by converting the button's UI position to
        // effect space; PlayCutTime destroys it when combat starts.
        combatButtonFire = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect["combat_Fire"], TFTCManager.instance.EffectParent);
        Vector3 fireWorldPos = EmbattlePanel.transform.Find("BottomRight/CombatButton").position;
        combatButtonFire.transform.position = TFGlobal.UIToEffectPostion(fireWorldPos);
    }

    //能量值改变事件
    private void ChangeEnergyEvent()
    {
        // Slider and label are looked up lazily and cached on the first energy change.
        if (null == skillEnergySlider)
        {
            skillEnergySlider = transform.Find("CombatPanel/BottomLeft/Tween/EnergyProgressBar").GetComponent<UISlider>();
        }

        if (null == skillEnergyLabel)
        {
            skillEnergyLabel = skillEnergySlider.transform.Find("Label").GetComponent<UILabel>();
        }

        // Shows energy out of 50 and the matching fraction, so 20 shows "20/50" and a slider value
        // of 0.4; buttons are then re-checked against the new amount.
        skillEnergyLabel.text = skillEnergy + "/" + 50;
        skillEnergySlider.value = skillEnergy / 50f;
        CheckSkillButtonAction();
    }

    //初始化任命界面
    private void InitAccreditHeroUI()
    {
        // Every map point's click area opens ClickHeroPointSign, which reads the point id from the
        // button's name.
        foreach (var hero in TFTCManager.instance.dicHeroData.Values)
        {
            UIButton pointButton = hero.clickArea.GetComponent<UIButton>();
            EventDelegate.Add(pointButton.onClick, ClickHeroPointSign);
        }

        // Makes one tray icon per combat hero and collects the heroes for sorting in InitData.
        foreach (int heroId in Singleton<TcpTCHero>.instance.dicCombatHero.Keys)
        {
            CreateHeroIconButton(heroId);
            lsBubbleHeroData.Add(Singleton<TcpTCHero>.instance.dicCombatHero[heroId]);
        }

        GameObject pfbGridSprite = HeroIconGrid.Find("Sprite").gameObject;
        // Adds seven copies of the slot background at x = 102, 204 … 714, matching the 102-unit
        // icon spacing in UpdateHeroIconPostion.
        for (int i = 1; i < 8; i++)
        {
            GameObject obj = TFGlobal.InstantiateUIObject(pfbGridSprite, HeroIconGrid);
            obj.transform.localPosition = new Vector3(102 * i, 3, 0);
        }
    }

    //点击战位标记，开始展示英雄图标列表或者英雄信息
    private void ClickHeroPointSign()
    {
        // The button's name must parse as the point id that keys TFTCManager.instance.dicHeroData.
        UIButton pointButton = UIButton.current;
        int pointId = int.Parse(pointButton.name);
        this.curSelectPointData = TFTCManager.instance.dicHeroData[pointId];
        curSelectPointId = curSelectPointData.pointId;
        // An empty point opens the hero tray, only when it sits at its -145 rest height; an
        // occupied point shows its attack range instead.
        if (null == curSelectPointData.hero)
        {
            if (heroIconTween.transform.localPosition.y == -145f)
            {
                heroIconTween.PlayForward();
            }
        }
        else
        {
            curSelectHeroId = curSelectPointData.heroId;
            AttackAreaPanel.transform.position = curSelectPointData.clickArea.transform.position;
            SetAttackAreaPanelEnable(true);
            // Range circle diameter in UI units: a radius of 1.5 gives 1.5*100*2 = 300, so the
            // texture becomes 300 by 300.
            int atkSize = (int)(curSelectPointData.hero.atkRadius * 100 * 2);
            atkAreaTexture.SetDimensions(atkSize, atkSize);
            // When a hero is already on the point the tray is pulled back if it is not at rest.
            if (heroIconTween.transform.localPosition.y != -145f)
            {
                heroIconTween.PlayReverse();

            }
        }
    }

    //创建英雄头像按钮
    private void CreateHeroIconButton(int heroId)
    {
        // Builds a tray icon named after the hero id so the click handler can read the id back
        // from UIButton.current.name.
        TCHeroData heroData = Singleton<TcpTCHero>.instance.dicCombatHero[heroId];

        GameObject obj = TFGlobal.InstantiateUIObject(pfbAccreditHeroButton, HeroIconGrid);
        UIToggle toggle = obj.GetComponent<UIToggle>();
        toggle.activeSprite.gameObject.SetActive(false);
        obj.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        obj.name = heroId.ToString();
        UILabel nameLabel = obj.transform.Find("NameLabel").GetComponent<UILabel>();
        nameLabel.text = heroData.heroName;
        UISprite professSprite = obj.transform.Find("Target/Profess").GetComponent<UISprite>();
        professSprite.spriteName = "profess_" + heroData.occur;
        UISprite colorSprite = obj.transform.Find("Target/HeroBox").GetComponent<UISprite>();
        colorSprite.spriteName = "item_" + TFCharacter.GetSpriteColor(heroData.color);
        UISprite lvSprite = obj.transform.Find("Target/LvSprite").GetComponent<UISprite>();
        lvSprite.spriteName = "mark_" + TFCharacter.GetSpriteColor(heroData.color);
        obj.transform.Find("bg").gameObject.SetActive(false);
        UITexture texutre = obj.transform.Find("Target/Texture").GetComponent<UITexture>();
        TFResources.LoadImage("Hero/Head/" + heroId, target =>
        {
            if (null != target) texutre.mainTexture = target as Texture;
        });

        UIButton button = obj.GetComponent<UIButton>();
        // Clicking an icon picks the hero for the current point and opens the accredit popup with
        // its accredit button shown, anchored at the icon's tpoint child.
        EventDelegate.Add(button.onClick,
            () =>
            {
                string heroStr = UIButton.current.name;
                curSelectHeroId = int.Parse(heroStr);
                accreditButton.gameObject.SetActive(true);
                AccreditHeroPanel.isAddOffsetPos = true;
                SetAccreditHeroPanelEnable(true);
                ClickUpdateHeroAttributeText(curSelectHeroId);
                AccreditHeroPanel.transform.position = UIButton.current.transform.Find("tpoint").position;
            });
        dicHeroIconButton.Add(heroId, obj);
        // The tpoint child placed at (-40, 80) is the anchor the click handler reads, so the name
        // must stay "tpoint".
        GameObject tempObj = new GameObject("tpoint");
        tempObj.transform.parent = obj.transform;
        tempObj.transform.localPosition = new Vector3(-40, 80, 0);
    }

    //点击更新英雄属性文本
    private void ClickUpdateHeroAttributeText(int heroid)
    {
        // Builds the multi-line info text from the combat hero data and the hero's XML
        // description; the hero id must exist in both sources.
        heroAttributeLabel.text = "武将：" + Singleton<TcpTCHero>.instance.dicCombatHero[heroid].heroName + "\n职业："
            + GetHeroOccupation(Singleton<TcpTCHero>.instance.dicCombatHero[heroid].occur)
            + "\n等级：" + Singleton<TcpTCHero>.instance.dicCombatHero[heroid].lv + "\n战力："
            + Singleton<TcpTCHero>.instance.dicCombatHero[heroid].zdl
            + "\n速度：" + Singleton<TcpTCHero>.instance.dicCombatHero[heroid].speed + "(塔防)"
            + "\n范围：" + Singleton<TcpTCHero>.instance.dicCombatHero[heroid].rang + "(塔防)"
            + "\n-----描述-----\n" + XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(heroid).heroDesc;
        // Resizes the popup background to fit the new text, so it must follow the text change.
        AccreditHeroPanel.UpdateSpriteSize();
    }

    //获取职业字段
    //1战士，2射手，3炮手，4法师，5军师，6谋士
    private string GetHeroOccupation(int id)
    {
        // Occupation ids 1 to 6 map to display names; any other id gives an empty string.
        string name = string.Empty;
        switch (id)
        {
            case 1:
                name = "战士";
                break;
            case 2:
                name = "射手";
                break;
            case 3:
                name = "炮手";
                break;
            case 4:
                name = "法师";
                break;
            case 5:
                name = "军师";
                break;
            case 6:
                name = "谋士";
                break;
        }   
        return name;
    }

    //点击一键上阵
    private void AtuoAutoEmbattle()
    {
        // The reply handler applies the proposed layout only after the server accepts it: heroes
        // on the field are removed and their points re-marked, then the proposal replaces
        // dicHeroPosData and each new hero is placed and its icon destroyed.
        ValteTra.ReceiveDelegate receiveHandler = (data) =>
        {
            foreach (int posId in dicHeroPosData.Keys)
            {
                ////先删除原来的
                TFTCManager.HeroPointData heroPointData = TFTCManager.instance.dicHeroData[posId];
                // DeleteHero puts the removed hero's icon back in the tray, so the icon exists
                // again when the same hero is placed below and its icon destroyed.
                DeleteHero(heroPointData);
                TFTCManager.instance.CreatePointSign(posId);
            }
            /////交换数据
            dicHeroPosData.Clear();
            foreach (int posId in dicAutoCreateData.Keys)
            {
                dicHeroPosData.Add(posId, dicAutoCreateData[posId]);
            }
            //重新设置地面英雄
            foreach (KeyValuePair<int, int> pair in dicHeroPosData)
            {
                TFTCManager.instance.CreateCombatHero(pair.Key, pair.Value);
                Destroy(dicHeroIconButton[pair.Value]);
                dicHeroIconButton.Remove(pair.Value);
            }
            UpdateHeroIconPostion();
        };
        // Proposes heroes by list order: with 5 points and 3 heroes, points 0, 1 and 2 get the
        // first three heroes and form keys "1", "2" and "3".
        dicAutoCreateData.Clear();
        Dictionary<string, string> dicForm = new Dictionary<string, string>();
        int posCount = TFTCManager.instance.charaPointCount;
        for (int i = 0; i < posCount; i++)
        {
            if (i < lsBubbleHeroData.Count)
            {
                int heroid = lsBubbleHeroData[i].heroId;
                dicAutoCreateData.Add(i, heroid);
                dicForm.Add((i + 1).ToString(), heroid.ToString());
            }
        }
        foreach (KeyValuePair<int, int> pair in dicMasterPosData)
        {
            dicForm.Add(pair.Key.ToString(), pair.Value.ToString());
        }

        // Normal maps and hero trials send the same form under different actions and context
        // fields; the handler is registered for the action before sending.
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal)
        {
            Dictionary<string, object> dicAutobuZhen = new Dictionary<string, object>()
            {
                { "mapId",TFMapLevelPanel.curMapId+1},
                { "diff",TFMapLevelPanel.combatType},
                {"action", "act_7004"},
                {"form",dicForm}
            };
            ValteTra.RegisterReceiveEvent("act_7004", receiveHandler);
            ValteTra.SendData("act7", dicAutobuZhen);
        }
        else if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.TrialHero)
        {
            Dictionary<string, object> tryTask = new Dictionary<string, object>()
            {
                { "fbid",TFTrialHeroPanel.trialId}, //副本ID
                { "diff",TFTrialHeroPanel.diffId},     //难度
                { "action", "act_12004"},              //协议
                {"form",dicForm}
            };
            ValteTra.RegisterReceiveEvent("act_12004", receiveHandler);
            ValteTra.SendData("act12", tryTask);
        }
    }

    /// <summary>
    /// On press, arms skill 3 or 2 by testing for a hero or the ground unless the press lands on
    /// "Box", then closes the tray, popups and monster panel according to the pressed object's tag;
    /// on release during combat it tries to cast.
    /// </summary>
    private void CheckPressEvent(GameObject target, bool isPress)
    {
        if (isPress)
        {
            if (TFTCManager.instance.isCombatState && selectSkillId > 0 && target.name != "Box")
            {
                if (selectSkillId == 3)
                {
                    canRelease = IsClickHero();
                }
                else if (selectSkillId == 2)
                {
                    canRelease = IsClickGround();
                }
            }

            // Objects tagged Embattle or HeroButton keep the hero tray open; any other press pulls
            // it back.
            if (!target.CompareTag("Embattle") && !target.CompareTag("HeroButton"))
            {
                heroIconTween.PlayReverse();
            }
            if (!target.CompareTag("Embattle"))
            {
                SetAccreditHeroPanelEnable(false);
            }
            else if (target.CompareTag("Embattle"))
            {
                if (heroIconTween.transform.localPosition.y != 0)
                {
                    SetAccreditHeroPanelEnable(false);
                }
            }
            if (!target.CompareTag("AttackInfo"))
            {
                SetAttackAreaPanelEnable(false);
            }
            if (!target.CompareTag("Embattle"))
            {
                MonsterInfoPanel.SetActive(false);
            }
        }
        else
        {
            if (TFTCManager.instance.isCombatState)
            {
                ReleaseSelectSkill(target);
            }
        }
    }
    //设置英雄任命界面启用状态
    private void SetAccreditHeroPanelEnable(bool isEnable)
    {
        // isAddOffsetPos marks the popup opened from a tray icon; its pointer arrow then gets a
        // fixed offset, no rotation and a vertical flip, while OpenHeroInfoPanel sets the arrow
        // itself.
        if (isEnable)
        {
            if (AccreditHeroPanel.isAddOffsetPos)
            {
                tipDirSprite.transform.localPosition = new Vector3(75f, 2f);
                tipDirSprite.transform.localEulerAngles = Vector3.zero;
                tipDirSprite.transform.localScale = new Vector3(1f, -1f, 1f);
            }
            AccreditHeroPanel.gameObject.SetActive(true);
        }
        else
        {
            AccreditHeroPanel.gameObject.SetActive(false);
        }
    }
    //设置攻击范界面启用状态
    private void SetAttackAreaPanelEnable(bool isEnable)
    {
        if (isEnable)
        {
            // During combat the range popup cannot be opened, although closing still works.
            if (TFTCManager.instance.isCombatState)
            {
                return;
            }
            AttackAreaPanel.duration = 0.25f;
            AttackAreaPanel.PlayForward();
        }
        else
        {
            // Hiding uses a 0.01 second reverse so the popup vanishes almost at once, while
            // showing takes 0.25 seconds.
            AttackAreaPanel.duration = 0.01f;
            AttackAreaPanel.PlayReverse();
        }
    }

    //删除英雄操作
    private void DeleteHero(TFTCManager.HeroPointData heroPointData)
    {
        // Removes the hero and its point marker and returns its icon to the tray; it does not
        // recreate the point marker, which callers that empty the point do themselves.
        Destroy(heroPointData.pointSign);
        Destroy(heroPointData.hero.gameObject);
        CreateHeroIconButton(heroPointData.heroId);
        UpdateHeroIconPostion();
    }

    //点击任命英雄按钮
    private void ClickAccreditHeroButton()
    {
        // The new assignment is written into dicHeroPosData before sending, so the form holds the
        // whole layout including this point, keyed by point index plus 1.
        dicHeroPosData[curSelectPointId] = curSelectHeroId;
        Dictionary<string, string> dicForm = new Dictionary<string, string>();
        foreach (KeyValuePair<int, int> pair in dicHeroPosData)
        {
            dicForm.Add((pair.Key + 1).ToString(), pair.Value.ToString());
        }
        foreach (KeyValuePair<int, int> pair in dicMasterPosData)
        {
            dicForm.Add(pair.Key.ToString(), pair.Value.ToString());
        }
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal)
        {
            Dictionary<string, object> dicData = new Dictionary<string, object>()
            {
                { "mapId",TFMapLevelPanel.curMapId+1},
                { "diff",TFMapLevelPanel.combatType},
                {"action", "act_7004"},
                {"form",dicForm}
            };
            // Guide waves 2 and 4 attach a guide step; in wave 4 the step follows dicForm.Count,
            // which also counts the master entry, so with one master a count of 2 means one hero
            // placed.
            if (TFGuideManager.guideWave == 2)
            {
                TFGuideManager.instance.AddGuideStep(dicData, "2-1.0");
            }else  if(TFGuideManager.guideWave == 4)
            {
                if (dicForm.Count == 2)
                {
                    TFGuideManager.instance.AddGuideStep(dicData, "4-2.1");
                }
                else if (dicForm.Count == 3)
                {
                    TFGuideManager.instance.AddGuideStep(dicData, "4-2.2");
                }
                else if (dicForm.Count == 4)
                {
                    TFGuideManager.instance.AddGuideStep(dicData, "4-2.3");
                }
                else if (dicForm.Count == 5)
                {
                    TFGuideManager.instance.AddGuideStep(dicData, "4-2.4");
                }
            }
            ValteTra.RegisterReceiveEvent("act_7004", ExplainAccreditData);
            ValteTra.SendData("act7", dicData);
        }
        else if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.TrialHero)
        {
            Dictionary<string, object> tryTask = new Dictionary<string, object>()
            {
                { "fbid",TFTrialHeroPanel.trialId},
                { "diff",TFTrialHeroPanel.diffId},
                { "action", "act_12004"},
                {"form",dicForm}
            };
            ValteTra.RegisterReceiveEvent("act_12004", ExplainAccreditData);
            ValteTra.SendData("act12", tryTask);
        }

    }

    /// <summary>
    /// Reply to an accredit request: a hero already on the point is taken off first, then the
    /// chosen hero is placed and its tray icon destroyed and the tray re-laid.
    /// </summary>
    private void ExplainAccreditData(string data)
    {
        if (null != curSelectPointData.hero)
        {
            DeleteHero(curSelectPointData);
        }
        SetAccreditHeroPanelEnable(false);
        if (heroIconTween.transform.localPosition.y != -145f)
        {
            heroIconTween.PlayReverse();
        }
        TFTCManager.instance.CreateCombatHero(curSelectPointId, curSelectHeroId);
        Destroy(dicHeroIconButton[curSelectHeroId]);
        dicHeroIconButton.Remove(curSelectHeroId);
        UpdateHeroIconPostion();
    }

    //更新英雄头像按钮表的位置
    private void UpdateHeroIconPostion()
    {
        // Packs the remaining icons left to right in sorted order, 102 units apart: if only the
        // 2nd and 4th list heroes are unplaced they go to x 0 and 102.
        int listCount = lsBubbleHeroData.Count;
        int count = 0;
        for (int i = 0; i < listCount; i++)
        {
            int heroId = lsBubbleHeroData[i].heroId;
            if (dicHeroIconButton.ContainsKey(heroId))
            {
                dicHeroIconButton[heroId].transform.localPosition = new Vector3(102 * count, -6, 0);
                count++;
            }
        }
    }

    //点击攻击范围界面按钮
    private void ClickAttackAreaPanelButton()
    {
        // Every button of the range popup also closes it afterwards; ChangeButton reopens the tray
        // so another hero can be picked for the same point.
        string name = UIButton.current.name;
        switch (name)
        {
            case "InfoButton":
                OpenHeroInfoPanel();
                break;
            case "ChangeButton":
                heroIconTween.PlayForward();
                break;
            case "DeleteButton":
                DeleteCombatHero();
                break;
        }
        SetAttackAreaPanelEnable(false);
    }

    //删除战斗英雄数据
    private void DeleteCombatHero()
    {
        // Sends the layout without the current point and, on reply, takes the hero off, re-marks
        // the point and drops it from dicHeroPosData.
        ValteTra.ReceiveDelegate receiveHandler = (data) =>
        {
            DeleteHero(curSelectPointData);
            TFTCManager.instance.CreatePointSign(curSelectPointData.pointId);
            dicHeroPosData.Remove(curSelectPointId);
        };
        Dictionary<string, string> dicForm = new Dictionary<string, string>();
        foreach (KeyValuePair<int, int> pair in dicHeroPosData)
        {
            if (curSelectPointId == pair.Key)
            {
            }
            else
            {
                dicForm.Add((pair.Key + 1).ToString(), pair.Value.ToString());
            }
        }
        foreach (KeyValuePair<int, int> pair in dicMasterPosData)
        {
            dicForm.Add(pair.Key.ToString(), pair.Value.ToString());
        }
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal)
        {
            Dictionary<string, object> dicData = new Dictionary<string, object>()
            {
                { "mapId",TFMapLevelPanel.curMapId+1},
                { "diff",TFMapLevelPanel.combatType},
                {"action", "act_7004"},
                {"form",dicForm}
            };
            ValteTra.RegisterReceiveEvent("act_7004", receiveHandler);
            ValteTra.SendData("act7", dicData);
        }
        else if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.TrialHero)
        {
            Dictionary<string, object> tryTask = new Dictionary<string, object>()
            {
                { "fbid",TFTrialHeroPanel.trialId},
                { "diff",TFTrialHeroPanel.diffId},
                { "action", "act_12004"},
                {"form",dicForm}
            };
            ValteTra.RegisterReceiveEvent("act_12004", receiveHandler);
            ValteTra.SendData("act12", tryTask);
        }
    }

    //打开英雄信息面板
    private void OpenHeroInfoPanel()
    {
        // Opens the popup in info mode at the clicked point, without the accredit button, and
        // fills the text before measuring the label for placement.
        AccreditHeroPanel.transform.localPosition = curSelectPointData.clickArea.transform.localPosition;
        AccreditHeroPanel.isAddOffsetPos = false;
        accreditButton.gameObject.SetActive(false);
        ClickUpdateHeroAttributeText(curSelectHeroId);
        SetAccreditHeroPanelEnable(true);

        int dir = 1;
        Vector3 initPos = AccreditHeroPanel.transform.localPosition;
        // Popup box size is the label size plus the popup padding, measured after
        // ClickUpdateHeroAttributeText has set the text.
        int boxWidth = heroAttributeLabel.width + (int)AccreditHeroPanel.paddingPos.x;
        int boxHeight = heroAttributeLabel.height + (int)AccreditHeroPanel.paddingPos.y;

        // Default offset puts the popup 50 right and 100 below the point; each flip below moves
        // the box and its arrow the other way.
        Vector3 pos = new Vector3(50f, -100f, 0);
        Vector3 addPos = Vector3.zero;
        // Left-half points only flip down when the box would cross the top limit point; right-half
        // points also flip left when it would cross limit point 3's x.
        if (initPos.x < 0)
        {
            if (initPos.y > 0)
            {
                // Example: limit y 300, point y 200 and box height 250 gives 100 < 250, so the box
                // is moved down by 250 and the offset turns to +100.
                if (TFGameManager.instance.UILimitPoints[0].transform.localPosition.y - initPos.y < boxHeight)
                {
                    initPos.y -= boxHeight;
                    addPos.y = boxHeight;
                    pos.y *= -1;

                }
            }
        }
        else
        {
            if (TFGameManager.instance.UILimitPoints[3].transform.localPosition.x - initPos.x < boxWidth)
            {
                initPos.x -= boxWidth;
                addPos.x = boxWidth;
                pos.x *= -1;
                dir = -1;
            }
            else
            {
                dir = 1;
            }
            if (initPos.y > 0)
            {
                if (TFGameManager.instance.UILimitPoints[3].transform.localPosition.y - initPos.y < boxHeight)
                {
                    initPos.y -= boxHeight;
                    addPos.y = boxHeight;
                    pos.y *= -1;
                }
            }
        }

        // The arrow is reset to unit scale and turned by +90 or -90 degrees according to dir, then
        // placed at its own height minus the vertical offset plus any flip shift.
        AccreditHeroPanel.transform.localPosition = initPos + pos;
        tipDirSprite.transform.localScale = Vector3.one;
        if (dir == 1)
        {
            tipDirSprite.transform.localEulerAngles = new Vector3(0, 0, 90);
        }
        else if (dir == -1)
        {
            tipDirSprite.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        tipDirSprite.transform.localPosition = new Vector3(0, tipDirSprite.height - pos.y) + addPos;
    }

    /// <summary>
    /// Result data is parsed into the result singletons before the panel loads, since the win panel
    /// reads the hero list and stars from them.
    /// </summary>
    public void OpenResultPanel(string data)
    {
        TFAudio.ClearAudioChannels();
        Singleton<TcpTCResult>.instance.ExplainData(data);
        Singleton<TcpResultReward>.instance.ExplainData(data);
        if (TFTCManager.instance.combatResult == TFTCManager.CombatResult.Win)
        {
            LoaderInfo.CallBack callback = target =>
            {
                ResultPanel = TFGlobal.InstantiateUIObject(target);
                SetWinResultPanel();
            };
            TFResources.LoadUIPrefabs("TCombat/WinPanel", callback);
            TFAudio.PlayAudio(ChannelType.UI, "UI/win", 0);
        }
        else if (TFTCManager.instance.combatResult == TFTCManager.CombatResult.Fail)
        {
            LoaderInfo.CallBack callback = target =>
            {
                ResultPanel = TFGlobal.InstantiateUIObject(target);
                SetFailResultPanel();
            };
            TFResources.LoadUIPrefabs("TCombat/FailPanel", callback);
            TFAudio.PlayAudio(ChannelType.UI, "UI/fail", 0);
        }
    }

    /// <summary>
    /// Restores the saved formation: a hero whose cz is N sits on point N-1 and cz 0 means
    /// unplaced; points with no hero get a point marker instead.
    /// </summary>
    private void InitSaveHeroFormation()
    {
        List<int> lsEmptyPoint = new List<int>();
        List<int> lsCompletePoint = new List<int>();
        int posCount = TFTCManager.instance.charaPointCount;
        for (int i = 0; i < posCount; i++)
        {
            bool isFind = false;
            foreach (TCHeroData heroData in Singleton<TcpTCHero>.instance.dicCombatHero.Values)
            {
                if (heroData.cz == 0) continue;
                // The first hero found for a point wins, so of two heroes saved on the same point
                // only one is placed.
                if (heroData.cz == i + 1)
                {
                    dicHeroPosData[i] = heroData.heroId;
                    if (!lsCompletePoint.Contains(i))
                    {
                        lsCompletePoint.Add(i);
                    }
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                if (!lsEmptyPoint.Contains(i))
                {
                    lsEmptyPoint.Add(i);
                }
            }
        }

        for (int i = 0; i < lsEmptyPoint.Count; i++)
        {
            TFTCManager.instance.CreatePointSign(lsEmptyPoint[i]);
        }

        // Each saved hero is placed and its tray icon destroyed, then the remaining icons are
        // packed.
        foreach (KeyValuePair<int, int> pair in dicHeroPosData)
        {
            TFTCManager.instance.CreateCombatHero(pair.Key, pair.Value);
            Destroy(dicHeroIconButton[pair.Value]);
            dicHeroIconButton.Remove(pair.Value);
        }
        UpdateHeroIconPostion();
    }

    /// <summary>
    /// Builds three skill buttons at x 0, -110 and -220 plus a shared selection highlight; button 0
    /// reacts on press and the others on click.
    /// </summary>
    private void InitSkillButton()
    {
        Transform skillGrid = transform.Find("CombatPanel/BottomLeft/Tween/Grid");
        TFResources.LoadUIPrefabs("Effect/SelectSkill", target =>
        {
            SelectSkill = TFGlobal.InstantiateUIObject(target, skillGrid, Vector3.zero);
            SelectSkill.SetActive(false);
        });

        TFResources.LoadUIPrefabs("TCombat/SkillButton", target =>
        {
            // Button i takes the master's tower skill at list index 5, 2 and 1 in turn, so button
            // 0 uses heroTowerSkillList[5].
            List<int> lsTower = new List<int>() { 5, 2, 1 };
            skillButtons = new SkillButtonData[lsTower.Count];
            XHHeroXMLAttribute masterInfo = XHMasterXmlDataManage.Instance.GetMasterDataById(Singleton<TcpTCHero>.instance.masterId);
            for (int i = 0; i < skillButtons.Length; i++)
            {
                Vector3 itemPos = new Vector3(i * -110, 0);
                GameObject obj = TFGlobal.InstantiateUIObject(target, skillGrid, itemPos);
                obj.name = "skill" + i;
                UIButton skillButton = obj.GetComponent<UIButton>();
                skillButtons[i].skillButton = skillButton;
                if (i == 0)
                {
                    UIEventListener.Get(obj).onPress += PressTrueSelectBigSkill;
                }
                else
                {
                    EventDelegate.Add(skillButton.onClick, ClickSelectCurrentSkill);
                }
                int towerId = masterInfo.heroTowerSkillList[lsTower[i]];
                skillButtons[i].skillData = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(towerId);
                UILabel label = obj.transform.Find("Label").GetComponent<UILabel>();
                label.text = skillButtons[i].skillData.skillCost.ToString();
                UITexture texture = obj.transform.Find("Texture").GetComponent<UITexture>();
                string towerIconId = skillButtons[i].skillData.icon_id;
                TFResources.LoadImage("Skill/" + towerIconId, image =>
                {
                    if (null != target) texture.mainTexture = image as Texture;
                });
            }
            // Energy is first set here, after skillButtons exists, since the setter walks the
            // buttons.
            SKillEnergy = 20;
        });
    }

    //点击战斗准备界面返回按钮
    private void ClickTCCombatPanelButton()
    {
        // Dispatches every button of the panel by object name, so the names in the prefab must
        // match these cases.
        string name = UIButton.current.name;
        switch (name)
        {
            case "BackButton":
                TFDebug.Log("返回按钮");
                break;
            case "EnemyButton":
                MonsterInfoPanel.SetActive(true);
                break;
            case "AutoEmbattleButton":
                AtuoAutoEmbattle();
                break;
            case "CombatButton":
                // Combat cannot start with no hero on the field; a toast asks for a formation
                // instead.
                if (!TFTCManager.instance.isHaveHero())
                {
                    TFToast.Show("请布阵出战英雄！", 0.6f, 0.6f);
                }
                else
                {
                    StartCoroutine(PlayCutTime());
                }
                break;
            case "PauseButton":
                OpenPausePanel();
                break;
            case "QuickButton":
                // Cycles the speed 1, 2, 1 and applies it to Time.timeScale.
                QuickTimes++;
                if (QuickTimes > 2)
                {
                    QuickTimes = 1;
                }
                Time.timeScale = QuickTimes;
                break;
        }
    }

    //打开暂停界面
    private void OpenPausePanel()
    {
        TFResources.LoadUIPrefabs("TCombat/PausePanel", target =>
        {
            GameObject obj = TFGlobal.InstantiateUIObject(target, transform);
            obj.AddComponent<TFPausePanel>();
        });
    }

    //重玩界面
    public void ReplayGame()
    {
        // Resets speed, hero attack energy, skill cooldown state and selection, refills energy to
        // 20 and spawns the monsters again.
        QuickTimes = 1;
        foreach (var data in TFTCManager.instance.dicHeroData.Values)
        {
            if (data.hero != null)
            {
                data.hero.ClearAttackEnergy();
            }
        }
        TFTCManager.instance.CreateCombatMonster();
        for (int i = 0; i < skillButtons.Length; i++)
        {
            skillButtons[i].skillButton.isEnabled = true;
            TFGlobal.SetUIItemDisabledState(skillButtons[i].skillButton.transform, true);
            skillButtons[i].isCding = false;
        }
        SetSkillSelectState(false, null);
        SKillEnergy = 20;
    }

    /// <summary>
    /// 设置试练英雄副本的怪物进度
    /// </summary>
    /// <param name="count">Count.</param>
    public void SetOrmitProgress(int count)
    {
      
    }

    //开始战斗进程
    private IEnumerator PlayCutTime()
    {
        // Clears the formation state, hides the formation panel and blocks UI clicks while the
        // start banner shows; after 2 seconds it opens the combat panel, enters combat and spawns
        // monsters.
        TFTCManager.instance.StartClearBeforeCombatData();
        EmbattlePanel.SetActive(false);
        Destroy(combatButtonFire);
        TFGameManager.instance.SetUIClickEventEnable(false);
        CreateStartTCPanel();
        yield return new WaitForSeconds(2);
        TFGameManager.instance.SetUIClickEventEnable(true);
        if (null != CombatPanel)
        {
            CombatPanel.SetActive(true);
        }
        TFTCManager.instance.isCombatState = true;
        TFTCManager.instance.CreateCombatMonster();
        if (null != TFGuideManager.instance)
        {
            TFGuideManager.instance.ExcuteTCCombatingGuide();
        }
    }

    //创建准备开始面板
    private void CreateStartTCPanel()
    {
        // The start banner shows the map name for normal maps and the trial title otherwise, and
        // destroys itself after 2 seconds, matching the wait in PlayCutTime.
        GameObject obj = TFGlobal.InstantiateUIObject(pfbStartTCPanel, transform);
        UILabel label = obj.transform.Find("Top/Item/guangka/Label").GetComponent<UILabel>();
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal)
        {
            label.text = TFMapLevelPanel.mapNameStr;
        }
        else
        {
            label.text = TFTrialHeroPanel.titleName;
        }
        Destroy(obj, 2f);
    }

    //设置胜利结束界面
    private void SetWinResultPanel()
    {
        // After a normal map win, the level wave moves forward, the map id follows it and the
        // highest reached wave is raised if needed.
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal && TFMapLevelPanel.combatType != (int)TFMapLevelPanel.TFTCBattleType.Elite)
        {
            TFMapLevelPanel.curLevelWave += 1;
            TFMapLevelPanel.curMapId = TFMapLevelPanel.GetMapId(TFMapLevelPanel.curLevelWave);
            TFDebug.Log("TFMapLevelPanel.curMapId:" + TFMapLevelPanel.curMapId);
			if (TFMapLevelPanel.maxLevelWave < TFMapLevelPanel.curLevelWave)
			{
				TFMapLevelPanel.maxLevelWave = TFMapLevelPanel.curLevelWave;
			}
        }
        // The back box leaves the scene, destroys the result panel and reopens the map list or
        // hero trial screen.
        GameObject backButton = ResultPanel.transform.Find("bg/Box").gameObject;

        UIEventListener.Get(backButton).onClick += target =>
        {
            BackMainScene();
			Destroy(ResultPanel);
            BackOpenDefaultPanel();
        };

        // Destroys the placed heroes, point markers and click areas so they do not show over the
        // result panel.
        foreach (TFTCManager.HeroPointData heroData in TFTCManager.instance.dicHeroData.Values)
        {
            if (null != heroData.hero)
            {
                Destroy(heroData.hero.gameObject);
            }
            if (null != heroData.pointSign)
            {
                Destroy(heroData.pointSign);
            }
            if (null != heroData.clickArea)
            {
                Destroy(heroData.clickArea);
            }
        }
        // Passes the rewarded hero ids and star count parsed in OpenResultPanel to the result
        // component.
        TFCombatResultHero result = ResultPanel.AddComponent<TFCombatResultHero>();
        result.isTCResult = true;
        result.lsHeroId = new List<int>();
        result.lsHeroId.AddRange(Singleton<TcpTCResult>.instance.dicResultHero.Keys);
        result.starNum = Singleton<TcpTCResult>.instance.star;
    }
    //设置失败结束界面
    private void SetFailResultPanel()
    {
        // Only the "Box" button is handled; it takes the same return path as the win panel.
        EventDelegate.Callback callback = () =>
        {
            string name = UIButton.current.name;
            switch (name)
            {
                case "Box":
                    BackMainScene();
					Destroy(ResultPanel);
         			BackOpenDefaultPanel();
                    break;
            }

        };
        TFGlobal.SetPanelButtonClickEvent(ResultPanel, callback);
    }
    //返回打开默认面板接口
    private void BackOpenDefaultPanel()
    {
        // Reopens the screen matching the combat type that was played.
        if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.Normal)
        {
            TFMainSceneManager.instance.RequestMapLevelData();
        }
        else if (TFTCManager.tcCombatType == TFTCManager.TCCombatType.TrialHero)
        {
            TFMainSceneManager.instance.EnterTrialHeroCombat();
        }
    }

    //能量值改变判断并更改技能按钮操作性
    private void CheckSkillButtonAction()
    {
        // Enables each skill whose cost fits the current energy and greys out the others; buttons
        // on cooldown are skipped so they stay disabled until their tween ends.
        for (int i = 0; i < skillButtons.Length; i++)
        {
            if (skillButtons[i].isCding)
            {
                continue;
            }

            if (skillButtons[i].skillData.skillCost > SKillEnergy)
            {
                TFGlobal.SetUIItemDisabledState(skillButtons[i].skillButton.transform, false);
                skillButtons[i].skillButton.isEnabled = false;
            }
            else
            {
                TFGlobal.SetUIItemDisabledState(skillButtons[i].skillButton.transform, true);
                skillButtons[i].skillButton.isEnabled = true;
            }
        }
    }

    //选择当前技能
    private void SelectCurrentSkill(GameObject target)
    {
        // The index comes from the object name after its 5-letter prefix, so "skill1" gives 1 and
        // selects skill id 2; choosing the selected skill again deselects it.
        int id = int.Parse(target.name.Substring(5));
        if (skillButtons[id].isCding)
        {
            return;
        }
        if (selectSkillId == id + 1)
        {
            SetSkillSelectState(false, target.gameObject);
        }
        else
        {
            selectSkillId = id + 1;
            SetSkillSelectState(true, target.gameObject);
        }
    }

    //选择当前技能按下
    private void ClickSelectCurrentSkill()
    {
        // Click path for buttons 1 and 2.
        UIButton current = UIButton.current;
        SelectCurrentSkill(current.gameObject);
    }

    //选择当前技能按下或者弹起时
    private void PressTrueSelectBigSkill(GameObject target, bool isPress)
    {
        // Button 0 reacts on press, so it becomes selected before the release that CheckPressEvent
        // turns into a cast.
        if (isPress)
        {
            SelectCurrentSkill(target.gameObject);
        }
    }

    //设置技能选择状态
    private void SetSkillSelectState(bool isselect, GameObject target)
    {
        // Selecting moves the highlight onto the button but shows it only for buttons other than
        // skill0; deselecting clears the id, both flags and the highlight, and needs no target.
        if (isselect)
        {
            isSelectSkill = true;
            if (target.name != "skill0")
            {
                SelectSkill.SetActive(true);
            }
            SelectSkill.transform.localPosition = target.transform.localPosition;
        }
        else
        {
            selectSkillId = 0;
            isSelectSkill = false;
            canRelease = false;
            SelectSkill.SetActive(false);
        }
    }
    public void PlayMaxSkill()
    {
        // Sets the master's max-skill hook to show the big-skill panel and, when that panel ends,
        // start the cooldown and clear the selection.
        TFTCManager.instance.masterHero.atkLaunch.MaxSkillEvent = delegate
            {
                TFBigSkill bigSkill = TFGlobal.InstantiateUIObject(pfbBigSkill, transform).GetComponent<TFBigSkill>();
                bigSkill.master = TFTCManager.instance.masterHero;
                bigSkill.skillName = skillButtons[0].skillData.skillName;
                bigSkill.callback = () =>
                {
                    SetSkillCDTime();
                    SetSkillSelectState(false, null);
                };
            };
    }
    //弹起所选技能
    private void ReleaseSelectSkill(GameObject target)
    {
        if (selectSkillId == 1)//大招只要点击就能出，其他两个则是按下并且区域正确则出
        {
            if (target.name != "skill0")
            {
                return;
            }

            // The big skill fires only when released over skill0 itself; its cooldown starts when
            // the big-skill panel reports back through the callback.
            TFTCManager.instance.masterHero.PlayMaxSkill();
			TFBigSkill bigSkill = TFGlobal.InstantiateUIObject(pfbBigSkill, transform).GetComponent<TFBigSkill>();
			bigSkill.master = TFTCManager.instance.masterHero;
			bigSkill.skillName = skillButtons[0].skillData.skillName;
			bigSkill.callback = () =>
			{
				SetSkillCDTime();
				SetSkillSelectState(false, null);
			};
		}

        else if (selectSkillId == 2)
        {
            if (!canRelease) return;
            // Skill 2 aims at the touch point and the master faces it: yaw 0 when the point is
            // right of the master, 180 when left.
            Vector3 targetPos = TFGlobal.TouchPosToWorldPos();
            TFTCManager.instance.masterHero.atkLaunch.touchPos = targetPos;
            if (targetPos.x >= TFTCManager.instance.masterHero.transform.position.x)
            {
                TFTCManager.instance.masterHero.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                TFTCManager.instance.masterHero.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            TFTCManager.instance.masterHero.PlaySkill2();
            // SetSkillCDTime reads selectSkillId, so it must run before SetSkillSelectState resets
            // that id to 0.
            SetSkillCDTime();
            SetSkillSelectState(false, null);
        }

        else if (selectSkillId == 3)
        {
            if (!canRelease) return;
            // Skill 3 targets clickSelectHero, found by IsClickHero on press, and enlarges it
            // through ChangeHeroSizeEvent when the skill hits.
            Vector3 targetPos = clickSelectHero.transform.position;
            if (targetPos.x >= TFTCManager.instance.masterHero.transform.position.x)
            {
                TFTCManager.instance.masterHero.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                TFTCManager.instance.masterHero.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            TFTCManager.instance.masterHero.atkLaunch.ChangeHeroSizeEvent = () => { SetHeroBig(); };
            TFTCManager.instance.masterHero.PlaySkill3();
            SetSkillCDTime();
            SetSkillSelectState(false, null);
        }
    }

    //设置技能操作性
    private void SetSkillCDTime()
    {
        // Charges the cost of the selected skill, disables its button and plays its cooldown mask
        // from 1 to 0 over skillCD seconds; on finish the button is enabled again only if energy
        // still covers the cost.
        int tempid = selectSkillId - 1;
        SKillEnergy -= skillButtons[tempid].skillData.skillCost;
        skillButtons[tempid].skillButton.isEnabled = false;
        skillButtons[tempid].isCding = true;
        GameObject cdMask = skillButtons[tempid].skillButton.transform.Find("CDBox").gameObject;
        TFUITweenSprite tweenSpirte = cdMask.GetComponent<TFUITweenSprite>();
        // Any earlier mask tween is removed first so only one finish callback can run for this
        // button.
        if (null != tweenSpirte)
        {
            Destroy(tweenSpirte);
        }
        tweenSpirte = cdMask.AddComponent<TFUITweenSprite>();
        tweenSpirte.from = 1f;
        tweenSpirte.to = 0f;
        tweenSpirte.duration = skillButtons[tempid].skillData.skillCD;
        tweenSpirte.SetOnFinished(() =>
        {
            if (skillButtons[tempid].skillData.skillCost > SKillEnergy)
            {
                skillButtons[tempid].skillButton.isEnabled = false;
            }
            else
            {
                skillButtons[tempid].skillButton.isEnabled = true;
            }
            skillButtons[tempid].isCding = false;
        });
    }

    //是否点击英雄
    private bool IsClickHero()
    {
        // Returns the first placed hero whose click area is pressed and whose x scale is not above
        // its scaleSize, and stores it in clickSelectHero.
        foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
        {
            if (UICamera.isOverUI && UICamera.IsPressed(heroPointData.clickArea))
            {
                if (null != heroPointData.hero)
                {
                    Vector3 lzScale = heroPointData.hero.transform.localScale;
                    if (lzScale.x <= heroPointData.hero.scaleSize)
                    {
                        clickSelectHero = heroPointData.hero;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //是否点击地上
    private bool IsClickGround()
    {
        // A press counts as ground when it is off the UI or over a UI object whose name does not
        // contain "skill", so pressing a skill button never aims skill 2.
        if (UICamera.isOverUI)
        {
            if (UICamera.hoveredObject.name.IndexOf("skill") == -1)
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    private void SetHeroBig()
    {
        // Plays the effect and grows the hero to 1.4 times over 0.5 seconds; a second tween
        // delayed 4.5 seconds returns it, so a scale of 1 reaches 1.4 and is back at 1 after 5
        // seconds.
        if (TFTCManager.instance.isCombatState)
        {
            Transform tempTf = clickSelectHero.transform;
            TFTCManager.instance.InstantiateAngryEffect(tempTf.position);
            Vector3 initPos = tempTf.localScale;
            Vector3 newPos = new Vector3(initPos.x * 1.4f, initPos.y * 1.4f, initPos.z);
            tempTf.DOScale(newPos, 0.5f);//最后这个参数是动画播放的时长
            DG.Tweening.Tweener delayTween = tempTf.DOScale(initPos, 0.5f);
            delayTween.SetDelay(4.5f);
        }
    }

    private IEnumerator SetHarmTip()
    {
        harmTip.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        harmTip.SetActive(false);
    }

    //返回加载主场景
    public void BackMainScene()
    {
        // Clears combat data, switches to the main scene state and destroys this panel, which runs
        // OnDestroy.
        TFTCManager.instance.ClearTCCombatData();
        TFGameManager.instance.EnterMainSceneState();
        Destroy(gameObject);
    }

    /// <summary>
    /// 设置所有技能显示状态为失败
    /// </summary>
    public void SetHideGuide1Data()
    {
        // Guide step that hides every skill button and the quick, pause and auto-embattle buttons.
        foreach (SkillButtonData skill in skillButtons)
        {
            skill.skillButton.gameObject.SetActive(false);
        }
        quickButton.SetActive(false);
        pauseButton.SetActive(false);
        oneKeyButton.SetActive(false);
    }

    /// <summary>
    /// 设置第一个技能显示成功
    /// </summary>
    public void SetDisplayGuide1Data()
    {

        // Shows skill button 2 in button 1's slot at -110 so it sits next to the big-skill slot.
        skillButtons[2].skillButton.transform.localPosition = skillButtons[1].skillButton.transform.localPosition;
        skillButtons[2].skillButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置大招技能显示成功
    /// </summary>
    public void SetDisplayGuide3Data()
    {
        // Shows skill button 1 in button 0's slot at x 0.
        skillButtons[1].skillButton.transform.localPosition = skillButtons[0].skillButton.transform.localPosition;
        skillButtons[1].skillButton.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// 设置第4波的技能显示成功
    /// </summary>
    public void SetDisplayGuide4Data()
    {

        // Shows both small skills at -50 and -180 and keeps the top-bar buttons hidden.
        skillButtons[1].skillButton.gameObject.SetActive(true);
        skillButtons[2].skillButton.gameObject.SetActive(true);
        skillButtons[1].skillButton.transform.localPosition = new Vector3(-50, 0, 0);
        skillButtons[2].skillButton.transform.localPosition = new Vector3(-180, 0, 0);
        quickButton.SetActive(false);
        pauseButton.SetActive(false);
        oneKeyButton.SetActive(false);
    }

    /// <summary>
    /// 张嘴点击释放技能
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void GuiUseSkill(int id)
    {
        // Raises energy to the skill's cost when it falls short: energy 10 and cost 30 gives -20,
        // so energy becomes 30; otherwise the same value is set again, which still refreshes the
        // bar and buttons.
        int tempEndergy = SKillEnergy - skillButtons[id].skillData.skillCost;
        if (tempEndergy < 0)
        {
            SKillEnergy = SKillEnergy + -tempEndergy;
        }
        else
        {
            SKillEnergy = SKillEnergy;
        }
    }

    /// <summary>
    /// 设置第五波 技能按钮
    /// </summary>
    public void SetDisplayGuide6Data()
    {
        // Shows the big skill, tops energy up to its cost and puts the small skills back at -110
        // and -220.
        SelectSkill.SetActive(false);
        skillButtons[0].skillButton.gameObject.SetActive(true);
        GuiUseSkill(0);
        skillButtons[1].skillButton.transform.localPosition = new Vector3(-110, 0, 0);
        skillButtons[2].skillButton.transform.localPosition = new Vector3(-220, 0, 0);
    }
    /// <summary>
    /// 第六波隐藏技能按钮
    /// </summary>
    public void SetHideGuide7Data()
    {
        // Guide step that only hides the quick button.
        quickButton.SetActive(false);
    }
}
