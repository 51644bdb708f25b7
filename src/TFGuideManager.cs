/*
 * Runs the scripted tutorial for the early map levels and their battles. Start builds four guide
 * panels from loaded prefabs, loads the dialog and bubble tables, and fills four dictionaries that
 * map the zero-based TFMapLevelPanel.curLevelWave to callbacks for the map screen, deployment,
 * combat and combat end. Each public Excute method runs its entry only when IsInTCGuide agrees,
 * and that check tears the guide down otherwise. Callbacks chain stages: OpenDialogBox shows lines
 * with time paused, GuideClickButotn queues buttons that LateUpdate finds and highlights in turn,
 * and a stage's last step starts the next. The saved progress string tiro picks branches and
 * resume points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 关卡指引管理器（必须常驻场景，统一调用，切换场景不销毁）
/// </summary>
public class TFGuideManager : MonoBehaviour
{
    #region 静态数据
    /// <summary>
    /// Static handle to the live manager. Start sets it, and ClearData destroys the component and
    /// sets it back to null, so code reaching the guide through it sees null once the guide has
    /// been torn down.
    /// </summary>
    public static TFGuideManager instance = null;

    /// <summary>
    /// 当前处于的第几关
    /// </summary>
    public static int guideWave = 0;
    #endregion

    #region 公共属性
    /// <summary>
    /// UI界面指引箭头标志
    /// </summary>
    public Transform GuideSign { get; private set; }
    #endregion

    #region 私有参数
    //指引面板对象集合
    private Transform GuidePanel;
    /// <summary>
    /// Full-screen mask sprite. SetGuideBoxActive only changes its alpha, 0.4 while a button is
    /// highlighted and 0.01 otherwise, so the object stays active in both states.
    /// </summary>
    private UISprite GuideBox;
    /// <summary>
    /// Root of the dialog panel. CreateDialogBoxPanel caches its child widgets into dialogPart, and
    /// SetDialogBoxPanelActive shows or hides it between dialog lines.
    /// </summary>
    private Transform DialogBoxPanel;
    /// <summary>
    /// Widget references for the dialog box: the clickable box plus a texture, name label, content
    /// label and pointer for each of the left and right speakers. It is filled once in
    /// CreateDialogBoxPanel and passed unchanged to TFGuideUtility.CreateDialogBox for every line.
    /// </summary>
    private DialogPart dialogPart;
    /// <summary>
    /// Instance of the target panel that SetGameTargetTexture uses to show a looping image while
    /// the game is paused; it hides itself again when its box is clicked.
    /// </summary>
    private GameObject GameTarget;
    /// <summary>
    /// Button covering the target panel. Its onClick list is replaced on every SetGameTargetTexture
    /// call, so only the most recent callback and resume handler are attached.
    /// </summary>
    private UIButton targetBoxButton;
    /// <summary>
    /// Receives the texture loaded by name in SetGameTargetTexture and is then resized to pixel
    /// size.
    /// </summary>
    private UITexture targetTexutre;
    /// <summary>
    /// Instance of the new-feature panel. Its parts are copied into newFeature, which
    /// OpenNewFeatureTip hands to TFGuideUtility.
    /// </summary>
    private GameObject NewFeatureTarget;

    /// <summary>
    /// Bubble prefab loaded in LoadData. CreateBubblingDialog passes it to TFGuideUtility for every
    /// speech bubble, so bubbles depend on this load having completed.
    /// </summary>
    private GameObject pfbBubblingDialog;

    /// <summary>
    /// Every guide button path in this class is resolved with Find under this transform, so all
    /// paths such as "LevelPanel/..." or "CombatPanel/..." are relative to the UI camera object.
    /// </summary>
    private Transform uiCamera;      //UI相机

    private GameObject pfbTempClickButton;
    /// <summary>
    /// Holds only the most recent clone; each CreateTempButton call overwrites it, and the clone's
    /// own click handler destroys it through this field.
    /// </summary>
    private UIButton tempClickButton;
    /// <summary>
    /// Parts of the new-feature panel (the panel, its effect, the new tag and the box sprite),
    /// filled once in CreateNewFeaturePanel.
    /// </summary>
    private NewFeature newFeature;

    //当前指向的目标一类按钮
    [HideInInspector]
    public Transform curTargetButton;
    /// <summary>
    /// Path of the step that was last highlighted. FindButton returns at once while the current
    /// step still has this path, so a step is highlighted only once and not again every frame until
    /// its click advances the sequence.
    /// </summary>
    private string curTargetPath;

    //延迟自动点击的时间
    private float curTime;
    /// <summary>
    /// Unscaled seconds to wait after a button is found before it is highlighted: the duration plus
    /// delay of a TFDelayTween's tweener on that button, or zero.
    /// </summary>
    private float spaceTime;
    /// <summary>
    /// Starts false, so the first step ever found is highlighted in the same frame. After a
    /// highlight it is true, which makes the next found button record curTime and spaceTime once
    /// before waiting.
    /// </summary>
    private bool isExcute;

    //指向第一个引导按钮对象
    private GuideButton curGuideButton;

    //4关关闭大地图关卡页面的标识
    private bool isGuideClose4 = false;

    //引导7的按钮组
    private List<GuideButton> lsGuideButton7 = new List<GuideButton>();

    //指引按钮点击回调
    private event VoidCallback guideBtnCallback;
    //对话显示回调
    private event VoidCallback dialogCallBack;

    #endregion

    /// <summary>
    /// Order matters: the panels must be requested before LoadData and registration. instance is
    /// set first so that the callbacks below can already be reached through it.
    /// </summary>
    void Start()
    {
        instance = this;

        InitData();
        LoadData();
        RegisterLevelGuide();
    }

    void LateUpdate()
    {
        ///能一直查找，直到找到为止
        if (null != curGuideButton) FindButton(curGuideButton);
        ///临时调试指引接口
        if (Input.GetKeyDown(KeyCode.I)) SetTimeScale(1);
    }

    /// <summary>
    /// 初始化所有数据
    /// </summary>
    public void InitData()
    {
        // Each Create method loads a prefab, instantiates it under the UI root, caches its
        // children in the load callback and hides it until a guide step needs it.
        CreateGuidePanel();
        CreateDialogBoxPanel();
        CreateGameTargetPanel();
        CreateNewFeaturePanel();
    }

    /// <summary>
    /// 清理数据
    /// </summary>
    private void ClearData()
    {
        // Tears down the whole guide: it resets the wave, destroys the four panels, then destroys
        // this component and clears instance. The component is destroyed only while instance is
        // non-null, so a second call only resets the wave and skips objects that are already null.
        guideWave = 0;
        
        if (null != GuidePanel)
            Destroy(GuidePanel.gameObject);
        if (null != DialogBoxPanel)
            Destroy(DialogBoxPanel.gameObject);
        if (null != GameTarget)
            Destroy(GameTarget);
        if (null != NewFeatureTarget)
            Destroy(NewFeatureTarget);

        if (null != instance)
        {
            Destroy(this);
            instance = null;
        }
    }

    /// <summary>
    /// 加载指引所用资源
    /// </summary>
    private void LoadData()
    {
        //得到UI相机
        uiCamera = GameObject.Find("UIRoot/Camera").transform;

        //资源加载
        TFResources.Load("Guide/TableData/GuideDialog", (target) =>
        {
            //拿到TextAsset
            TextAsset dat = target as TextAsset;
            // Parses the dialog table into dicDialogData. The callers below index it by guide
            // number and then line number, for example dicDialogData[4][2] for the third line of
            // guide 4.
            TableGuideData.instance.ExplainData(dat.text);
        }, true);

        // The bubble table fills dicBubbleData, read the same way; group 0 is the pool that
        // CreateHuangZhong picks random lines from.
        TFResources.Load("Guide/TableData/BubbleData", (target) =>
        {
            //拿到TextAsset
            TextAsset dat = target as TextAsset;
            TableBubbleData.instance.ExplainData(dat.text);
        }, true);

        // Keeps the bubble prefab for CreateBubblingDialog.
        TFResources.Load("Guide/BubblingDialog", (target) =>
        {
            pfbBubblingDialog = target as GameObject;
        }, true);
    }

    /// <summary>
    /// 是否在TC指引中
    /// </summary>
    /// <returns></returns>
    private bool IsInTCGuide()
    {
        // Decides whether a guide may run for the selected level, and clears the whole guide
        // whenever it answers false. For example maxLevelWave 5 with curLevelWave 3 means the
        // level was cleared before, so the guide is destroyed. maxLevelWave 3 with curLevelWave 3
        // gives 3 < 25 and returns true. curLevelWave 25 or more also destroys it.
        bool isOk = false;

        if (TFMapLevelPanel.maxLevelWave > TFMapLevelPanel.curLevelWave)
        {
            //代表之前通关过了，当前是重置关卡页面，直接清除
            isOk = false;
            ClearData();
        }
        else if (TFMapLevelPanel.curLevelWave < guideCount)
        {
            //判断当前最大的关卡在指令范围内
            isOk = true;
        }
        else
        {
            isOk = false;
            ClearData();
        }
        return isOk;
    }

    /// <summary>
    /// 注册各关卡的指引回调
    /// </summary>
    private void RegisterLevelGuide()
    {
        // The check prevents a second call from adding the same keys again, which Dictionary.Add
        // would reject with an exception. Keys are the zero-based curLevelWave, so key 0 runs
        // GuideLevel1 and key 9 runs GuideLevel10; waves without a key run nothing.
        if (dicCombatBeforeGuide.Count == 0)
        {
            dicLevelGuide.Add(0, GuideLevel1);
            dicLevelGuide.Add(1, GuideLevel2);
            dicLevelGuide.Add(2, GuideLevel3);
            dicLevelGuide.Add(3, GuideLevel4);
            dicLevelGuide.Add(4, GuideLevel5);
            dicLevelGuide.Add(5, GuideLevel6);
            dicLevelGuide.Add(6, GuideLevel7);
            dicLevelGuide.Add(9, GuideLevel10);
            dicLevelGuide.Add(10, GuideLevel11);
            dicLevelGuide.Add(14, GuideLevel15);
            dicLevelGuide.Add(19, GuideLevel20);
            dicLevelGuide.Add(24, GuideLevel25);

            // Deployment guides. BeforeCombatGuideHide4 is shared by waves 4, 5, 7, 8 and 9, so
            // those levels only get its SetHideGuide4Data(6) call.
            dicCombatBeforeGuide.Add(0, BeforeCombatGuide1);
            dicCombatBeforeGuide.Add(1, BeforeCombatGuide2);
            dicCombatBeforeGuide.Add(2, BeforeCombatGuide3);
            dicCombatBeforeGuide.Add(3, BeforeCombatGuide4);
            dicCombatBeforeGuide.Add(4, BeforeCombatGuideHide4);
            dicCombatBeforeGuide.Add(5, BeforeCombatGuideHide4);
            dicCombatBeforeGuide.Add(6, BeforeCombatGuide7);
            dicCombatBeforeGuide.Add(7, BeforeCombatGuideHide4);
            dicCombatBeforeGuide.Add(8, BeforeCombatGuideHide4);
            dicCombatBeforeGuide.Add(9, BeforeCombatGuideHide4);

            // Combat guides. CombatingGuide8 is reused for waves 7 to 9 and CombatingGuide12 for
            // waves 11 to 13.
            dicCombatingGuide.Add(0, CombatingGuide1);
            dicCombatingGuide.Add(1, CombatingGuide2);
            dicCombatingGuide.Add(2, CombatingGuide3);
            dicCombatingGuide.Add(3, CombatingGuide4);
            dicCombatingGuide.Add(4, CombatingGuide5);
            dicCombatingGuide.Add(5, CombatingGuide6);
            dicCombatingGuide.Add(6, CombatingGuide7);
            dicCombatingGuide.Add(7, CombatingGuide8);
            dicCombatingGuide.Add(8, CombatingGuide8);
            dicCombatingGuide.Add(9, CombatingGuide8);
            dicCombatingGuide.Add(10, CombatingGuide11);
            dicCombatingGuide.Add(11, CombatingGuide12);
            dicCombatingGuide.Add(12, CombatingGuide12);
            dicCombatingGuide.Add(13, CombatingGuide12);

            // Combat-end guides exist only for waves 0, 9 and 13.
            dicCombatOverGuide.Add(0, CombatingOverGuide1);
            dicCombatOverGuide.Add(9, CombatingOverGuide10);
            dicCombatOverGuide.Add(13, CombatingOverGuide14);
        }
    }

    /// <summary>
    /// 加载外援英雄数据
    /// </summary>
    public void ExplainExterHeroData()
    {
        // Loads the helper-hero table and gives its text to TcpTCHero for parsing; nothing in this
        // class calls this method.
        TFResources.Load("Guide/TableData/HelpHeroData", (target) =>
        {
            //拿到TextAsset
            TextAsset dat = target as TextAsset;
            TcpTCHero.instance.ExplainExterHero(dat.text);
        }, true);
    }

    #region 指引步骤【请看成公式文档 TCGuide】

    /// <summary>
    /// 指引范围【0-8】【第1-9关】【也可长度为25的指引】
    /// </summary>
    private readonly int guideCount = 25;

    /// <summary>
    /// 设置指引字段
    /// </summary>
    /// <param name="step"></param>
    public static void SetGuideStep(string step)
    {
        // Stores the progress string that the branches below compare against fixed values such as
        // "2-1.0" or "4-2.3".
        TcpPlayerData.instance.tiro = step;
    }

    /// <summary>
    /// 添加指引字段到上传数据中
    /// </summary>
    /// <param name="dictarget"></param>
    /// <param name="step"></param>
    public void AddGuideStep(Dictionary<string, object> dictarget, string step)
    {
        // Dictionary.Add throws if the upload data already holds a "tiro" key, so this must be
        // called at most once per dictionary. The local copy is updated at the same time so later
        // branches see the new step without waiting for a reply.
        dictarget.Add("tiro", step);
        //容错处理：米有及时更新指引进度的处理
        TcpPlayerData.instance.tiro = step;
    }

    #region 点击大地图选择英雄上阵指引

    /// <summary>
    /// 存储指引回调
    /// </summary>
    private Dictionary<int, LevelGuideCallback> dicLevelGuide = new Dictionary<int, LevelGuideCallback>();
    /// <summary>
    /// 执行大地图第X关指引
    /// </summary>
    public void ExcuteLevelGuide()
    {
        // IsInTCGuide can destroy the guide, so no dictionary entry runs when it returns false.
        if (IsInTCGuide())
        {
            if (dicLevelGuide.ContainsKey(TFMapLevelPanel.curLevelWave))
                dicLevelGuide[TFMapLevelPanel.curLevelWave]();
        }
    }
    /// <summary>
    /// Signature shared by all four per-wave dictionaries.
    /// </summary>
    private delegate void LevelGuideCallback();

    /// <summary>
    /// 戏水
    /// </summary>
    private void GuideLevel1()
    {
        // Both lines are shown in sequence; the callback on the second line starts the button
        // steps once the player clicks past it.
        guideWave = 1;

        List<DialogData> lsDialog = new List<DialogData>() {
        new DialogData(TableGuideData.instance.dicDialogData[1][0]),
        new DialogData(TableGuideData.instance.dicDialogData[1][1],GuideClickGoCombatButton1)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击出征按钮
    /// </summary>
    private void GuideClickGoCombatButton1()
    {
        //获取出征按钮的位置
        Vector3 guidePos = ExpeditonPos();
        //创建临时按钮
        CreateTempButton(guidePos);

        EventDelegate.Add(tempClickButton.onClick, () =>
        {
            TFMainSceneManager.instance.RequestMapLevelData();
            Destroy(tempClickButton.gameObject);
        });

        // Steps are highlighted strictly in list order. Each one is highlighted only after its
        // path exists under the UI camera, so the combat button is not shown until the level panel
        // has opened.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("TempClickButton") ,
            new GuideButton("LevelPanel/NormalPanel/Button/nCombatButton"), //出征按钮
            new GuideButton("SelectHeroPanel/Right/ContinueButton")   //出战按钮
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 回春
    /// </summary>
    private void GuideLevel2()
    {
        guideWave = 2;
        // Opens the map level panel when it is not showing, so that the combat button path below
        // can be found.
        if (null == TFMapLevelPanel.instance)
            TFMainSceneManager.instance.RequestMapLevelData();

        List<DialogData> lsDialog = new List<DialogData>() 
        {
            new DialogData(TableGuideData.instance.dicDialogData[2][0]),
            new DialogData(TableGuideData.instance.dicDialogData[2][1],GuideClickGoCombatButton2)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击出征按钮
    /// </summary>
    private void GuideClickGoCombatButton2()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>();
        // At progress "2-1.0" the hero selection step is left out and the guide goes straight from
        // the combat button to continue.
        if (TcpPlayerData.instance.tiro == "2-1.0")
        {
            lsGuideButton.Add(new GuideButton("LevelPanel/NormalPanel/Button/nCombatButton"));    //出征按钮
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Right/ContinueButton"));
        }
        else
        {
            lsGuideButton.Add(new GuideButton("LevelPanel/NormalPanel/Button/nCombatButton"));    //出征按钮
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1031"));     //候选小乔
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Right/ContinueButton"));
        }

        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 杀敌
    /// </summary>
    private void GuideLevel3()
    {
        guideWave = 3;
        if (null == TFMapLevelPanel.instance)
            TFMainSceneManager.instance.RequestMapLevelData();

        List<DialogData> lsDialog = new List<DialogData>() 
        {
            new DialogData(TableGuideData.instance.dicDialogData[3][0],GuideClickGoCombatButton3)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击出征按钮
    /// </summary>
    private void GuideClickGoCombatButton3()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
           new GuideButton("LevelPanel/NormalPanel/Button/nCombatButton") , //出征按钮
           new GuideButton("SelectHeroPanel/Right/ContinueButton")   //出战按钮
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 围魏救赵
    /// </summary>
    private void GuideLevel4()
    {
        // The progress string picks where to resume: "2-1.0" starts the level dialog, "4-0.0" and
        // "4-1.0" resume at the recruit feature, and any other value goes straight to the
        // expedition steps.
        guideWave = 4;
        //走向2-1的后续
        if (TcpPlayerData.instance.tiro == "2-1.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<DialogData> lsDialog = new List<DialogData>() 
            {
                new DialogData(TableGuideData.instance.dicDialogData[4][0]),
                new DialogData(TableGuideData.instance.dicDialogData[4][1],GuideClickMapLevel4Step1)
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
        else if(TcpPlayerData.instance.tiro == "4-0.0" || TcpPlayerData.instance.tiro == "4-1.0")
        {
            //处在开启新系统招将的指引
            OpenNewFeaturesTip4();
        }
        else
        {
            GuideClickGoCombatButton4();
        }
    }

    /// <summary>
    /// 引导点击1-4关按钮
    /// </summary>
    private void GuideClickMapLevel4Step1()
    {
        // After the reward-box step this sequence ends. No step in this class calls
        // OpenGuideLevelDialog4Step1_1, which carries the guide on from here.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("LevelPanel/Left/MapLevel/MapPanel/MapGrid/Parent0/0"),   //1-4
            new GuideButton("LevelPanel/Left/TypeButton/BoxGrid/RewardBox1")  //宝箱奖励     
        };
        GuideClickButotn(lsGuideButton);
    }
    /// <summary>
    /// 引导查看关卡重置宝箱对话
    /// </summary>
    public void OpenGuideLevelDialog4Step1_1()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[4][2]),
            new DialogData(TableGuideData.instance.dicDialogData[4][3],GuideClickCloseMapLvelPanel4)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }
    /// <summary>
    /// 引导点击关卡页面关闭按钮
    /// </summary>
    private void GuideClickCloseMapLvelPanel4()
    {
        // When the close button is clicked, curLevelWave is set to 3 (the key of GuideLevel4)
        // before the recruit feature tip opens.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("LevelPanel/Top/Tween/CloseButton",()=>
            {
                TFMapLevelPanel.curLevelWave = 3;
                OpenNewFeaturesTip4();
            })
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 新系统开启的指引【招将（仅 测试服版）】
    /// </summary>
    private void OpenNewFeaturesTip4()
    {
        // The tip is placed over the world-space recruit object, converted to a UI position.
        SetTimeScale(1);
        Vector3 pos = HeroRecritePos();
        OpenNewFeatureTip(pos, GuideClickOpenReciutingHeroButton4, "n1");
    }

    /// <summary>
    /// 引导点击开启招募按钮
    /// </summary>
    private void GuideClickOpenReciutingHeroButton4()
    {
        //获取招将按钮的位置
        Vector3 guidePos = HeroRecritePos();
        ////创建临时按钮
        CreateTempButton(guidePos);

        EventDelegate.Add(tempClickButton.onClick, () =>
        {
            XHScenePanelManager.instance.OpenReciutingPanel();
            Destroy(tempClickButton.gameObject);
        });

        List<GuideButton> lsGuideButton = new List<GuideButton>();
        lsGuideButton.Add(new GuideButton("TempClickButton"));     //临时置位按钮
        if (TcpPlayerData.instance.tiro == "4-0.0")
        {
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][0]));   //普通招将
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][1]));      //普通招将按钮
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][2]));       //1级小乔英雄按钮
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][3]));       //一键上阵
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][4],OpenOpenReciutingHeroDialogPanel4));      //召唤按钮
        }
        else if (TcpPlayerData.instance.tiro == "4-1.0")
        {
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][2]));       //1级小乔英雄按钮
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][3]));       //一键上阵
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][4],OpenOpenReciutingHeroDialogPanel4));      //召唤按钮
        }

        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 招将对话
    /// </summary>
    private void OpenOpenReciutingHeroDialogPanel4()
    {
        // The final line sets isGuideClose4 before moving on, so GuideClickGoCombatButton4 first
        // adds a step for the confirm button contentPath[4][5].
        List<DialogData> lsDialog = new List<DialogData>() 
        {
            new DialogData(TableGuideData.instance.dicDialogData[4][4]),
            new DialogData(TableGuideData.instance.dicDialogData[4][5], () =>
                {
                    //停止自动招将，看第一次招将动作
                    isGuideClose4 = true;
                    GuideClickGoCombatButton4();
                })
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击出征按钮
    /// </summary>
    private void GuideClickGoCombatButton4()
    {
        // Also used directly from GuideLevel4 when no earlier stage is pending; in that case
        // isGuideClose4 is still false and the confirm step is left out.
        SetTimeScale(1);
        //获取出征按钮的位置
        Vector3 guidePos = ExpeditonPos();
        //创建临时按钮
        CreateTempButton(guidePos);

        EventDelegate.Add(tempClickButton.onClick, () =>
        {
            TFMainSceneManager.instance.RequestMapLevelData();
            Destroy(tempClickButton.gameObject);
        });

        List<GuideButton> lsGuideButton = new List<GuideButton>();

        //增加4关引导窗口的之后效果
        if (isGuideClose4) lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[4][5]));      //确认引导窗口按钮MY

        lsGuideButton.Add(new GuideButton("TempClickButton"));     //临时置位按钮
        lsGuideButton.Add(new GuideButton("LevelPanel/NormalPanel/Button/nCombatButton"));    //出征按钮

        // Each later progress value leaves out one more hero. For example "4-2.2" keeps only 1038
        // and 1023, and "4-2.4" or any other value adds no hero, so the combat button leads
        // straight to continue.
        if (TcpPlayerData.instance.tiro == "4-2.0")
        {
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1038"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1031"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1023"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1030"));
        }
        else if (TcpPlayerData.instance.tiro == "4-2.1")
        {
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1038"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1031"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1023"));
        }
        else if (TcpPlayerData.instance.tiro == "4-2.2")
        {
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1038"));
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1023"));
        }
        else if (TcpPlayerData.instance.tiro == "4-2.3")
        {
            lsGuideButton.Add(new GuideButton("SelectHeroPanel/Left/ClipPanel/HeroGrid/1038"));
        }
        else if (TcpPlayerData.instance.tiro == "4-2.4")
        {
        }
        lsGuideButton.Add(new GuideButton("SelectHeroPanel/Right/ContinueButton"));    //出战按钮
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 许田
    /// </summary>
    private void GuideLevel5()
    {
        // Levels 5 and 6 only record the wave and show nothing on the map.
        guideWave = 5;
    }

    /// <summary>
    /// 官渡
    /// </summary>
    private void GuideLevel6()
    {
        guideWave = 6;
    }

    /// <summary>
    /// 击溃战车
    /// </summary>
    private void GuideLevel7()
    {
        // At "4-2.4" or "7-1.0" the map dialog starts the task feature stage. Any other value
        // except "7-4.0" skips to the equipment dialog, and "7-4.0" shows nothing.
        guideWave = 7;
        //走向4-3-1的后续
        if (TcpPlayerData.instance.tiro == "4-2.4" || TcpPlayerData.instance.tiro == "7-1.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[7][0]),
            new DialogData(TableGuideData.instance.dicDialogData[7][1],GuideClickCloseMapLevelPanelButton7)
            };
            OpenDialogBox(lsDialog);   
            SetTimeScale(1);
        }
        else
        {
            if (TcpPlayerData.instance.tiro != "7-4.0")
            {
                Debug.Log("指引去装备");
                OpenGuideGetTaskDialog7_1();
            }
        }
    }
    /// <summary>
    /// 引导点击关卡面板的关闭按钮
    /// </summary>
    private void GuideClickCloseMapLevelPanelButton7()
    {
        // The close-button step carries OpenNewFeaturesTip7, so closing the map panel opens the
        // task feature tip.
        List<GuideButton> lsGuideButton = new List<GuideButton>()
        {
            new GuideButton("LevelPanel/Top/Tween/CloseButton",OpenNewFeaturesTip7)
        };
        
        GuideClickButotn(lsGuideButton);
        SetTimeScale(1);
    }

    /// <summary>
    /// 开启任务新功能【任务：点击任务按钮，弹窗点击第二个任务】
    /// </summary>
    private void OpenNewFeaturesTip7()
    {
        // The tip is placed at the world position of the task button taken from contentPath[7][0].
        Transform tarTrans = uiCamera.Find(XHGuidPathManager.Instance.contentPath[7][0]);
        Vector3 pos = tarTrans.position;
        OpenNewFeatureTip(pos, GuideClickOpenTaskButton7, "n2");
    }

    /// <summary>
    /// 引导点击任务按钮
    /// </summary>
    private void GuideClickOpenTaskButton7()
    {
        SetTimeScale(1);

        List<GuideButton> lsGuideButton = new List<GuideButton>() ;
        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][0]));     //任务按钮
        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][1]));      //装备任务
        // Two extra task steps are added only when the player arrives from "4-2.4".
        if (TcpPlayerData.instance.tiro == "4-2.4")
        {
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][2]));       //FairyDream任务
            lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][3]));       //TC任务
        }

        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][4]));       //Hero按钮
        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][5]));       //穿戴装备按钮
        // The back button's callback opens the equipment dialog, which links this stage to
        // GuideClickOpenHeroButton7.
        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][6],OpenGuideGetTaskDialog7_1));      //返回按钮
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 开启指引去获取装备【对话】
    /// </summary>
    private void OpenGuideGetTaskDialog7_1()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[7][2],GuideClickOpenHeroButton7)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击英雄按钮
    /// </summary>
    private void GuideClickOpenHeroButton7()
    {
        // Kept in a field rather than a local so that SetNewPath7 can retarget one of its steps
        // while the sequence runs.
        lsGuideButton7 = new List<GuideButton>();
        lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][7]));     //英雄按钮
        lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][8]));     //当前小乔
        // "7-1.1" swaps heroes before equipping, "7-2.0" equips directly, "7-3.0" only closes the
        // panel, and other values stop after the current-hero step.
        if (TcpPlayerData.instance.tiro == "7-1.1")
        {
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][9]));      //换下按钮
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][10]));       //需换上的英雄
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][11]));   //装备按钮
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][12]));     //关闭装备面板按钮
        }
        else if (TcpPlayerData.instance.tiro == "7-2.0")
        {
            //非主C英雄，直接装备
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][11]));       //非主C英雄，直接装备
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][12]));     //关闭按钮
        }
        else if (TcpPlayerData.instance.tiro == "7-3.0")
        {
            lsGuideButton7.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[7][12]));      //关闭按钮
        }

        GuideClickButotn(lsGuideButton7);
    }

    /// <summary>
    /// 当获取装备结束时的回调
    /// </summary>
    public void SetNewPath7(string str)
    {
        // Replaces the path of the second step (index 1). The list holds references, so if that
        // step is the active one FindButton reads the new path on the next frame. Lists with fewer
        // than two steps are left alone.
        if (lsGuideButton7.Count > 1) lsGuideButton7[1].btnPath = str;
    }

    /// <summary>
    /// 官渡
    /// </summary>
    private void GuideLevel10()
    {
        guideWave = 10;
        // Runs only at progress "7-4.0"; any other value records the wave and shows nothing.
        if (TcpPlayerData.instance.tiro == "7-4.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<DialogData> lsDialog = new List<DialogData>() {
                new DialogData(TableGuideData.instance.dicDialogData[10][0],GuideClickCloseMapLevelPanelButton10),
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
    }

    /// <summary>
    /// 引导点击关卡面板的关闭按钮
    /// </summary>
    private void GuideClickCloseMapLevelPanelButton10()
    {
        // Closes the map and then walks through the task button, the equipment task, the wear
        // button and the remove button in that order.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("LevelPanel/Top/Tween/CloseButton"),  //关闭大地图
            new GuideButton(XHGuidPathManager.Instance.contentPath[10][0]),   //任务按钮
            new GuideButton(XHGuidPathManager.Instance.contentPath[10][1]),    //装备任务
            new GuideButton(XHGuidPathManager.Instance.contentPath[10][2]),    //穿戴按钮
            new GuideButton(XHGuidPathManager.Instance.contentPath[10][3])     //卸下按钮
        };
        
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 界桥
    /// </summary>
    private void GuideLevel11()
    {
        guideWave = 11;
        // Runs only at "10-1.0" and goes straight to button steps with no dialog.
        if (TcpPlayerData.instance.tiro == "10-1.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<GuideButton> lsGuideButton = new List<GuideButton>() {
                new GuideButton("LevelPanel/Top/Tween/CloseButton"),  //关闭大地图
                new GuideButton(XHGuidPathManager.Instance.contentPath[11][0])    //台前幻梦
            };
            GuideClickButotn(lsGuideButton);
        }
    }

    /// <summary>
    /// 乌巢
    /// </summary>
    private void GuideLevel15()
    {
        guideWave = 15;
        // Runs only at "11-1.0", using the same close-then-open pattern as level 11.
        if (TcpPlayerData.instance.tiro == "11-1.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<GuideButton> lsGuideButton = new List<GuideButton>() 
            {
                new GuideButton("LevelPanel/Top/Tween/CloseButton"),  //关闭大地图
                new GuideButton(XHGuidPathManager.Instance.contentPath[15][0])    //台前竞技按钮
            };
            GuideClickButotn(lsGuideButton);
        }
    }

    /// <summary>
    /// 定军山
    /// </summary>
    private void GuideLevel20()
    {
        guideWave = 20;
        // Runs only at "15-1.0"; the tip waits for the hard toggle to exist because the level
        // panel may still be opening.
        if (TcpPlayerData.instance.tiro == "15-1.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            StartCoroutine(OpenNewHardLevelOpen20());
        }
    }
    /// <summary>
    /// Polls every 0.1 seconds until the toggle appears. WaitForSeconds counts scaled time, so the
    /// polling only advances while Time.timeScale is above zero.
    /// </summary>
    private IEnumerator OpenNewHardLevelOpen20()
    {
        Transform target = null;
        while (null == target)
        {
            target = uiCamera.Find("LevelPanel/Left/TypeButton/HardToggle");
            yield return new WaitForSeconds(0.1f);
        }
        Vector3 guidePos = target.position;
        OpenNewFeatureTip(guidePos, GuideClickOpenHardButton20, "n3");
    }

    /// <summary>
    /// A single step; clicking it ends the sequence and hides the guide panel.
    /// </summary>
    private void GuideClickOpenHardButton20()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("LevelPanel/Left/TypeButton/HardToggle")    //困难关卡按钮
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 落凤坡
    /// </summary>
    private void GuideLevel25()
    {
        guideWave = 25;
        // Runs only at "20-0.0"; the dialog's callback leads through the close button to the arena
        // feature tip.
        if (TcpPlayerData.instance.tiro == "20-0.0")
        {
            if (null == TFMapLevelPanel.instance)
                TFMainSceneManager.instance.RequestMapLevelData();

            List<DialogData> lsDialog = new List<DialogData>() {
                new DialogData(TableGuideData.instance.dicDialogData[25][0],GuideClickCloseMapLevelPanelButton25),
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
    }

    /// <summary>
    /// 引导点击关卡面板的关闭按钮
    /// </summary>
    private void GuideClickCloseMapLevelPanelButton25()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("LevelPanel/Top/Tween/CloseButton",OpenNewFeaturesTip25)
        };
        GuideClickButotn(lsGuideButton);
        SetTimeScale(1);
    }
    /// <summary>
    /// 开启竞技新功能
    /// </summary>
    private void OpenNewFeaturesTip25()
    {
        SetTimeScale(1);
        Vector3 pos = ArenaPos();
        OpenNewFeatureTip(pos, GuideClickOpenReciutingHeroButton25, "n4");
    }

    /// <summary>
    /// 引导点击开启竞技按钮
    /// </summary>
    private void GuideClickOpenReciutingHeroButton25()
    {
        //获取竞技按钮的位置
        Vector3 guidePos = ArenaPos();
        ////创建临时按钮
        CreateTempButton(guidePos);

        EventDelegate.Add(tempClickButton.onClick, () =>
        {
            XHScenePanelManager.instance.LoadArenaScene();
            Destroy(tempClickButton.gameObject);
        });

        List<GuideButton> lsGuideButton = new List<GuideButton>();
        lsGuideButton.Add(new GuideButton("TempClickButton"));     //临时置位按钮      
        lsGuideButton.Add(new GuideButton(XHGuidPathManager.Instance.contentPath[25][0], OpenDialogSelectHero25));     //打开战车页签      
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 开启选择英雄的对话框
    /// </summary>
    private void OpenDialogSelectHero25()
    {
        // A single closing line; OpenDialogBox restores normal speed once it is clicked.
        List<DialogData> lsDialog = new List<DialogData>() 
        {
            new DialogData(TableGuideData.instance.dicDialogData[25][1])
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    #endregion

    #region TC中的指引
    /// <summary>
    /// 储存TC战斗开始前【即部署战时】指引回调
    /// </summary>
    private Dictionary<int, LevelGuideCallback> dicCombatBeforeGuide = new Dictionary<int, LevelGuideCallback>();
    /// <summary>
    /// 执行战斗开始前【即部署战时】第X关指引
    /// </summary>
    public void ExcuteTCCombatBeforeGuide()
    {
        // Like ExcuteLevelGuide, it runs nothing after IsInTCGuide returns false.
        if (IsInTCGuide())
        {
            if (dicCombatBeforeGuide.ContainsKey(TFMapLevelPanel.curLevelWave))
                dicCombatBeforeGuide[TFMapLevelPanel.curLevelWave]();
        }
    }

    /// <summary>
    /// 引导1：战斗开始前（部署战）
    /// </summary>
    private void BeforeCombatGuide1()
    {
        // Prepares the battle UI for guide 1 and sets TFDanger.charaName, then counts the occupied
        // hero points: with none placed the placement dialog runs, otherwise it goes straight to
        // the start button.
        TFTCManager.instance.SetHideGuide1Data();
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFDanger.charaName = "Xiaoqiao";

        int heroCount = 0;
        foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
        {
            if (null != heroPointData.hero) heroCount++;
        }

        if (heroCount == 0)
        {
            List<DialogData> lsDialog = new List<DialogData>() 
            {
                new DialogData(TableGuideData.instance.dicDialogData[1][2],GuideEmbattleHero1)
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
        else
        {
            GuideClickStartCombatButton();
        }
    }

    /// <summary>
    /// 点击自动列阵
    /// </summary>
    private void GuideEmbattleHero1()
    {
        // The first step's callback attaches a delay tween to the hero button, so FindButton waits
        // for the panel's tween before highlighting the next step.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("CombatPanel/0",AddYieldTweenHeroButton1),                            //area0
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1038"),          //小乔
            new GuideButton("CombatPanel/AccreditHero/AccreditButton",OpenSuccessEmbattleDialog1)         //派遣
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 添加英雄头顶的延迟时间
    /// </summary>
    private void AddYieldTweenHeroButton1()
    {
        // FindButton reads this TFDelayTween's tweener duration plus delay and waits that long in
        // unscaled time before highlighting the hero button.
        TFDelayTween yieldTween = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1038").gameObject.AddComponent<TFDelayTween>();
        yieldTween.tweener = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel").gameObject.GetComponent<UITweener>();
    }

    /// <summary>
    /// 引导检验编队是否成功
    /// </summary>
    private void OpenSuccessEmbattleDialog1()
    {
        // Runs as a coroutine so the check can wait until the placement has actually taken effect.
        StartCoroutine(GetHeroCount1());
    }
    /// <summary>
    /// Polls every 0.1 seconds of scaled time until at least one hero point holds a hero, then
    /// shows the success line that leads to the start button.
    /// </summary>
    private IEnumerator GetHeroCount1()
    {
        int heroCount = 0;
        while (heroCount == 0)
        {
            foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
            {
                if (null != heroPointData.hero) heroCount++;
            }
            yield return new WaitForSeconds(0.1f);
        }

        List<DialogData> lsDialogData = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[1][3],GuideClickStartCombatButton)
        };
        OpenDialogBox(lsDialogData);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导点击开战按钮
    /// </summary>
    private void GuideClickStartCombatButton()
    {
        // One step; its click ends the sequence and hides the guide panel.
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("CombatPanel/EmbattlePanel/BottomRight/CombatButton")   //开始战斗
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 引导2：战斗开始前（部署战）
    /// </summary>
    private void BeforeCombatGuide2()
    {
        // Guide 2 expects the hero from level 1 already in place: exactly one hero starts the
        // placement guide, and any other count goes straight to the start button.
        TFTCManager.instance.SetHideGuide2Data();
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFDanger.charaName = "Xiaoqiao";

        int heroCount = 0;
        foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
        {
            if (null != heroPointData.hero) heroCount++;
        }

        if (heroCount == 1)
        {
            List<DialogData> lsDialog = new List<DialogData>() {
                new DialogData(TableGuideData.instance.dicDialogData[2][2],GuideEmbattleHero2)
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
        else
        {
            GuideClickStartCombatButton();
        }
    }

    /// <summary>
    /// 点击小乔头顶符号
    /// </summary>
    private void GuideEmbattleHero2()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("CombatPanel/1",AddYieldTweenHeroButton2),                                   //area1
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1031"),          //小乔
            new GuideButton("CombatPanel/AccreditHero/AccreditButton",OpenSuccessEmbattleDialog2)         //派遣
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 添加英雄头顶的延迟时间
    /// </summary>
    private void AddYieldTweenHeroButton2()
    {
        TFDelayTween yieldTween = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1031").gameObject.AddComponent<TFDelayTween>();
        yieldTween.tweener = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel").gameObject.GetComponent<UITweener>();
    }

    /// <summary>
    /// 引导检验编队是否成功
    /// </summary>
    private void OpenSuccessEmbattleDialog2()
    {
        StartCoroutine(GetHeroCount2());
    }
    private IEnumerator GetHeroCount2()
    {
        int heroCount = 0;
        // The count is reset on every pass so that it reflects the current points, and the loop
        // ends once two or more heroes are placed.
        while (heroCount < 2)
        {
            heroCount = 0;
            foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
            {
                if (null != heroPointData.hero) heroCount++;
            }
            yield return new WaitForSeconds(0.1f);
        }

        List<DialogData> lsDialogData = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[2][3],GuideClickStartCombatButton)
        };
        OpenDialogBox(lsDialogData);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导3：战斗开始前（部署战）
    /// </summary>
    private void BeforeCombatGuide3()
    {
        // Three lines are shown in a row, and the last one leads to the start button.
        TFTCManager.instance.SetHideGuide3Data();
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFDanger.charaName = "Xiaoqiao";

        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[3][1]),
            new DialogData(TableGuideData.instance.dicDialogData[3][2]),
            new DialogData(TableGuideData.instance.dicDialogData[3][3],GuideClickStartCombatButton)
        };
        OpenDialogBox(lsDialog);
        SetTimeScale(1);
    }

    /// <summary>
    /// 引导4：战斗开始前（部署战）
    /// </summary>
    private void BeforeCombatGuide4()
    {
        // Shows the hot points and the guide 4 combat panel layout before choosing a branch.
        BeforeCombatGuideHide4();
        //热点出现
        TFTCManager.instance.SetHideGuide4Data(6);
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFTCCombatPanel.instance.SetDisplayGuide4Data();
        TFDanger.charaName = "Xiaoqiao";

        // At "4-2.4" every hero is already placed, so only the start button is guided.
        if (TcpPlayerData.instance.tiro == "4-2.4")
        {
            GuideClickStartCombatButton();
        }
        else
        {
            List<DialogData> lsDialog = new List<DialogData>() {
                new DialogData(TableGuideData.instance.dicDialogData[4][6]),
                new DialogData(TableGuideData.instance.dicDialogData[4][7]),
                new DialogData(TableGuideData.instance.dicDialogData[4][8]),
                new DialogData(TableGuideData.instance.dicDialogData[4][9]),
                new DialogData(TableGuideData.instance.dicDialogData[4][10]),
                new DialogData(TableGuideData.instance.dicDialogData[4][11],OpenDiagrammaticSketch4)
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
    }
    /// <summary>
    /// 打开循环播放的动图
    /// </summary>
    private void OpenDiagrammaticSketch4()
    {
        // Pauses on the "4_1" image, and its box click starts the placement steps.
        SetGameTargetTexture("4_1", () =>
        {
            GuideEmbattleHero4();
        });
    }
    /// <summary>
    /// 点击热点编队，注：布阵为几个就会多几个选择
    /// </summary>
    private void GuideEmbattleHero4()
    {
        // Builds one three-step group per hero: a position, the hero's button, then dispatch. The
        // progress string decides how many groups are used, in the same order as the heroes
        // dropped in GuideClickGoCombatButton4. For example "4-2.1" gives three groups, nine
        // steps, plus the combat button for ten in all.
        List<GuideButton> lsGuideButton = new List<GuideButton>();
        List<GuideButton> zhanqi4step = new List<GuideButton>() 
        {
            new GuideButton("CombatPanel/7",() =>
            {
                //自动断开颤动功能
                AddYieldTweenHeroButton4(1030);
            }),                                                        //position
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1030"),        //张机
            new GuideButton("CombatPanel/AccreditHero/AccreditButton"),       //派遣
        };

        List<GuideButton> jiaxu4step = new List<GuideButton>() {
            new GuideButton("CombatPanel/3",() =>
            {
                AddYieldTweenHeroButton4(1031);
            }),                                                      //position
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1031"),         //小乔
            new GuideButton("CombatPanel/AccreditHero/AccreditButton"),       //派遣           
        };

        List<GuideButton> zhangbao4step = new List<GuideButton>() {
            new GuideButton("CombatPanel/0",() =>
            {
                AddYieldTweenHeroButton4(1023);
            }),                                                        //position   
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1023"),        //张宝
            new GuideButton("CombatPanel/AccreditHero/AccreditButton"),       //派遣
         
        };

        List<GuideButton> luxing4step = new List<GuideButton>() {
            new GuideButton("CombatPanel/5",() =>
            {
                AddYieldTweenHeroButton4(1038);
            }),                                                       //position  
            new GuideButton("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/1038"),         //小卢
            new GuideButton("CombatPanel/AccreditHero/AccreditButton"),       //派遣
        };

        if (TcpPlayerData.instance.tiro == "4-2.0")
        {
            lsGuideButton.AddRange(zhanqi4step);
            lsGuideButton.AddRange(jiaxu4step);
            lsGuideButton.AddRange(zhangbao4step);
            lsGuideButton.AddRange(luxing4step);
        }
        else if (TcpPlayerData.instance.tiro == "4-2.1")
        {
            lsGuideButton.AddRange(jiaxu4step);
            lsGuideButton.AddRange(zhangbao4step);
            lsGuideButton.AddRange(luxing4step);
        }
        else if (TcpPlayerData.instance.tiro == "4-2.2")
        {
            lsGuideButton.AddRange(zhangbao4step);
            lsGuideButton.AddRange(luxing4step);
        }
        else if (TcpPlayerData.instance.tiro == "4-2.3")
        {
            lsGuideButton.AddRange(luxing4step);
        }
        lsGuideButton.Add(new GuideButton("CombatPanel/EmbattlePanel/BottomRight/CombatButton"));       //开始战斗
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// Same as AddYieldTweenHeroButton1 but with the hero id appended to the grid path, for example
    /// 1030 gives ".../Grid/1030".
    /// </summary>
    private void AddYieldTweenHeroButton4(int id)
    {
        TFDelayTween yieldTween = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel/Grid/" + id).gameObject.AddComponent<TFDelayTween>();
        yieldTween.tweener = uiCamera.Find("CombatPanel/EmbattlePanel/BottomCenter/Panel").gameObject.GetComponent<UITweener>();
    }

    /// <summary>
    /// Used alone for waves 4, 5, 7, 8 and 9 and also as the first call of guides 4 and 7.
    /// </summary>
    private void BeforeCombatGuideHide4()
    {
        TFTCManager.instance.SetHideGuide4Data(6);
    }

    /// <summary>
    /// 引导7：战斗开始前（部署战）
    /// </summary>
    private void BeforeCombatGuide7()
    {
        // Applies the guide 7 panel layout and sets TFDanger.charaName before checking placement.
        BeforeCombatGuideHide4();
        TFTCCombatPanel.instance.SetHideGuide7Data();
        TFDanger.charaName = "Xiaoqiao";

        int heroCount = 0;
        foreach (TFTCManager.HeroPointData heroPointData in TFTCManager.instance.dicHeroData.Values)
        {
            if (null != heroPointData.hero) heroCount++;
        }

        // Only an empty formation gets the auto-formation dialog; otherwise this guide shows
        // nothing.
        if (heroCount == 0)
        {
            List<DialogData> lsDialog = new List<DialogData>() {
                new DialogData(TableGuideData.instance.dicDialogData[7][3],GuideAutoEmbattleHero7)
            };
            OpenDialogBox(lsDialog);
            SetTimeScale(1);
        }
    }

    /// <summary>
    /// 点击自动列阵
    /// </summary>
    private void GuideAutoEmbattleHero7()
    {
        // A single step on the auto-formation button, which ends the sequence.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
            new GuideButton("CombatPanel/EmbattlePanel/TopLeft/AutoEmbattleButton")    //自动编队
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 储存TC战斗中【即战斗期间】指引回调
    /// </summary>
    private Dictionary<int, LevelGuideCallback> dicCombatingGuide = new Dictionary<int, LevelGuideCallback>();
    /// <summary>
    /// 执行战斗中【即战斗期间】第X关指引
    /// </summary>
    public void ExcuteTCCombatingGuide()
    {
        // Same gate as the other Excute methods.
        if (IsInTCGuide())
        {
            if (dicCombatingGuide.ContainsKey(TFMapLevelPanel.curLevelWave))
                dicCombatingGuide[TFMapLevelPanel.curLevelWave]();
        }
    }

    /// <summary>
    /// 引导1：战斗开始中（接战斗前1）
    /// </summary>
    private void CombatingGuide1()
    {
        // Pauses on the "1_1" image; clicking its box resumes time and starts the scripted bubble
        // timeline.
        SetGameTargetTexture("1_1", () =>
        {
            StartCoroutine(CreateBubblingDialog1());
        });
    }
    /// <summary>
    /// 创建一个泡泡对话
    /// </summary>
    private IEnumerator CreateBubblingDialog1()
    {
        //前两段对话
        yield return new WaitForSeconds(3f);
        // The timeline runs on scaled time, so each dialog opened inside it pauses the script
        // until clicked. Left unpaused, its waits add up to about 59 seconds.
        Transform par1 = TFTCManager.instance.lsMonster[0].hpSlider.transform;
        // Bubbles parented to an hp slider use a local position of zero. Bubbles under
        // TFGlobal.UIParent use a world-to-UI position raised by 0.25 and pass false for
        // isLocalPos.
        CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[1][0], Vector3.zero);

        yield return new WaitForSeconds(1.5f);
        Transform par2 = TFGlobal.UIParent;
        // Computed once from hero point 0, so later bubbles stay at this spot even if the hero
        // moves.
        Vector3 pos1 = TFGlobal.WorldToUIPostion(TFTCManager.instance.dicHeroData[0].hero.transform.position) + new Vector3(0f, 0.25f, 0f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][1], pos1, false);

        //第二段之后的对话【先说三段】
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][2], pos1, false);
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][3], pos1, false);
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][4], pos1, false);
        //距离碰壁
        yield return new WaitForSeconds(1.5f);
        // Parent is the label parent of the first end target, which puts the bubble by that
        // target's counter.
        Transform par3 = TFTCManager.instance.lsEndTarget[0].countLabel.transform.parent;
        CreateBubblingDialog(par3, TableBubbleData.instance.dicBubbleData[1][5], pos1, true);

        //开启橙圆
        yield return new WaitForSeconds(3f);
        // Opens a one-line dialog that pauses the timeline until it is clicked.
        OpenCombatingDialog1_1();

        //开启引导
        yield return new WaitForSeconds(2f);
        Transform par4 = TFTCManager.instance.lsMonster[0].hpSlider.transform;
        CreateBubblingDialog(par4, TableBubbleData.instance.dicBubbleData[1][6], Vector3.zero);
        yield return new WaitForSeconds(5.5f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][7], pos1, false);
        yield return new WaitForSeconds(3f);
        OpenCombatingDialog1_2();
        yield return new WaitForSeconds(2f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][8], pos1, false);
        yield return new WaitForSeconds(10f);
        OpenCombatingDialog1_3();
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][9], pos1, false);
        yield return new WaitForSeconds(3f);

        //诸葛亮开始战斗
        CreateZhuGeLiang();
        // The new helper is kept from attacking for 2 seconds (0.5 + 1.5) so that its bubble shows
        // before it acts.
        TFTCManager.instance.dicHeroData[2].hero.SetAttackActive(false);
        yield return new WaitForSeconds(0.5f);
        Vector3 pos2 = TFGlobal.WorldToUIPostion(TFTCManager.instance.dicHeroData[2].hero.transform.position) + new Vector3(0f, 0.25f, 0f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][10], pos2, false);
        yield return new WaitForSeconds(1.5f);
        TFTCManager.instance.dicHeroData[2].hero.SetAttackActive(true);
        yield return new WaitForSeconds(1.5f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][11], pos2, false);

        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par3, TableBubbleData.instance.dicBubbleData[1][12], Vector3.zero, true);
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][13], pos2, false);
        yield return new WaitForSeconds(3f);
        CreateBubblingDialog(par2, TableBubbleData.instance.dicBubbleData[1][14], pos1, false);
    }

    /// <summary>
    /// Spawns helper 1004 at hero point 2, which the timeline then reads through dicHeroData[2].
    /// </summary>
    private void CreateZhuGeLiang()
    {
        TFTCManager.instance.CreateHelpCombatHero(2, 1004);
    }

    /// <summary>
    /// Uses the default isNormalTS, so time resumes when the line is clicked.
    /// </summary>
    private void OpenCombatingDialog1_1()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[1][4])
        };
        OpenDialogBox(lsDialog);
    }
    private void OpenCombatingDialog1_2()
    {
        //步骤指引
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[1][5],SetDisplayGuide1Data)
        };
        // Passes false, so the game stays paused after the line and the skill steps run frozen.
        // The last step's SetTimeScale(1) resumes play.
        OpenDialogBox(lsDialog, false);
    }
    private void OpenCombatingDialog1_3()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[1][6])
        };
        OpenDialogBox(lsDialog);
    }
    /// <summary>
    /// 引导的泡泡可以点击，解决指引遮挡
    /// </summary>
    private void SetDisplayGuide1Data()
    {
        // Makes the battle elements clickable above the guide mask and then starts the skill
        // steps.
        TFTCManager.instance.SetDisplayGuide1Data();
        TFTCCombatPanel.instance.SetDisplayGuide1Data();
        GuideReleaseSKill1();
    }
    private void GuideReleaseSKill1()
    {
        // Select skill2, then click point 0. The second step's callback resumes normal speed.
        List<GuideButton> lsGuideButton = new List<GuideButton>() 
        {
           new GuideButton("CombatPanel/CombatPanel/BottomLeft/Tween/Grid/skill2"),
           new GuideButton("CombatPanel/0", () => { SetTimeScale(1); })
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 引导2：战斗开始中（接战斗前2）
    /// </summary>
    private void CombatingGuide2()
    {
        // The helper is spawned at once at point 2, and the bubbles are positioned on hero point
        // 1.
        CreateZhuGeLiang();
        StartCoroutine(CreateBubblingDialog2());
    }
    /// <summary>
    /// Opens the skill dialog 4 seconds in, then a closing exchange after 3 more seconds of
    /// unpaused time, whose last line spawns the second helper.
    /// </summary>
    private IEnumerator CreateBubblingDialog2()
    {
        yield return new WaitForSeconds(1f);
        Transform par1 = TFGlobal.UIParent;
        Vector3 pos1 = TFGlobal.WorldToUIPostion(TFTCManager.instance.dicHeroData[1].hero.transform.position) + new Vector3(0f, 0.25f, 0f);
        CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[2][0], pos1, false);

        yield return new WaitForSeconds(3f);
        OpenCombatingDialog2_1();

        yield return new WaitForSeconds(3f);

        CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[2][1], pos1, false);
        yield return new WaitForSeconds(3f);
        OpenCombatingDialog2_2();
    }
    private void OpenCombatingDialog2_1()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[2][4],SetDisplayGuide2Data)
        };
        // Stays paused after the line, as in guide 1, until the skill steps resume time.
        OpenDialogBox(lsDialog, false);
    }

    /// <summary>
    /// 引导的泡泡可以点击，解决指引遮挡
    /// </summary>
    private void SetDisplayGuide2Data()
    {
        TFTCManager.instance.SetDisplayGuide1Data();
        TFTCCombatPanel.instance.SetDisplayGuide1Data();
        GuideReleaseSKill2();
    }
    private void GuideReleaseSKill2()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
           new GuideButton("CombatPanel/CombatPanel/BottomLeft/Tween/Grid/skill2") ,
           new GuideButton("CombatPanel/1",() => { SetTimeScale(1); })
        };
        GuideClickButotn(lsGuideButton);
    }

    private void OpenCombatingDialog2_2()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[2][5]),
            new DialogData(TableGuideData.instance.dicDialogData[2][6],CreateZhaoZiLong)
        };
        // Resumes normal speed after the last line, which spawns helper 1040 at point 3.
        OpenDialogBox(lsDialog, true);
    }

    private void CreateZhaoZiLong()
    {
        TFTCManager.instance.CreateHelpCombatHero(3, 1040);
    }

    /// <summary>
    /// 引导3：战斗开始中（接战斗前3）
    /// </summary>
    private void CombatingGuide3()
    {
        // Both earlier helpers are spawned at once, and two more arrive inside the coroutine.
        CreateZhuGeLiang();
        CreateZhaoZiLong();
        StartCoroutine(CreateBubblingDialog3());
    }

    /// <summary>
    /// Helper 1014 goes to point 4 and helper 1005 to point 5. The coroutine reads those points
    /// straight after spawning.
    /// </summary>
    private void CreateZhangFei()
    {
        TFTCManager.instance.CreateHelpCombatHero(4, 1014);
    }
    private void CreateGuoJia()
    {
        TFTCManager.instance.CreateHelpCombatHero(5, 1005);
    }

    /// <summary>
    /// Each helper arrives 7 seconds apart, stays idle for 2 seconds while its bubble shows, then
    /// may attack. The skill dialog follows, and after 25 seconds the boss bubbles appear.
    /// </summary>
    private IEnumerator CreateBubblingDialog3()
    {
        //介绍张飞
        yield return new WaitForSeconds(7f);
        CreateZhangFei();
        TFTCManager.instance.dicHeroData[4].hero.SetAttackActive(false);
        yield return new WaitForSeconds(0.5f);
        Transform par1 = TFGlobal.UIParent;
        Vector3 pos1 = TFGlobal.WorldToUIPostion(TFTCManager.instance.dicHeroData[4].hero.transform.position) + new Vector3(0f, 0.25f, 0f);
        CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[3][0], pos1, false);
        yield return new WaitForSeconds(1.5f);
        TFTCManager.instance.dicHeroData[4].hero.SetAttackActive(true);

        //介绍郭嘉
        yield return new WaitForSeconds(7f);
        CreateGuoJia();
        TFTCManager.instance.dicHeroData[5].hero.SetAttackActive(false);
        yield return new WaitForSeconds(0.5f);
        Vector3 pos2 = TFGlobal.WorldToUIPostion(TFTCManager.instance.dicHeroData[5].hero.transform.position) + new Vector3(0f, 0.25f, 0f);
        CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[3][1], pos2, false);
        yield return new WaitForSeconds(1.5f);
        TFTCManager.instance.dicHeroData[5].hero.SetAttackActive(true);

        //开启指引
        yield return new WaitForSeconds(3f);
        OpenCombatingDialog3_1();
        yield return new WaitForSeconds(25f);
        Transform par3 = FindBoss();
        CreateBubblingDialog(par3, TableBubbleData.instance.dicBubbleData[3][2], Vector3.zero, true);
        yield return new WaitForSeconds(3f);
        Transform par4 = FindBoss();
        CreateBubblingDialog(par4, TableBubbleData.instance.dicBubbleData[3][3], Vector3.zero, true);
        yield return new WaitForSeconds(10f);
        OpenCombatingDialog3_2();
    }
    /// <summary>
    /// Returns the hp slider of the first monster whose tcpMonsterData.img is 1006, or null when no
    /// such monster is alive.
    /// </summary>
    private Transform FindBoss()
    {
        Transform parT = null;
        foreach (TFMonster mItem in TFTCManager.instance.lsMonster)
        {
            if (mItem.tcpMonsterData.img == 1006)
            {
                parT = mItem.hpSlider.transform;
                break;
            }
        }
        return parT;
    }
    /// <summary>
    /// Stays paused after the line until the skill steps resume time.
    /// </summary>
    private void OpenCombatingDialog3_1()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[3][4],SetDisplayGuide3Data)
        };
        OpenDialogBox(lsDialog, false);
    }

    /// <summary>
    /// 引导的泡泡可以点击，解决指引遮挡
    /// </summary>
    private void SetDisplayGuide3Data()
    {
        TFTCManager.instance.SetDisplayGuide1Data();
        TFTCCombatPanel.instance.SetDisplayGuide1Data();
        GuideReleaseSKill3();
    }
    private void GuideReleaseSKill3()
    {
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
           new GuideButton("CombatPanel/CombatPanel/BottomLeft/Tween/Grid/skill2"),
           new GuideButton("CombatPanel/3",() => { SetTimeScale(1); })
        };
        GuideClickButotn(lsGuideButton);
    }

    private void OpenCombatingDialog3_2()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[3][5],SetDisplayGuide3Data_2)
        };
        OpenDialogBox(lsDialog, false);
    }
    private void SetDisplayGuide3Data_2()
    {
        // Applies the guide 3 panel state before the big-skill steps.
        TFTCCombatPanel.instance.SetDisplayGuide3Data();
        GuideReleaseSKill3_2();
    }
    private void GuideReleaseSKill3_2()
    {
        //主动释放一大招（模拟技能喊话的击杀boss）
        TFTCCombatPanel.instance.GuiUseSkill(1);

        //创建临时按钮
        tempClickButton = TFGlobal.InstantiateUIObject(pfbTempClickButton, new Vector3(30f, -10f, 0f), 1f).GetComponent<UIButton>();
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("CombatPanel/CombatPanel/BottomLeft/Tween/Grid/skill1"),
            new GuideButton("TempClickButton", () => { SetTimeScale(1); Destroy(tempClickButton.gameObject); })
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// 引导4：战斗开始中【每隔5s,冒一些黄忠的泡泡】
    /// </summary>
    private void CombatingGuide4()
    {
        // Spawns the same bubbling helper at point 6 as guides 5 to 8.
        StartCoroutine(CreateHuangZhong(6));
    }

    /// <summary>
    /// Spawns helper 1016 at the given point and keeps it idle for 1.5 seconds. It then shows one
    /// random line from bubble group 0 every 10 seconds while the hero exists and the battle is
    /// running. Random.Range with int bounds excludes the maximum, so a group of 4 lines gives
    /// indexes 0 to 3.
    /// </summary>
    private IEnumerator CreateHuangZhong(int posId)
    {
        TFTCManager.instance.CreateHelpCombatHero(posId, 1016);
        TFTCHero hreo = TFTCManager.instance.dicHeroData[posId].hero;
        hreo.SetAttackActive(false);
        yield return new WaitForSeconds(1.5f);
        hreo.SetAttackActive(true);
        
        Transform par1 = TFGlobal.UIParent;
        Vector3 pos1 = TFGlobal.WorldToUIPostion(hreo.transform.position) + new Vector3(0f, 0.25f, 0f);
        // The Unity null check is also true once the hero object is destroyed, which ends the
        // loop. pos1 is fixed before the loop starts.
        while (null != hreo && TFTCManager.instance.isCombatState)
        {
            int id = Random.Range(0, TableBubbleData.instance.dicBubbleData[0].Count);
            CreateBubblingDialog(par1, TableBubbleData.instance.dicBubbleData[0][id], pos1, false);
            yield return new WaitForSeconds(10f);
        }
    }

    /// <summary>
    /// Applies the guide 4 panel layout, starts the helper bubbles and pauses on the "5_1" image
    /// with no extra callback.
    /// </summary>
    private void CombatingGuide5()
    {
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFDanger.charaName = "Xiaoqiao";
        TFTCCombatPanel.instance.SetDisplayGuide4Data();
        StartCoroutine(CreateHuangZhong(6));
        SetGameTargetTexture("5_1", null);
    }

    /// <summary>
    /// The dialog's callback schedules a second dialog, which leads to the big-skill step.
    /// </summary>
    private void CombatingGuide6()
    {
        TFTCCombatPanel.instance.SetHideGuide1Data();
        TFDanger.charaName = "Xiaoqiao";
        TFTCCombatPanel.instance.SetDisplayGuide4Data();
        StartCoroutine(CreateHuangZhong(6));

        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[6][0],()=>
            {
                StartCoroutine(OpenCombatingDialog6_2());
            })
        };
        OpenDialogBox(lsDialog);
    }
    /// <summary>
    /// Waits 40 seconds of scaled time after the first dialog, then pauses with the big-skill line.
    /// </summary>
    private IEnumerator OpenCombatingDialog6_2()
    {
        yield return new WaitForSeconds(40f);
        List<DialogData> lsDialogData = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[6][1],GuideClickMasterBigSkill6)
        };
        OpenDialogBox(lsDialogData, false); 
    }
    private void GuideClickMasterBigSkill6()
    {
        // One step on skill0, whose callback resumes normal speed.
        TFTCCombatPanel.instance.SetDisplayGuide6Data();
        List<GuideButton> lsGuideButton = new List<GuideButton>() {
            new GuideButton("CombatPanel/CombatPanel/BottomLeft/Tween/Grid/skill0",()=>{SetTimeScale(1);})    //使用大招
        };
        GuideClickButotn(lsGuideButton);
    }

    /// <summary>
    /// Guide 7 adds the "7_1" image, while the shared guide 8 (waves 7 to 9) only starts the helper
    /// bubbles.
    /// </summary>
    private void CombatingGuide7()
    {
        StartCoroutine(CreateHuangZhong(6));
        SetGameTargetTexture("7_1", null);
    }
    private void CombatingGuide8()
    {
        TFDanger.charaName = "Xiaoqiao";
        StartCoroutine(CreateHuangZhong(6));
    }

    /// <summary>
    /// 引导11：战斗开始中（接战斗前11）
    /// </summary>
    private void CombatingGuide11()
    {
        // Guide 11 shows the "11_1" image; the shared guide 12 (waves 11 to 13) only sets the
        // character name.
        TFDanger.charaName = "Xiaoqiao";
        SetGameTargetTexture("11_1", null);
    }
    /// <summary>
    /// 引导12：战斗开始中（接战斗前12）
    /// </summary>
    private void CombatingGuide12()
    {
        TFDanger.charaName = "Xiaoqiao";
    }

    /// <summary>
    /// 储存TC战斗结束后【即战斗结束后】指引回调
    /// </summary>
    private Dictionary<int, LevelGuideCallback> dicCombatOverGuide = new Dictionary<int, LevelGuideCallback>();
    /// <summary>
    /// 执行战斗结束后第X关指引
    /// </summary>
    public void ExcuteTCCombatOverGuide()
    {
        // Same gate as the other Excute methods.
        if (IsInTCGuide())
        {
            if (dicCombatOverGuide.ContainsKey(TFMapLevelPanel.curLevelWave))
                dicCombatOverGuide[TFMapLevelPanel.curLevelWave]();
        }
    }

    /// <summary>
    /// 引导1：战斗结束中（战斗结束后恢复血量1）
    /// </summary>
    private void CombatingOverGuide1()
    {
        // A single line shown after the first battle ends.
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[1][7])
        };
        OpenDialogBox(lsDialog);
    }

    /// <summary>
    /// 引导10：战斗结束中（战斗结束后功能开启指引10）
    /// </summary>
    private void CombatingOverGuide10()
    {
        List<DialogData> lsDialog = new List<DialogData>() {
            new DialogData(TableGuideData.instance.dicDialogData[10][1]),
            new DialogData(TableGuideData.instance.dicDialogData[10][2])
        };
        // Two lines shown after the level 10 battle ends.
        OpenDialogBox(lsDialog);
    }

    /// <summary>
    /// 引导14:战斗结束中（战斗结束后功能开启指引14）
    /// </summary>
    private void CombatingOverGuide14()
    {
        List<DialogData> lsDialog = new List<DialogData>() 
        {
            new DialogData(TableGuideData.instance.dicDialogData[14][0]),
            new DialogData(TableGuideData.instance.dicDialogData[14][1]),
            new DialogData(TableGuideData.instance.dicDialogData[14][2]),
            new DialogData(TableGuideData.instance.dicDialogData[14][3]),
            new DialogData(TableGuideData.instance.dicDialogData[14][4])
        };
        OpenDialogBox(lsDialog);
        // The character name changes only here, after the five-line dialog has been opened.
        TFDanger.charaName = "Liuchan";
    }
    #endregion

    #endregion

    #region 公共函数
    /// <summary>
    /// 二级ui功能：设置指引面板的显示与否【TC内部使用：TFTCManager.cs】
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetGuidePanelActive(bool isEnable)
    {
        // Changes the panel only when the state differs.
        if (GuidePanel.gameObject.activeSelf != isEnable)
        {
            GuidePanel.gameObject.SetActive(isEnable);
        }
    }
    #endregion

    #region 指引面板通用方法
    /// <summary>
    /// 创建指引面板
    /// </summary>
    private void CreateGuidePanel()
    {
        TFResources.Load("Guide/GuidePanel", (target) =>
        {
            GuidePanel = TFGlobal.InstantiateUIObject(target, TFGameManager.instance.UIRootParent, 1f).transform;
            GuideBox = GuidePanel.Find("Box").GetComponent<UISprite>();
            GuideSign = GuidePanel.Find("GuideSign");
            pfbTempClickButton = GuidePanel.Find("TempClickButton").gameObject;
            SetGuidePanelActive(false);
        }, true);
    }

    /// <summary>
    /// 设置UI界面【不同深度需做调整】目标按钮到指引页面
    /// </summary>
    /// <param name="button"></param>
    private void SetUITargetToGuidePanel(UIButton button)
    {
        //设置
        TFGuideUtility.instance.SetButtonToGuidePanel(button, GuidePanel);

        // SetButtonToGuidePanel sets curButton and buttonGuidePos, so the arrow moves onto the
        // button before the mask is shown. ClickGuideButtonEvent is then added to the button's own
        // click list.
        GuideSign.position = TFGuideUtility.instance.buttonGuidePos;
        SetGuidePanelActive(true);
        SetGuideBoxActive(true);

        ///按钮点击事件
        EventDelegate.Add(TFGuideUtility.instance.curButton.onClick, ClickGuideButtonEvent);
    }

    /// <summary>
    /// 引指按钮作为特殊处理【优先于原有点击事件】
    /// </summary>
    public void ClickGuideButtonEvent()
    {
        // Runs the callbacks collected for this step, including GuideClickButotn's advance, and
        // clears them so each runs once. It then fades the mask and unhooks itself so later clicks
        // on the same button do nothing for the guide.
        if (null != guideBtnCallback)
        {
            guideBtnCallback();
            guideBtnCallback = null;
        }
        SetGuideBoxActive(false);
        EventDelegate.Remove(TFGuideUtility.instance.curButton.onClick, ClickGuideButtonEvent);
    }

    /// <summary>
    /// 设置指引框显示
    /// </summary>
    /// <param name="isEnable"></param>
    private void SetGuideBoxActive(bool isEnable)
    {
        // The mask object stays active in both states; only its alpha changes, and hiding also
        // moves the arrow to x = 1000 so it is off screen.
        if (isEnable)
        {
            GuideBox.color = new Color(GuideBox.color.r, GuideBox.color.g, GuideBox.color.b, 0.4f);
        }
        else
        {
            GuideBox.color = new Color(GuideBox.color.r, GuideBox.color.g, GuideBox.color.b, 0.01f);
            GuideSign.localPosition = new Vector3(1000, 0, 0);
        }
    }


    /// <summary>
    /// 找到目标按钮
    /// </summary>
    /// <param name="guideButton">按钮path</param>
    private void FindButton(GuideButton guideButton)
    {
        //如果和当前目标path一致，不再查找
        if (curTargetPath == guideButton.btnPath) return;

        //能一直查找，直到找到为止
        if (null == curTargetButton)
        {
            // Find returns null until the path exists, so the lookup is retried every frame from
            // LateUpdate.
            curTargetButton = uiCamera.Find(guideButton.btnPath);
        }
        else
        {
            ///当按钮有延迟操作【timeScale设置为0颤动时】，做点击操作处理
            if (isExcute)
            {
                //获取当前计时值
                curTime = Time.unscaledTime;

                //获取英雄头顶延迟脚本
                TFDelayTween tdTween = curTargetButton.GetComponent<TFDelayTween>();
                //如果延迟脚本存在且开启，添加延迟时间到检测的时间间隔
                if (null != tdTween && tdTween.tweener.enabled)
                {
                    //等待的延迟时间
                    spaceTime = tdTween.tweener.duration + tdTween.tweener.delay;
                }
                else
                {
                    spaceTime = 0f;
                }

                isExcute = false;
            }

            // Uses unscaled time because dialogs set timeScale to 0. For a button found with no
            // delay tween: the found frame records curTime and spaceTime 0 and fails 0 > 0, then
            // the next frame passes. With a tween of duration 0.3 and delay 0.2 it waits just over
            // 0.5 seconds.
            if (Time.unscaledTime - curTime > spaceTime && !isExcute)
            {
                ///按钮参与指引爆光
                UIButton but = curTargetButton.GetComponent<UIButton>();

                // Highlights the button and adds the step's own callback, which holds the advance
                // added in GuideClickButotn. It then clears curTargetButton and records the path
                // so the next step is looked up from scratch.
                SetUITargetToGuidePanel(but);
                //指引事件添加到按钮上，指引按钮有特殊【当按钮有特殊的可执行回调时】
                if (null != guideButton.clickCallback) guideBtnCallback += guideButton.clickCallback;

                isExcute = true;
                curTargetButton = null;

                curTargetPath = guideButton.btnPath;
            }
        }
    }

    /// <summary>
    /// 引导点击按钮处理
    /// </summary>
    /// <param name="lsGuideButton"></param>
    private void GuideClickButotn(List<GuideButton> lsGuideButton)
    {
        // All steps share one counter captured by the closures. With three steps, clicking step 0
        // moves to step 1 and step 1 to step 2; step 2 finds step equal to Count - 1, so it clears
        // curGuideButton and hides the panel. The list must have at least one step.
        int step = 0;

        for (int i = 0; i < lsGuideButton.Count; i++)
        {
            lsGuideButton[i].clickCallback += () =>
            {
                if (step < lsGuideButton.Count - 1)
                {
                    step++;
                    curGuideButton = lsGuideButton[step];
                }
                else
                {
                    curGuideButton = null;
                    SetGuidePanelActive(false);
                }
            };
        }

        //初始化按钮
        curGuideButton = lsGuideButton[0];
    }
    #endregion

    #region 对话面板通用方法
    /// <summary>
    /// 创建对话面板
    /// </summary>
    private void CreateDialogBoxPanel()
    {
        // Caches both speaker sides of the dialog box, then hides the panel until the first line
        // is shown.
        TFResources.Load("Guide/DialogBoxPanel", (target) =>
        {
            DialogBoxPanel = TFGlobal.InstantiateUIObject(target, TFGameManager.instance.UIRootParent, 1f).transform;

            dialogPart.box = DialogBoxPanel.Find("Box").gameObject;
            dialogPart.leftTexture = DialogBoxPanel.Find("BottomLeft/Texture").GetComponent<UITexture>();
            dialogPart.leftNameLabel = DialogBoxPanel.Find("BottomLeft/nameLabel").GetComponent<UILabel>();
            dialogPart.leftContentLabel = DialogBoxPanel.Find("Label/leftLabel").GetComponent<UILabel>();
            dialogPart.leftPoint = DialogBoxPanel.Find("Point/left").gameObject;

            dialogPart.rightTexture = DialogBoxPanel.Find("BottomRight/Texture").GetComponent<UITexture>();
            dialogPart.rightNameLabel = DialogBoxPanel.Find("BottomRight/nameLabel").GetComponent<UILabel>();
            dialogPart.rightContentLabel = DialogBoxPanel.Find("Label/righttLabel").GetComponent<UILabel>();
            dialogPart.rightPoint = DialogBoxPanel.Find("Point/right").gameObject;

            SetDialogBoxPanelActive(false);
        }, true);
    }

    /// <summary>
    /// 设置对话面板的显示
    /// </summary>
    /// <param name="isEnable"></param>
    public void SetDialogBoxPanelActive(bool isEnable)
    {
        // Changes the panel only when the state differs.
        if (DialogBoxPanel.gameObject.activeSelf != isEnable)
        {
            DialogBoxPanel.gameObject.SetActive(isEnable);
        }
    }

    /// <summary>
    /// 设置游戏的时间
    /// </summary>
    /// <param name="timeScale"></param>
    private void SetTimeScale(int timeScale)
    {
        // Writes Time.timeScale only when it differs. Every caller passes 0 or 1.
        if (Time.timeScale != timeScale) Time.timeScale = timeScale;
    }

    //点击对话时执行的步骤
    private void SetDialogConnect(DialogData dialogData)
    {
        // Fills the box with the line, then replaces the box's click handler so a click runs only
        // this line's callback. Time freezes while the line is showing.
        TFGuideUtility.instance.CreateDialogBox(dialogData, dialogPart);
        SetDialogBoxPanelActive(true);
        //清除之前添加的监听事件
        UIEventListener.Get(dialogPart.box).onClick = null;
        if (null != dialogData.clickCallback)
            UIEventListener.Get(dialogPart.box).onClick += (target) =>
            {
                dialogData.clickCallback();
            };

        if (null != dialogCallBack)
        {
            dialogCallBack();
        }

        SetTimeScale(0);
    }

    /// <summary>
    /// 打开对话框
    /// </summary>
    /// <param name="lsDialog"></param>
    /// <param name="isNormalTS">是否是指引结束后恢复为常速</param>
    public void OpenDialogBox(List<DialogData> lsDialog, bool isNormalTS = true)
    {
        // Chains the lines with a shared counter, as GuideClickButotn does. Two lines: clicking
        // the first shows the second, and clicking the second sets timeScale to 1, or to 0 when
        // isNormalTS is false, and hides the panel. The list must have at least one line.
        int step = 0;
        for (int i = 0; i < lsDialog.Count; i++)
        {
            lsDialog[i].clickCallback += () =>
            {
                if (step < lsDialog.Count - 1)
                {
                    step++;
                    SetDialogConnect(lsDialog[step]);
                }
                else
                {
                    if (isNormalTS)
                    {
                        SetTimeScale(1);
                    }
                    else
                    {
                        SetTimeScale(0);
                    }
                    SetDialogBoxPanelActive(false);
                }
            };
        }

        SetDialogConnect(lsDialog[0]);
    }
    #endregion

    #region 游戏目标指引

    /// <summary>
    /// 二级ui功能：创建游戏目标面板
    /// </summary>
    private void CreateGameTargetPanel()
    {
        // Caches the texture and box button, then hides the panel.
        TFResources.Load("Guide/GuideTargetPanel", (target) =>
        {
            GameTarget = TFGlobal.InstantiateUIObject(target, TFGameManager.instance.UIRootParent, 1f);
            targetTexutre = GameTarget.transform.Find("Texture").GetComponent<UITexture>();
            targetBoxButton = GameTarget.transform.Find("Box").GetComponent<UIButton>();
            SetGameTargetPanelActive(false);

        }, true);
    }

    /// <summary>
    /// 设置游戏目标面板的显示与否
    /// </summary>
    /// <param name="isEnable"></param>
    private void SetGameTargetPanelActive(bool isEnable)
    {
        // Changes the panel only when the state differs.
        if (GameTarget.activeSelf != isEnable)
        {
            GameTarget.SetActive(isEnable);
        }
    }

    /// <summary>
    /// 播放GIF指引
    /// </summary>
    /// <param name="textureName">序列图名字</param>
    /// <param name="callback">按钮回调</param>
    private void SetGameTargetTexture(string textureName, EventDelegate.Callback callback)
    {
        // Shows the panel and freezes time at once; the texture arrives in the load callback.
        // EventDelegate.Set replaces earlier listeners with callback, and the added handler then
        // resumes time and hides the panel.
        SetGameTargetPanelActive(true);
        Time.timeScale = 0;
        TFResources.Load("Guide/Texture/" + textureName, (target) =>
        {
            if (null != target)
            {
                targetTexutre.mainTexture = target as Texture;
                targetTexutre.MakePixelPerfect();
            }
        }, true);

        EventDelegate.Set(targetBoxButton.onClick, callback);
        EventDelegate.Add(targetBoxButton.onClick, () =>
        {
            Time.timeScale = 1f;
            SetGameTargetPanelActive(false);
        });
    }

    #endregion

    #region 泡泡对话指引
    /// <summary>
    /// 创建一个泡泡指引
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="bubleData"></param>
    /// <param name="pos"></param>
    public void CreateBubblingDialog(Transform parent, GuideBubbleData bubleData, Vector3 pos, bool isLocalPos = true)
    {
        // Forwards the bubble's content and toward fields, together with the cached prefab, to
        // TFGuideUtility.
        TFGuideUtility.instance.CreateBubblingDialog(pfbBubblingDialog, parent, bubleData.content, bubleData.toward, pos, isLocalPos);
    }
    #endregion

    #region 达成功能开启指引【通用功能：高亮，波光拱卫】
    private void CreateNewFeaturePanel()
    {
        // Fills the newFeature parts from the instantiated panel and hides it until
        // OpenNewFeatureTip is called.
        TFResources.Load("Guide/NewFeaturePanel", (target) =>
        {
            NewFeatureTarget = TFGlobal.InstantiateUIObject(target, TFGameManager.instance.UIRootParent, 1f);
            newFeature.NewFeaturePanel = NewFeatureTarget;
            newFeature.Effect = NewFeatureTarget.transform.Find("Effect").gameObject;
            newFeature.NewTag = NewFeatureTarget.transform.Find("NewTag").GetComponent<UITexture>();
            newFeature.BoxSprite = NewFeatureTarget.transform.Find("Box").GetComponent<UISprite>();

            NewFeatureTarget.SetActive(false);
        }, true);
    }

    /// <summary>
    ///公开对外接口，开启新功能指示
    /// </summary>
    /// <param name="pos">新功能世界坐标位置</param>
    /// <param name="callback">物体点击回调</param>
    /// <param name="textureName">切换按钮UI图名</param>
    public void OpenNewFeatureTip(Vector3 pos, EventDelegate.Callback callback, string textureName)
    {
        // TFGuideUtility receives the cached parts, the position, the click callback and the
        // texture name.
        TFGuideUtility.instance.OpenNewFeature(newFeature, pos, callback, textureName);
    }

    #endregion

    #region 功能引导专用【没有单切版，都只支持目标点舞台】
    /// <summary>
    /// 出征场景的出征按钮位置
    /// </summary>
    private Vector3 ExpeditonPos()
    {
        Transform tarTrans = GameObject.Find("XHManager2DElement/XHMainScene2D/DragMove/Model/Expediton").transform;
        //由3D转为UI位置
        Vector3 pos = TFGlobal.WorldToUIPostion(tarTrans.position);
        return pos;
    }

    /// <summary>
    /// 主界面左下上方得神秘老人的位置
    /// </summary>
    private Vector3 HeroRecritePos()
    {
        Transform tarTrans = GameObject.Find("XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite").transform;
        //由3D转为UI位置
        Vector3 pos = TFGlobal.WorldToUIPostion(tarTrans.position);
        return pos;
    }

    /// <summary>
    /// 主界面竞技场入口位置
    /// </summary>
    private Vector3 ArenaPos()
    {
        // Same conversion for the arena object used by guide 25.
        Transform tarTrans = GameObject.Find("XHManager2DElement/XHMainScene2D/DragMove/Model/Arena").transform;
        //由3D转为UI位置
        Vector3 pos = TFGlobal.WorldToUIPostion(tarTrans.position);
        return pos;
    }

    private void CreateTempButton(Vector3 guidePos)
    {
        // Clones the template and moves it to the converted position; the caller attaches its
        // click handler.
        tempClickButton = TFGlobal.InstantiateUIObject(pfbTempClickButton, 1f).GetComponent<UIButton>();
        tempClickButton.transform.position = guidePos;
    }
    #endregion
}
