/*
 * Runs the main-scene UI as a singleton behaviour. It builds the 2D background layer, the main
 * panel and the title bar through chained asynchronous prefab loads. Each feature entry point
 * checks the player level or the highest cleared stage, then sends a server request whose reply
 * handler parses the data and opens the matching panel. Shared state ties the steps together: the
 * static instance, manager2DElement and effect2DParent, the titlePanelList stack of open panels,
 * and the isOtherBack and isExitGame flags. Several reply handlers subscribe to openWindowFinsh to
 * receive the opened window, then unsubscribe inside the callback so it runs only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// xh主场景ui管理类
/// </summary>
public class XHScenePanelManager : XHDestroyWindow
{
    /// <summary>
    /// The title element.
    /// </summary>
    private GameObject titleElement;

    /// <summary>
    /// The main scene target.
    /// </summary>
    public GameObject mainSceneTarget;

    /// <summary>
    /// The main scene.
    /// </summary>
    private GameObject mainScene;

    /// <summary>
    /// The arena scene.
    /// </summary>
    private GameObject arenaScene;

    /// <summary>
    /// The arena target.
    /// </summary>
    private GameObject arenaBgTarget;

    /// <summary>
    /// The arena bg texture.
    /// </summary>
    private Texture arenaBgTexture;

    /// <summary>
    /// The main bg target.
    /// </summary>
    private GameObject mainBgTarget;

    /// <summary>
    /// The text RGB.
    /// </summary>
    private string textRGB = "[dfd093]";

    /// <summary>
    /// The texture prefab.
    /// </summary>
    [HideInInspector]
    public GameObject texturePrefab;

    /// <summary>
    /// The instance.
    /// </summary>
    public static XHScenePanelManager instance;

    /// <summary>
    /// The player info type.
    /// </summary>
    private XHPlayerInfoType[] playerInfoType;

    /// <summary>
    /// The star prefab.
    /// </summary>
    [HideInInspector]
    public GameObject starPrefab;

    /// <summary>
    /// 服务器返回的消息
    /// </summary>
    private string serverMesg;

    /// <summary>
    /// The manager2 d element.
    /// </summary>
    [HideInInspector]
    public Transform manager2DElement;

      /// <summary>
      /// The effect2 d parent.
      /// </summary>
    [HideInInspector]
    public Transform effect2DParent;

    /// <summary>
    /// The size of the bg.
    /// </summary>
    [HideInInspector]
    public Vector3 bgSize;

      /// <summary>
      /// 用于点击关闭界面的碰撞机
      /// </summary>
    [HideInInspector]
    public GameObject boxColliderTarget;

    /// <summary>
    /// The uplode prefab.
    /// </summary>
    private GameObject uplodePrefab;

    /// <summary>
    /// The uplode target.
    /// </summary>
    private Transform uplodeTarget;

    /// <summary>
    /// The is exit game.
    /// </summary>
    private bool isExitGame;

    /// <summary>
    /// The is other back.
    /// </summary>
    private bool isOtherBack;

    /// <summary>
    /// 体力 panel
    /// </summary>
    private GameObject tiliPanel;

    /// <summary>
    /// The title panel list.
    /// </summary>
    [HideInInspector]
    public List<GameObject> titlePanelList = new List<GameObject>();

    /// <summary>
    /// 需要打开功能状态判断列表
    /// </summary>
    private List<string> condOpenFunction = new List<string>() { "Btn3", "Btn10", "Btn11", "HeroRecrite", "Arena" };

    /// <summary>
    /// The system function.
    /// </summary>
    public Dictionary<int, string> systemFunction = new Dictionary<int, string>();

    /// <summary>
    /// The androidactivity.
    /// </summary>
    public AndroidJavaObject androidActivity;

    /// <summary>
    /// The wv.
    /// </summary>
    private static XHLoadAssetBundle.LoadAssetBundleFinshDel wv;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The static is set in Awake so that other scripts and the delegates in this class can
        // reach the manager through instance before any Start runs; a second manager would
        // overwrite it.
        instance = this;
        XHFixedConstFunction.Insatnce.uiParentTarget = transform;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Each key is a stage threshold and each value is "function key|remind text".
        // ResultOpenFunction splits the value on '|', so every entry needs exactly that shape. For
        // example, 24 maps "Arena" to the text shown while the highest cleared stage is below 24.
        systemFunction.Add(3, "HeroRecrite|通关【广宗】后开启");
        systemFunction.Add(6, "Btn3|通关【长杜】后开启");
        systemFunction.Add(10, "Btn10|通关【仓亭】后开启");
        systemFunction.Add(14, "Btn11|通关【南阳】后开启");
        systemFunction.Add(24, "Arena|通关【武平】后开启");

        // The update message component and the current Android activity (which takes the pay
        // calls) are set on every platform except the Windows editor.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            gameObject.AddComponent<TDUpdateMesg>();
            // Unity's UnityPlayer class holds the running Android activity in its static
            // currentActivity field, and that object is read here through JNI.
            androidActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// 需要打开功能状态判断
    /// </summary>
    /// <returns>The open.</returns>
    /// <param name="str">String.</param>
    public string IsOpenCondition(string str)
    {
        // Only the five listed function keys are echoed back. Any other string gives an empty
        // result, so callers can test the result with IsNullOrEmpty.
        if (condOpenFunction.Contains(str))
        {
            return str;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 判断功能是否已开启
    /// </summary>
    /// <returns><c>true</c>, if the function is open, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    /// <param name="str">String.</param>
    public bool ResultOpenFunction(int key, string str)
    {
        // Each function key appears in only one entry, so at most one entry matches and the
        // enumeration order does not matter. For example, with key 20 and "Arena": 20 < 24, so the
        // remind is shown and the method returns false. With key 24 the check passes. A function
        // key that is not in the table always passes.
        foreach (KeyValuePair<int, string> a in systemFunction)
        {
            // value[0] is the function key and value[1] is the remind text shown when the function
            // is blocked.
            string[] value = a.Value.GetStrArray('|');
            if (str == value[0] && key < a.Key)
            {
                XHUIViewPublicFunction.LoadRemind(value[1]);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Once set, BackQianLiZouPanel and PerformTitleCloseEvent no longer start coroutines on
        // this behaviour while it is being torn down.
        isExitGame = true;
    }

    /// <summary>
    /// Gets the U.
    /// </summary>
    private void GetUICamera()
    {
        // The callback instantiates the 2D element, moves it to the top-right screen corner while
        // it is still parented here, and reads its local offset to get the background size. It
        // then detaches the element and recentres it at the world origin.
        LoaderInfo.CallBack ld = delegate(Object target)
        {
            manager2DElement = ((GameObject)Instantiate((GameObject)target)).transform;
            manager2DElement.parent = transform;
            manager2DElement.name = "XHManager2DElement";
            if (UICamera.currentCamera != null)
            {
                Camera main = UICamera.currentCamera;
                // The screen point (Screen.width, Screen.height) is the top-right corner. Passing
                // the element's own z keeps its depth unchanged during the conversion.
                Vector3 startCoord = main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, manager2DElement.transform.position.z));
                manager2DElement.transform.position = startCoord;
                // Doubling the corner offset gives the full width and height. For example, a local
                // position of (640, 360) gives a bgSize of (1280, 720, 0).
                bgSize = new Vector3(manager2DElement.transform.localPosition.x * 2, manager2DElement.transform.localPosition.y * 2, 0);
            }
            else
            {
                // This fixed size is used only when no UI camera is current at the moment the
                // prefab finishes loading.
                bgSize = new Vector3(3000, 1200);
            }

            // After the element is detached, its localPosition is its world position, so the
            // element sits at the world origin, independent of this transform.
            manager2DElement.transform.parent = null;
            manager2DElement.transform.localPosition = Vector3.zero;
            // effect2DParent stays null until this callback runs. EffectOperation returns early
            // while it is null, but EffectPosition and WaitRecruitEffect use it directly.
            effect2DParent = manager2DElement.Find("Effect");
        };

        // The load is asynchronous, so manager2DElement is still null when this method returns,
        // and only later callbacks can use it.
        TFResources.LoadUIPrefabs("XHUI/XHManager2DElement", ld);
    }

    /// <summary>
    /// Arenas the shop open.
    /// </summary>
    /// <returns><c>true</c>, if shop open was arenad, <c>false</c> otherwise.</returns>
    /// <param name="sceneEvent">Scene event.</param>
    /// <param name="condite">Condite.</param>
    public bool ArenaShopOpen(XHMainSceneEvent sceneEvent, int condite)
    {
        if (sceneEvent == XHMainSceneEvent.QIANLI)
        {
            // For QIANLI the condition is compared against the player level, and it fails when the
            // level is below the condition. For every other event it is compared against the
            // highest cleared stage.
            if (Singleton<TcpPlayerBaseData>.instance.lv < condite)
            {
                return false;
            }
        }
        else
        {
            // Any event other than QIANLI is checked against the highest cleared stage, and
            // equality passes. For example, condite 10 with maxLevelWave 10 returns true.
            if (TFMapLevelPanel.maxLevelWave < condite)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 响应主场景
    /// </summary>
    /// <param name="sceneEvent">Scene event.</param>
    public bool ResponseMainScene(int level, XHMainSceneEvent sceneEvent)
    {
        // Only ARENA and HERORECRUIT are gated by the systemFunction stage table. Every other
        // event skips straight to the level check.
        string openwidth = string.Empty;
        if (sceneEvent == XHMainSceneEvent.ARENA)
        {
            openwidth = "Arena";
        }
        else if (sceneEvent == XHMainSceneEvent.HERORECRUIT)
        {
            openwidth = "HeroRecrite";
        }

        // The stage check runs first, so its remind is the one the player sees when both the stage
        // and the level checks would fail.
        if (!string.IsNullOrEmpty(openwidth) && !instance.ResultOpenFunction(TFMapLevelPanel.maxLevelWave, openwidth))
        {
            return false;
        }

        // Reading activeSelf needs mainSceneTarget to have been created by LoadScene. If the main
        // panel was hidden, it is shown again before the method returns false.
        if (Singleton<TcpPlayerBaseData>.instance.lv < level)
        {
            XHUIViewPublicFunction.LoadRemind(level + "级开启该功能");
            if (!mainSceneTarget.activeSelf)
            {
                SetMainScenePanelEnabel(true);
            }

            return false;
        }

        // When the fade camera reports it is not valid, the request is refused without a remind
        // and without touching the title panels.
        if (!TFFadeCamera.isValid)
        {
            return false;
        }

        // This closes the topmost title panel through PerformTitleCloseEvent before a new feature
        // opens.
        instance.ClearTitleElement();

        // An event with no case here still closes the top title panel, schedules the upload dialog
        // and returns true.
        switch (sceneEvent)
        {
            case XHMainSceneEvent.MASTERTRIAL:
                LoadTrialTower();
                break;
            case XHMainSceneEvent.MASTER:
                XHMainPanel.Instance.OpenMasterPanel(gameObject);
                break;
            case XHMainSceneEvent.HEROTRIAL:
                // HEROTRIAL and FIGHT hide the main panel before TFMainSceneManager takes over the
                // view.
                mainSceneTarget.SetActive(false);
                TFMainSceneManager.instance.EnterTrialHeroCombat();
                break;
            case XHMainSceneEvent.ARENA:
                LoadArenaScene();
                break;
            case XHMainSceneEvent.FIGHT:
                mainSceneTarget.SetActive(false);
                TFMainSceneManager.instance.RequestMapLevelData();
                break;
            case XHMainSceneEvent.HERORECRUIT:
                OpenReciutingPanel();
                break;
            case XHMainSceneEvent.EMAIL:
                OpenPostPanel();
                break;
            case XHMainSceneEvent.RANK:
                OpenRankPanel();
                break;
            case XHMainSceneEvent.SHOP:
                OpenShopPanel();
                break;
            case XHMainSceneEvent.TIANCAIDB:
                OpenArtifactFallPanel();
                break;
            case XHMainSceneEvent.QIANLI:
                OpenQianLiZouPanel();
                break;
        }

        // The other events open a panel after a server reply, so the upload dialog is scheduled to
        // appear 0.8 seconds later unless EndUplodeDialog cancels it first.
        if (sceneEvent != XHMainSceneEvent.HEROTRIAL && sceneEvent != XHMainSceneEvent.FIGHT && sceneEvent != XHMainSceneEvent.ARENA)
        {
            LoadOpenPanel();
        }

        return true;
    }

    /// <summary>
    /// Functions the condition.
    /// </summary>
    /// <returns><c>true</c>, if condition was functioned, <c>false</c> otherwise.</returns>
    /// <param name="level">Level.</param>
    public bool FunctionCondition(int level)
    {
        // This is the same level gate as ResponseMainScene, without re-showing the main panel. For
        // example, at level 9 with a required level of 10, the remind reads "10级开启该功能" and the
        // method returns false.
        if (Singleton<TcpPlayerBaseData>.instance.lv < level)
        {
            XHUIViewPublicFunction.LoadRemind(level + "级开启该功能");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    public void LoadScene()
    {
        // The loads form a chain: the 2D element, then the star prefab (cached once), then the
        // XHMainScene2D layer, then the main UI panel, then the title bar.
        if (manager2DElement == null)
        {
            GetUICamera();
        }

        if (starPrefab == null)
        {
            LoaderInfo.CallBack le = delegate(Object target)
            {
                // The star prefab is stored as a loaded asset and is not instantiated here.
                starPrefab = target as GameObject;
            };

            TFResources.LoadUIPrefabs("XHUI/Public/Star", le);
        }

        LoaderInfo.CallBack p = delegate(Object target)
        {
            // This callback reads manager2DElement, which is only set by GetUICamera's callback,
            // so that earlier load must have finished first.
            mainScene = XHPublicFunction.CreateFirstUIPanel(manager2DElement.transform, target as GameObject, Vector3.zero, "XHMainScene2D");
            LoaderInfo.CallBack l = delegate(Object mainUI)
            {
                mainSceneTarget = XHPublicFunction.CreateFirstUIPanel(transform, mainUI as GameObject, Vector3.zero, "XHMainScenePanel");
                // While isOtherBack is set, one of the Back methods builds the title bar itself,
                // so it is not built a second time here.
                if (!isOtherBack && titleElement == null)
                {
                    LoaderInfo.CallBack t = delegate(Object titleUI)
                    {
                        titleElement = XHPublicFunction.CreateFirstUIPanel(transform, titleUI as GameObject, Vector3.zero, "XHTitleElement");
                    };

                    TFResources.LoadUIPrefabs("XHUI/SmallDialog/TitleElement", t);
                }

                // The flag is cleared whenever the main UI is built, whether or not a title was
                // loaded.
                isOtherBack = false;
            };

            TFResources.LoadUIPrefabs("XHUI/XHMainScene_ui", l);
        };

        TFResources.LoadUIPrefabs("XHUI/XHMainScene2D", p);
    }

    /// <summary>
    /// 显示或隐藏场景
    /// </summary>
    public void EnableFalseScene(bool result)
    {
        // Both objects must exist before either is toggled. If only one exists, neither is
        // changed.
        if (mainScene != null && mainSceneTarget != null)
        {
            mainSceneTarget.SetActive(result);
            mainScene.SetActive(result);
        }

        SetMainBg(!result);
    }

    /// <summary>
    /// Sets the main bg.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    public void SetMainBg(bool result)
    {
    }

    /// <summary>
    /// 加载历练塔
    /// </summary>
    public void LoadTrialTower()
    {
        // The reply is delivered to ReceieveTrialTower, which opens the tower panel only when the
        // result is accepted.
        XHServerCommData.UnifiedPanelRequest("act13", "act_13001", ReceieveTrialTower);
    }

    /// <summary>
    /// 接受历练塔数据
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveTrialTower(string mesg)
    {
        // A reply that ReceieveResult rejects is dropped, and no panel opens.
        if (ReceieveResult(mesg))
        {
            XHHelpPareJsonData.PareTrialTowerOpen(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/FightUI/XHTrialTowerUI", "XHTrialTowerPanel");
        }
    }

    /// <summary>
    /// 打开排行榜界面
    /// </summary>
    public void OpenRankPanel()
    {
        // The range fields start and ed are sent as the strings "1" and "10", while action names
        // the server action.
        Dictionary<string, object> hashtable = new Dictionary<string, object>()
        {
            { "action", "act_8010" },
            { "start", "1" },
            { "ed", "10" }
        };

        // The handler is registered before the data is sent, so it is in place when the act_8010
        // reply arrives.
        ValteTra.RegisterReceiveEvent("act_8010", ReceieveRankMesg);
        ValteTra.SendData("act8", hashtable);
    }

    /// <summary>
    /// 接受收到的排行版信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveRankMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            //解析排行版信息
            XHParsJsonData.ParseArenaRankData(mesg, XHArenaRankType.MASTER, 0);
            // The rank data is parsed as the MASTER rank type with index 0 before the rank panel
            // loads.
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHArenaRankUI", "XHArenaRankPanel");
        }
    }

    /// <summary>
    /// 打开邮件界面
    /// </summary>
    public void OpenPostPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act8", "act_8001", ReceievePostMesg);
    }

    /// <summary>
    /// 接受收到的邮件信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceievePostMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // The stored mail list is cleared before parsing, so mails from an earlier reply are
            // not kept alongside the new ones.
            XHPostDataManage.Instance.ClearList();
            XHParsJsonData.ResePostData(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHPostPanel", "XHPostPanel");
        }
    }

    /// <summary>
    /// 返回前里走界面还是下一步的时候
    /// </summary>
    public void BackQianLiLoadMainScene()
    {
        // isOtherBack stops LoadScene from building a second title bar while this method builds
        // one. When the title already exists, the flag stays set until LoadScene clears it.
        isOtherBack = true;
        if (titleElement == null)
        {
            LoaderInfo.CallBack ld = delegate(Object titleUI)
            {
                titleElement = XHPublicFunction.CreateFirstUIPanel(transform, titleUI as GameObject, Vector3.zero, "XHTitleElement");
                // The title bar is created before the QianLiZou request goes out, and the flag is
                // cleared only after both steps.
                OpenQianLiZouPanel();
                isOtherBack = false;
            };

            TFResources.LoadUIPrefabs("XHUI/SmallDialog/TitleElement", ld);
        }
        else
        {
            OpenQianLiZouPanel();
        }
    }

    /// <summary>
    /// 切换场景的时候
    /// </summary>
    public void BackMasterLoadMainScene()
    {
        // This follows the same pattern as BackQianLiLoadMainScene, but it reopens the trial tower
        // once the title bar exists.
        isOtherBack = true;
        if (titleElement == null)
        {
            LoaderInfo.CallBack ld = delegate(Object titleUI)
            {
                titleElement = XHPublicFunction.CreateFirstUIPanel(transform, titleUI as GameObject, Vector3.zero, "XHTitleElement");
                LoadTrialTower();
                isOtherBack = false;
            };

            TFResources.LoadUIPrefabs("XHUI/SmallDialog/TitleElement", ld);
        }
        else
        {
            LoadTrialTower();
        }
    }

    /// <summary>
    /// Backs the hero load main scene.
    /// </summary>
    public void BackHeroLoadMainScene()
    {
        // This follows the same pattern again, and it re-enters the hero trial combat once the
        // title bar exists.
        isOtherBack = true;
        if (titleElement == null)
        {
            LoaderInfo.CallBack ld = delegate(Object titleUI)
            {
                titleElement = XHPublicFunction.CreateFirstUIPanel(transform, titleUI as GameObject, Vector3.zero, "XHTitleElement");
                TFMainSceneManager.instance.EnterTrialHeroCombat();
                isOtherBack = false;
            };

            TFResources.LoadUIPrefabs("XHUI/SmallDialog/TitleElement", ld);
        }
        else
        {
            TFMainSceneManager.instance.EnterTrialHeroCombat();
        }
    }

    /// <summary>
    /// 摧毁竞技场动态图
    /// </summary>
    public void DestroyArenaScene()
    {
        // manager2DElement must exist here. Unity destroys objects at the end of the frame, after
        // which the fields compare equal to null, so GetUICamera and LoadScene rebuild them on the
        // next load.
        Object.Destroy(manager2DElement.gameObject);
        Object.Destroy(arenaScene);
        Object.Destroy(arenaBgTarget);
        Object.Destroy(titleElement);
    }

    /// <summary>
    /// 销毁场景
    /// </summary>
    public void DestroyScene()
    {
        // This tears down the whole main scene, including the 2D layer and the title bar, and also
        // unloads audio.
        Object.Destroy(manager2DElement.gameObject);
        Object.Destroy(mainSceneTarget);
        Object.Destroy(mainScene);
        Object.Destroy(titleElement);
        XHAudioManager.Instance.UnloadAudio();
    }

    /// <summary>
    /// 离开竞技场时销毁竞技场界面
    /// </summary>
    public void DestroyLeaveArenaScene()
    {
        // Only the arena window and its background are destroyed, so the 2D layer and the title
        // bar stay in place.
        Object.Destroy(arenaScene);
        Object.Destroy(arenaBgTarget);
    }

    /// <summary>
    /// 从这个场景到销毁副本地图界面
    /// </summary>
    public void DestroyLeaveMainScene()
    {
        // The 2D layer and the title bar are kept while the main panels and their audio go.
        Object.Destroy(mainSceneTarget);
        Object.Destroy(mainScene);
        XHAudioManager.Instance.UnloadAudio();
    }

    /// <summary>
    /// 加载竞技场
    /// </summary>
    public void LoadArenaScene()
    {
        // The order is: the 2D element if it is missing, then the arena background image, then the
        // texture prefab (cached once), and finally the Arena request.
        if (manager2DElement == null)
        {
            GetUICamera();
        }

        TFResources.LoadImage("Map/pkBg", delegate(Object bgTexture)
        {
            arenaBgTexture = bgTexture as Texture;
            if (texturePrefab == null)
            {
                LoaderInfo.CallBack ld = delegate(Object texture)
                {
                    texturePrefab = texture as GameObject;
                    Arena();
                };

                TFResources.LoadUIPrefabs("XHUI/Public/Texture", ld);
            }
            else
            {
                Arena();
            }
        }, false);
    }

    /// <summary>
    /// Arena this instance.
    /// </summary>
    private void Arena()
    {
        // The subscription is made before the request so that ArenaTarget catches the window that
        // ReceieveArenaMesg opens. A rejected reply removes it again.
        XHDelegateListen.openWindowFinsh += ArenaTarget;
        Dictionary<string, object> hashtable = new Dictionary<string, object>()
        {
            { "action", "act_10000" },
        };

        hashtable = XHServerCommData.AddField(hashtable, "25-1.0");
        ValteTra.RegisterReceiveEvent("act_10000", ReceieveArenaMesg);
        ValteTra.SendData("act10", hashtable);
    }

    /// <summary>
    /// 返回接受的竞技场信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveArenaMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // LoadArenaBg must create arenaBgTarget before the arena window opens, because
            // ArenaTarget reparents that object. The main scene is destroyed only after both are
            // requested.
            XHParsJsonData.ParseArenaPlayerData(mesg, true);
            LoadArenaBg();
            XHUIViewPublicFunction.GetLoadUIPanel("XHUI/Arena/XHMainArenaUI", "XHMainArenaPanel");
            DestroyLeaveMainScene();
        }
        else
        {
            // Unsubscribing on failure stops a later, unrelated window opening from running
            // ArenaTarget.
            XHDelegateListen.openWindowFinsh -= ArenaTarget;
        }
    }

    /// <summary>
    /// 加载背景
    /// </summary>
    private void LoadArenaBg()
    {
        // The background is created under this manager from the cached texture prefab.
        // MakePixelPerfect sizes it to the texture, and depth -2 places it behind UI widgets with
        // higher depth.
        arenaBgTarget = XHPublicFunction.CreateObjReture(transform, texturePrefab, Vector3.zero, "ArenaBg");
        UITexture bgTexture = arenaBgTarget.GetComponent<UITexture>();
        bgTexture.mainTexture = arenaBgTexture;
        bgTexture.MakePixelPerfect();
        bgTexture.depth = -2;
    }

    /// <summary>
    /// 竞技场界面打开后挂上背景
    /// </summary>
    /// <param name="obj">Object.</param>
    private void ArenaTarget(GameObject obj)
    {
        // Reparenting the background into the arena window makes it move with that window. The
        // handler then unsubscribes itself so it runs only for this one window.
        arenaScene = obj;
        arenaBgTarget.transform.parent = arenaScene.transform;
        XHDelegateListen.openWindowFinsh -= ArenaTarget;
    }

    /// <summary>
    /// Sets the main scene panel enabel.
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    public void SetMainScenePanelEnabel(bool result)
    {
        if (mainSceneTarget != null)
        {
            mainSceneTarget.SetActive(result);
        }

        // gridLocalScale is reset on every call, even when the main panel does not exist yet.
        XHFixedConstFunction.Insatnce.gridLocalScale = Vector3.one;
        SetMainBg(!result);
    }

    /// <summary>
    /// 更新玩家信息
    /// </summary>
    public void UpdatePlayerInfo()
    {
        // Passing true includes inactive children, so labels on hidden panels are refreshed as
        // well. Each label's XHPlayerInfoType.typeInfo selects which player field it shows.
        playerInfoType = gameObject.GetComponentsInChildren<XHPlayerInfoType>(true);
        for (int index = playerInfoType.Length, i = 0; i < index; i++)
        {
            switch (playerInfoType[i].typeInfo)
            {
                case XHPlayerTypeInfo.LEVEL:
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, Singleton<TcpPlayerBaseData>.instance.lv.ToString());
                    break;
                case XHPlayerTypeInfo.VIP:
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, "VIP " + Singleton<TcpPlayerData>.instance.vipLevel.ToString());
                    break;
                case XHPlayerTypeInfo.NAME:
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, "[FDF2D6]" + Singleton<TcpPlayerData>.instance.userName.ToString());
                    break;
                case XHPlayerTypeInfo.SILVER:
                    // textRGB is an NGUI colour prefix placed before the silver, wing and power
                    // values.
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, textRGB + Singleton<TcpPlayerBaseData>.instance.c.ToString());
                    break;
                case XHPlayerTypeInfo.WING:
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, textRGB + Singleton<TcpPlayerBaseData>.instance.d.ToString());
                    break;
                case XHPlayerTypeInfo.POWER:
                    XHPublicFunction.SetUILabelContent(playerInfoType[i].gameObject, textRGB + Singleton<TcpPlayerBaseData>.instance.act.ToString());
                    break;
                case XHPlayerTypeInfo.EXP:
                    // The EXP bar shows current experience against the limit for the current
                    // level, and it is left unchanged when no limit data exists for that level.
                    XHMasterLevelLimit masterLevelLimit = XHMasterXmlDataManage.Instance.GetMasterLevelLimitData(Singleton<TcpPlayerBaseData>.instance.lv);
                    if (masterLevelLimit != null)
                    {
                        XHPublicFunction.SetProgressValue(playerInfoType[i].transform, Singleton<TcpPlayerData>.instance.exp, masterLevelLimit.exp);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Opens the add event.
    /// </summary>
    /// <param name="addId">Add identifier.</param>
    public void OpenAddEvent(int addId)
    {
        // The top title panel is closed first. Then 1 opens spot gold, 2 opens pay and 3 opens
        // stamina, and any other id only closes the panel.
        instance.ClearTitleElement();
        switch (addId)
        {
            case 1:
                OpenSpotGoldPanel();
                break;
            case 2:
                OpenPayPanel();
                break;
            case 3:
                OpenTiLiPanel();
                break;
        }
    }

    /// <summary>
    /// 打开点金手界面
    /// </summary>
    public void OpenSpotGoldPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act2", "act_2012", ReceieveSpotGoldMesg);
    }

    /// <summary>
    /// Receieves the spot gold mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveSpotGoldMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHHelpPareJsonData.ParseSpotGoldData(mesg, true);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHSpotGoldUI", "XHSpotGoldPanel");
        }
    }

    /// <summary>
    /// 打开充值界面
    /// </summary>
    public void OpenPayPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act2", "act_2003", ReceievePayMesg);
    }

    /// <summary>
    /// Receieves the pay mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceievePayMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // The raw reply is kept in serverMesg because the pay data is parsed only once OpenPay
            // receives the opened window.
            serverMesg = mesg;
            XHDelegateListen.openWindowFinsh += OpenPay;
            XHUIViewPublicFunction.GetLoadUIPanel("XHUI/XHPayUI", "XHPayPanel");
        }
    }

    /// <summary>
    /// Opens the pay.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void OpenPay(GameObject obj)
    {
        XHPayView payView = obj.GetComponent<XHPayView>();
        // serverMesg is overwritten with the parsed result, which is then passed to the pay view.
        serverMesg = XHHelpPareJsonData.ParsePayData(serverMesg);
        payView.Perform(true, serverMesg);
        XHDelegateListen.openWindowFinsh -= OpenPay;
    }

    /// <summary>
    /// 打开体力界面
    /// </summary>
    public void OpenTiLiPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act2", "act_2010", ReceieveTiLiMesg);
    }

    /// <summary>
    /// 收到体力的消息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveTiLiMesg(string mesg)
    {
        // This handler serves both the first open and every purchase through BuyTiLi. When the
        // dialog already exists, only its labels are refreshed.
        if (ReceieveResult(mesg))
        {
            XHHelpPareJsonData.ParseTiLiData(mesg, true);
            if (tiliPanel == null)
            {
                XHDelegateListen.openWindowFinsh += OpenTiLi;
                XHUIViewPublicFunction.GetLoadUIPanel("XHUI/SmallDialog/tiLiDialog", "XHTiLiDialogPanel");
            }
            else
            {
                UpdateTiLiElement();
            }
        }
    }

    /// <summary>
    /// 打开回调之后
    /// </summary>
    /// <param name="obj">Object.</param>
    private void OpenTiLi(GameObject obj)
    {
        // The dialog is stored so that later replies refresh it in place. Its buttons are wired
        // once here, and the handler unsubscribes itself.
        tiliPanel = obj;
        UpdateTiLiElement();
        XHPublicFunction.AddBtnEventByPath(tiliPanel.transform, "ButtonOk", BuyTiLi, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(tiliPanel.transform, "BtnClose", CloseTiLiPanel, XHButtonEventType.UIButton);
        XHDelegateListen.openWindowFinsh -= OpenTiLi;
    }

    /// <summary>
    /// 更新体力界面
    /// </summary>
    private void UpdateTiLiElement()
    {
        // The price, the stamina gained and the purchase count against its limit are read from the
        // fields of XHServerCommData.
        tiliPanel.transform.SetUILabelContentPath("Price", XHServerCommData.buyCost.ToString());
        tiliPanel.transform.SetUILabelContentPath("act", XHServerCommData.addAct.ToString());
        tiliPanel.transform.SetUILabelContentPath("Number", XHUIFillFunction.SetValueRGB(XHServerCommData.buyNum, XHServerCommData.buyLimit));
    }

    /// <summary>
    /// 购买体力
    /// </summary>
    private void BuyTiLi()
    {
        XHServerCommData.UnifiedPanelRequest("act2", "act_2011", ReceieveTiLiMesg);
    }

    /// <summary>
    /// Closes the ti li panel.
    /// </summary>
    private void CloseTiLiPanel()
    {
        // Clearing the reference makes the next stamina reply open a fresh dialog instead of
        // updating a destroyed one.
        Destroy(tiliPanel);
        tiliPanel = null;
    }

    /// <summary>
    /// 打开活动界面
    /// </summary>
    public void OpenActivityPanel(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act4", "act_4010", ReceieveAcivityMesge);
    }

    /// <summary>
    /// 收到服务器的活动列表信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveAcivityMesge(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHHelpPareJsonData.PareActivity(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Activity/XHActivaityUI", "XHActivaityPanel");
            // The main panel is hidden only after the activity panel load has been requested.
            SetMainScenePanelEnabel(false);
        }
    }

    /// <summary>
    /// Opens the artifact fall panel.
    /// </summary>
    public void OpenArtifactFallPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act4", "act_4100", ReceieveFallMesg);
    }

    /// <summary>
    /// Receieves the fall mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveFallMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHHelpPareJsonData.ParseFallData(mesg);
            XHUIViewPublicFunction.GetLoadUIPanel("XHUI/XHArtifactFallUI", "XHArtifactFallPanel");
        }
    }

    /// <summary>
    /// Artifact the specified obj.
    /// </summary>
    /// <param name="obj">Object.</param>
    private void Artifact(GameObject obj)
    {
        arenaBgTarget.transform.parent = obj.transform;
        XHDelegateListen.openWindowFinsh -= Artifact;
    }

    /// <summary>
    /// 打开招募界面
    /// </summary>
    public void OpenReciutingPanel()
    {
        XHServerCommData.UnifiedPanelRequest("act2", "act_2020", ReceieveRecruiteMesg);
    }

    /// <summary>
    /// 收到服务器的 招募信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveRecruiteMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // Each activity hero's head icon is queued by its type, and the recruit panel opens
            // only after the queued icons finish loading.
            XHRecDataManage.Instance.ParseRecruitData(mesg);
            List<XHRecActivityHero> actionHero = XHRecDataManage.Instance._activityHeroList;
            for (int index = actionHero.Count, i = 0; i < index; i++)
            {
                XHHeroXMLAttribute heroAttribute = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(actionHero[i].heroId);
                XHLoadAssetBundle.SaveSingleLoadElement(actionHero[i].type, heroAttribute.heroHeadIcon);
            }

            // The handler is assigned before LoadAssetResIcon starts, so it is in place when
            // loading completes. It also replaces any earlier handler stored in that static field.
            XHLoadAssetBundle.loadFinshHandle = delegate()
            {
                XHUIViewPublicFunction.LoadUIPanel("XHUI/XHRecruitteUI", "XHRecruittePanel");
                instance.RecruitEffect();
            };

            XHLoadAssetBundle.LoadAssetResIcon();
        }
    }

    /// <summary>
    /// The open shop panel.
    /// </summary>
    public void OpenShopPanel()
    {
        // The goods attributes are filled only while no goods types are stored, so later visits
        // reuse the stored data.
        if (XHShopGoodsDataManager.Instance.GetShopGoodsTypeCount() == 0)
        {
            XHShopGoodsDataManager.Instance.SaveShopGoodsAttribute();
        }

        XHUIViewPublicFunction.LoadUIPanel("XHUI/Master/XHMasterShopUI", "XHShopPanel");
    }

    /// <summary>
    /// 打开兑换界面
    /// </summary>
    public void OpenExchangeShopPanel(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act10", "act_10100", ReceieveShopMesg);
    }

    /// <summary>
    /// 收到商店的信息
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveShopMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // Both this reply and the QianLiZou shop reply open the same exchange panel. The third
            // argument is true here and false for QianLiZou.
            XHParsJsonData.ParseArenaShopData(mesg, true, true);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHExchShopUI", "XHExchShopPanel");
        }
    }

    /// <summary>
    /// Opens the QianLiZou panel.
    /// </summary>
    public void OpenQianLiZouPanel()
    {
        // Below level 25 no request is sent and the main panel is simply shown again.
        if (Singleton<TcpPlayerBaseData>.instance.lv >= 25)
        {
            XHServerCommData.UnifiedPanelRequest("act14", "act_14001", ReceieveQianLiZouMesg);
        }
        else
        {
            SetMainScenePanelEnabel(true);
        }
    }

    /// <summary>
    /// Receieves the QianLiZou mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveQianLiZouMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            // The main panel is hidden only after the QianLiZou panel load has been requested.
            XHHelpPareJsonData.PareQianLiZou(mesg, false);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/FightUI/QianLiZou/QianLiZouUI", "XHQianLiZouPanel");
            SetMainScenePanelEnabel(false);
        }
    }

    /// <summary>
    /// 切换场景的时候
    /// </summary>
    public void BackQianLiZouPanel()
    {
        // Once the manager is being destroyed, no coroutine is started.
        if (!isExitGame)
        {
            StartCoroutine(WaitBack());
        }
    }

    /// <summary>
    /// Waits the back.
    /// </summary>
    private IEnumerator WaitBack()
    {
        // After a 0.2 second wait, the kept QianLiZou view is reactivated. Its title is restored
        // only when a title view exists.
        yield return new WaitForSeconds(0.2f);
        //由于前里走不销毁界面，只能重新激活
        XHQianLiZouView.Insatnce.gameObject.SetActive(true);
        if (XHTitleElementView.Insatnce != null)
        {
            XHTitleElementView.Insatnce.SetTitleWord("qianliz0_qianliz1_qianliz2_qianliz3_qianliz4");
            XHTitleElementView.Insatnce.SetEnable(true);
        }
    }

    /// <summary>
    /// 打开千里走商店
    /// </summary>
    public void OpenQianLiZouShop()
    {
        // The shop flag is cleared before the QianLiZou shop request, so the shared exchange panel
        // can tell the two shops apart.
        XHFixedConstFunction.Insatnce.isArenaShop = false;
        XHServerCommData.UnifiedPanelRequest("act14", "act_14100", ReceieveQianLiZouShopMesg);
    }

    /// <summary>
    /// Receieves the QianLiZou shop mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void ReceieveQianLiZouShopMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHParsJsonData.ParseArenaShopData(mesg, true, false);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHExchShopUI", "XHExchShopPanel");
        }
    }

    /// <summary>
    /// 打开 界面效果
    /// </summary>
    public void PerformTitleEvent(bool result, string title)
    {
        // The title is applied only when it is non-empty and a title view exists. The main panel
        // is hidden in every case.
        if (!string.IsNullOrEmpty(title) && XHTitleElementView.Insatnce != null)
        {
            XHTitleElementView.Insatnce.SetTitleWord(title);
            XHTitleElementView.Insatnce.SetEnable(result);
        }

        SetMainScenePanelEnabel(false);
    }

    /// <summary>
    /// Adds the title target.
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddTitleTarget(GameObject obj)
    {
        // titlePanelList works as a stack: PerformTitleCloseEvent always closes the most recently
        // added panel first.
        titlePanelList.Add(obj);
    }

    /// <summary>
    /// 摧毁界面
    /// </summary>
    public void PerformTitleCloseEvent()
    {
        // This pops one panel: effects are destroyed, the panel is animated out unless the game is
        // exiting, and it is removed. For example, with two open panels one remains and the main
        // panel stays hidden; the next call empties the list and shows the main panel.
        int index = titlePanelList.Count;
        if (index > 0)
        {
            EffectOperation(true, false);
            if (!isExitGame)
            {
                StartCoroutine(XHPublicFunction.ShootDestroy(titlePanelList[index - 1]));
            }

            titlePanelList.Remove(titlePanelList[index - 1]);
        }

        index = titlePanelList.Count;
        // An empty list, including one that was already empty before the call, always re-shows the
        // main panel.
        if (index == 0)
        {
            SetMainScenePanelEnabel(true);
        }
    }

    /// <summary>
    /// 清空标题
    /// </summary>
    public void ClearTitleElement()
    {
        // The title bar is hidden, and then only the topmost panel is closed, not every panel.
        if (XHTitleElementView.Insatnce != null)
        {
            XHTitleElementView.Insatnce.SetEnable(false);
        }

        PerformTitleCloseEvent();
    }

    /// <summary>
    /// 清除掉面版上的title
    /// </summary>
    public void ClearAllPanelTitleElement()
    {
        if (XHTitleElementView.Insatnce != null)
        {
            XHTitleElementView.Insatnce.SetEnable(false);
        }

        // The list is walked from the most recent panel down. Unlike PerformTitleCloseEvent, this
        // neither checks isExitGame nor re-shows the main panel.
        int index = titlePanelList.Count;
        EffectOperation(true, false);
        int index1 = 0;
        for (int i = index - 1; i >= 0; i--)
        {
            if (index1 == 0)
            {
                StartCoroutine(XHPublicFunction.ShootDestroy(titlePanelList[i]));
            }
            else
            {
                XHPublicFunction.DestroyWindow(titlePanelList[i]);
            }
        }

        titlePanelList.Clear();
    }

    /// <summary>
    /// 添加一个特效 到场景特效物体上 ，这个物体显示在 z距离 1的位置
    /// </summary>
    /// <param name="root">Root.</param>
    /// <param name="effect">Effect.</param>
    public void EffectPosition(Transform root, Transform effect)
    {
        // The root's UI-camera position is converted to screen space and then to a world point at
        // z 1 through the main camera. Those x and y values become the effect's local position
        // under effect2DParent. Both cameras and effect2DParent must exist.
        Vector3 worldVec = UICamera.currentCamera.WorldToScreenPoint(root.position);
        worldVec.z = 1;
        worldVec = Camera.main.ScreenToWorldPoint(worldVec);
        effect.parent = effect2DParent;
        effect.localPosition = new Vector3(worldVec.x, worldVec.y, 1);
        effect.localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }

    /// <summary>
    /// The recruit effect.
    /// </summary>
    public void RecruitEffect()
    {
        LoaderInfo.CallBack ld = delegate(Object target)
        {
            StartCoroutine(WaitRecruitEffect(target as GameObject));
        };

        TFResources.LoadUIPrefabs("XHUI/UIEffect/Recruit/Recruit_Light", ld);
    }

    /// <summary>
    /// The wait recruit effect.
    /// </summary>
    /// <param name="target">Target.</param>
    private IEnumerator WaitRecruitEffect(GameObject target)
    {
        // Two copies of the light are created at mirrored x offsets with the same y and kept
        // inactive, then both are shown together after 0.2 seconds.
        Transform low = XHPublicFunction.CreateObj(instance.effect2DParent, target, new Vector3(2.26f, -0.76f, 0), "RecruitLight");
        low.gameObject.SetActive(false);
        Transform hight = XHPublicFunction.CreateObj(instance.effect2DParent, target, new Vector3(-2.23f, -0.76f, 0), "RecruitLight");
        hight.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        low.gameObject.SetActive(true);
        hight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Effects the operation.
    /// </summary>
    /// <param name="isDestroy">If set to <c>true</c> is destroy.</param>
    /// <param name="isEnable">If set to <c>true</c> is enable.</param>
    public void EffectOperation(bool isDestroy, bool isEnable)
    {
        if (effect2DParent == null)
        {
            return;
        }

        // GetComponentsInChildren also returns effect2DParent itself, whose name is "Effect", so
        // the name test keeps the container and destroys or toggles only its descendants. When
        // isDestroy is true, isEnable is ignored.
        Transform[] child = effect2DParent.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < child.Length; i++)
        {
            if (child[i].name != "Effect")
            {
                if (isDestroy)
                {
                    Destroy(child[i].gameObject);
                }
                else
                {
                    child[i].gameObject.SetActive(isEnable);
                }
            }
        }
    }

    /// <summary>
    /// Loads the boxcollider.
    /// </summary>
    public void LoadBoxcollider(bool result)
    {
        // The first call with true loads and creates the collider. Later calls only toggle it, and
        // a call with false before any collider exists does nothing.
        if (result && boxColliderTarget == null)
        {
            LoaderInfo.CallBack ld = delegate(Object target)
            {
                boxColliderTarget = XHPublicFunction.CreateObj(transform, target as GameObject, Vector3.zero, "boxCollider").gameObject;
            };

            TFResources.LoadUIPrefabs("XHUI/Public/Boxcollider", ld);
        }
        else if (boxColliderTarget != null)
        {
            boxColliderTarget.SetActive(result);
        }
    }

    /// <summary>
    /// 请求接受 玩家其他面板信息
    /// </summary>
    public void RequestOtherPanelInfo()
    {
        // The handler is registered before sending so the act_1012 reply reaches it. wj is sent as
        // an integer, not a string.
        Dictionary<string, object> hashtable = new Dictionary<string, object>()
        {
            { "action", "act_1012" },
            { "wj", 1 }
        };

        ValteTra.RegisterReceiveEvent("act_1012", ReceieveOtherPanelInfo);
        ValteTra.SendData("act1", hashtable);
    }

    /// <summary>
    /// Receieves the other panel info.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    public void ReceieveOtherPanelInfo(string mesg)
    {
    }

    /// <summary>
    /// Loads the open panel.
    /// </summary>
    public void LoadOpenPanel()
    {
        if (gameObject != null)
        {
            // The coroutine is started by name so that StopCoroutine("WaitOpenPanel") in
            // EndUplodeDialog can cancel it, which a coroutine started from an IEnumerator cannot
            // be by name.
            StartCoroutine("WaitOpenPanel");
        }
    }

    /// <summary>
    /// 结束上传框
    /// </summary>
    public void EndUplodeDialog()
    {
        // If the reply arrives within the 0.8 second delay, the pending show is cancelled and no
        // dialog appears. An existing dialog is hidden through ShootEnable.
        StopCoroutine("WaitOpenPanel");
        if (uplodeTarget != null)
        {
            StartCoroutine(XHPublicFunction.ShootEnable(uplodeTarget.gameObject, false));
        }
    }

    /// <summary>
    /// Waits the open panel.
    /// </summary>
    public IEnumerator WaitOpenPanel()
    {
        // After the delay, an existing dialog is reactivated. Otherwise the prefab is loaded once
        // and cached, and later dialogs are instantiated from the cached copy.
        yield return new WaitForSeconds(0.8f);
        if (uplodeTarget != null)
        {
            uplodeTarget.gameObject.SetActive(true);
        }
        else if (uplodePrefab == null)
        {
            LoaderInfo.CallBack ld = delegate(Object target)
            {
                uplodePrefab = target as GameObject;
                uplodeTarget = XHPublicFunction.CreateObj(transform, uplodePrefab, Vector3.zero, "Uplode");
            };

            TFResources.LoadUIPrefabs("XHUI/XHUplodeDialog", ld);
        }
        else
        {
            uplodeTarget = XHPublicFunction.CreateObj(transform, uplodePrefab, Vector3.zero, "Uplode");
        }
    }

    /// <summary>
    /// The hero upgrade.
    /// </summary>
    public void HeroUpgrade()
    {
        XHServerCommData.UnifiedPanelRequest("act5", "act_5010", HeroUpgradeMesg);
    }

    /// <summary>
    /// Heroes the upgrade mesg.
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    private void HeroUpgradeMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHParsJsonData.ParseHeroUpgrade(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/HeroPanelUI/XHUpgradeHeroUI", "XHUpgradeHeroPanel");
        }
    }

    /// <summary>
    /// 播放界面音效
    /// </summary>
    /// <param name="path">Path.</param>
    public void AddAudio(string path)
    {
        // The path is resolved under the "UI/" folder and played on the UI audio channel.
        TFAudio.PlayAudio(ChannelType.UI, "UI/" + path, 1, true, false);
    }
}
