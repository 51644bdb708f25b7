/*
 * Drives the formation-then-fight screen for three PK modes. Start builds one selectable icon per
 * combat hero, places heroes that have a saved position, and fills both sides' names and
 * portraits. Pressing an icon spawns a draggable hero, and AddPlayerFightHero and
 * RemovePlayerFightHero keep the field dictionary, hero counts and icon state in step. The combat
 * button sends the formation, and the reply switches to the combat panel and starts a 90-second
 * countdown. SetWinResult or SetFailResult stops it and settles, and OpenResultPanel loads a
 * result panel whose button returns to the mode's own scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TFPKCombatPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null whenever no panel is alive.
    /// </summary>
    public static TFPKCombatPanel instance;

    // 父容器
    private Transform uiButtonParent;

    // 选择英雄按钮生成
    [HideInInspector]
    public int selectIndex;

    // 可布阵的己方英雄
    public Dictionary<int, UIButton> dicUIHeroIcon = new Dictionary<int, UIButton>();

    // 选择英雄生成预制对象
    private GameObject pfbAccreditHeroButton;

    private UISlider playerHpSlider;
    private UISlider enemyHpSlider;
    private UILabel cutTimeLabel; // 倒计时时间
    /// <summary>
    /// Seconds left in the fight. PlayCutTime counts it down from 90 and nothing resets it, so the
    /// countdown runs once per panel instance.
    /// </summary>
    private int cutTime = 90;     // 显示时间

    private GameObject ResultPanel;

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        instance = this;

        InitUICharaButton();

        InitSaveHeroFormation();

        InitDisplayData();

        TFGlobal.SetPanelButtonClickEvent(this.gameObject, this.ClickCombatPanelButton);
    }

    private void InitUICharaButton()
    {
        uiButtonParent = transform.Find("EmbattlePanel/BottoLeft/Panel/Grid");

        // 根据玩家出战英雄总数来填充选择按钮
        GameObject heroIcon = uiButtonParent.Find("Sprite").gameObject;
        // The template slot is raised 10 units and seven clones are laid out at x = 102, 204 …
        // 714. That gives eight background slots on the same 102-unit spacing as the hero icons
        // placed below.
        heroIcon.transform.localPosition += new Vector3(0, 10, 0);

        for (int i = 1; i < 8; i++)
        {
            GameObject heroToggle = TFGlobal.InstantiateUIObject(heroIcon, uiButtonParent, 1);
            heroToggle.transform.localPosition = new Vector3(102 * i, 10, 0);
        }

        // 初始化队伍英雄数
        TFResources.LoadUIPrefabs("TCombat/SelectHeroToggle", (target) =>
        {
            pfbAccreditHeroButton = target as GameObject;
        }, true);

        int index = 0;
        foreach (var item in Singleton<TcpPKHero>.instance.dicPlayerCombatHero.Values)
        {
            GameObject heroToggle = TFGlobal.InstantiateUIObject(pfbAccreditHeroButton, uiButtonParent, new Vector3(102 * index, 0, 0), 1);
            heroToggle.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            // The object name carries the hero id so OnPressPutCharacter can parse it back with
            // int.Parse, which means it must stay numeric.
            heroToggle.name = item.heroId.ToString();
            heroToggle.transform.Find("NameLabel").GetComponent<UILabel>().text = item.heroName;
            heroToggle.transform.Find("Target/Profess").GetComponent<UISprite>().spriteName = "profess_" + item.occur;
            heroToggle.transform.Find("Target/HeroBox").GetComponent<UISprite>().spriteName = "item_" + TFCharacter.GetSpriteColor(item.color);
            heroToggle.transform.Find("Target/LvSprite").GetComponent<UISprite>().spriteName = "mark_" + TFCharacter.GetSpriteColor(item.color);
            heroToggle.transform.Find("bg").gameObject.SetActive(false);
            UITexture ticon = heroToggle.transform.Find("Target/Texture").GetComponent<UITexture>();
            TFResources.LoadImage("Hero/Head/" + item.heroId, (target1) =>
            {
                if (null != target1)
                {
                    ticon.mainTexture = target1 as Texture;
                }
            });
            UIEventTrigger trigger = heroToggle.AddComponent<UIEventTrigger>();
            EventDelegate.Add(trigger.onPress, OnPressPutCharacter);

            // 选择时按钮图标visible = false
            heroToggle.GetComponent<UIToggle>().activeSprite.gameObject.SetActive(false);

            // Keyed by hero id. Add throws if two combat heroes share an id, and
            // InitSaveHeroFormation, AddPlayerFightHero and RemovePlayerFightHero all index this
            // dictionary with the same ids.
            dicUIHeroIcon.Add(item.heroId, heroToggle.GetComponent<UIButton>());

            index++;
        }
    }

    private void InitSaveHeroFormation()
    {
        foreach (var item in Singleton<TcpPKHero>.instance.dicPlayerCombatHero.Values)
        {
            // A cz of 0 means the hero has no saved position. Any other value is passed to
            // CreatePlayerHero as the position, and the hero's icon is disabled because the hero
            // is already on the field.
            if (0 == item.cz) { continue; }

            TFPKManager.instance.CreatePlayerHero(item.cz, item.heroId);
            dicUIHeroIcon[item.heroId].isEnabled = false;
        }
    }

    private void InitDisplayData()
    {
        UILabel label = transform.Find("CombatPanel/TopLeft/Master/Label").GetComponent<UILabel>();
        UITexture playericon = transform.Find("CombatPanel/TopLeft/Master/Icon").GetComponent<UITexture>();
        label.text = Singleton<TcpPlayerData>.instance.userName;
        TFResources.LoadImage("Hero/Head/" + Singleton<TcpPKHero>.instance.playerMaster.heroId, (target) =>
        {
            if (null != target)
            {
                playericon.mainTexture = target as Texture;
            }
        });

        UILabel label2 = transform.Find("CombatPanel/TopRight/Master/Label").GetComponent<UILabel>();
        UITexture enemyicon = transform.Find("CombatPanel/TopRight/Master/Icon").GetComponent<UITexture>();

        // Stays 0 if the combat type matches none of the three modes. In that case the enemy label
        // keeps its prefab text and the image path Hero/Head/0 is requested.
        int iconId = 0;
        if (TFPKManager.PKCombatType.Normal == TFPKManager.pkCombatType)
        {
            label2.text = TFMainSceneManager.pkEnemyData.name;
            iconId = TFMainSceneManager.pkEnemyData.masterId;
        }            
        else if (TFPKManager.PKCombatType.TrialTower == TFPKManager.pkCombatType)
        {
            label2.text = TFMainSceneManager.pkTrialTower.bossName;
            iconId = TFMainSceneManager.pkTrialTower.id;
        }          
        else if (TFPKManager.PKCombatType.Riding == TFPKManager.pkCombatType)
        {
            label2.text = TFMainSceneManager.pkRiding.aiName;
            iconId = TFMainSceneManager.pkRiding.aiHdIcon;
        }        

        TFResources.LoadImage("Hero/Head/" + iconId, (target) =>
        {
            if (null != target)
            {
                enemyicon.mainTexture = target as Texture;
            }
        });

        cutTimeLabel = transform.Find("CombatPanel/TopCenter/Label").GetComponent<UILabel>();
    }

    private void OnPressPutCharacter()
    {
        // selectIndex is the hero id taken from the pressed icon's name, and it is also used as
        // the key into dicPlayerCombatHero, so that dictionary must be keyed by hero id.
        selectIndex = int.Parse(UIEventTrigger.current.name);
        int heroCount = Singleton<TcpPKHero>.instance.dicPlayerCombatHero[selectIndex].heroCount;
        if (heroCount <= 0) { return; } //  召唤师数量不足
        TFPKManager.instance.SetHeroBlockEnable(true);

        TFPKManager.instance.curDragChara = TFPKManager.instance.CreatePlayerHero(Singleton<TcpPKHero>.instance.dicPlayerCombatHero[selectIndex]);
        TFPKManager.instance.curDragChara.uiButtonIndex = selectIndex;
        TFPKManager.instance.curDragChara.SetMaxHeroDepth();

        TFDragPKHero.CreateDragInstance(TFPKManager.instance.curDragChara.gameObject).OnClickUIButtonDrag();
    }

    public void AddPlayerFightHero(TFPKHero chara)
    {
        int heroId = chara.tcpHeroData.heroId;
        // A hero whose id is already on the field is ignored, so the count is decremented and the
        // icon disabled at most once per hero id.
        if (!TFPKManager.instance.dicPlayerHero.ContainsKey(heroId))
        {
            TFPKManager.instance.dicPlayerHero.Add(heroId, chara); // 添加到场中

            chara.tcpHeroData.heroCount--;                  // 减少英雄数           

            // 禁用对应的按钮
            dicUIHeroIcon[heroId].isEnabled = false;
        }
    }

    public void RemovePlayerFightHero(TFPKHero chara)
    {
        int heroId = chara.tcpHeroData.heroId;
        // Mirrors AddPlayerFightHero. Only a hero that is on the field is removed; its count is
        // restored, its block emptied, its object destroyed and its icon re-enabled for another
        // placement.
        if (TFPKManager.instance.dicPlayerHero.ContainsKey(heroId))
        {
            TFPKManager.instance.dicPlayerHero.Remove(heroId);  // 从队列移除
            chara.tcpHeroData.heroCount++;  // 增加英雄数
            chara.block.chara = null;       // 空格子
            Destroy(chara.gameObject);      // 释放英雄

            // 激活可选英雄
            dicUIHeroIcon[heroId].isEnabled = true;
        }
    }

    private void ClickCombatPanelButton()
    {
        UIButton btn = UIButton.current;
        switch (btn.name)
        {
            case "CombatButton":  // 战斗
                RequestSavePKPointData();
                break;
            case "BackButton":    // 返回主界面
                BackMainScene();           
                break;
        }
    }

    #region 布阵请求与战斗模块

    // 请求保存布阵数据
    public void RequestSavePKPointData()
    {
        // Nothing is sent while the field is empty, and the toast is the only feedback.
        if (TFPKManager.instance.dicPlayerHero.Count <= 0)
        {
            TFToast.Show("请布阵出战英雄！");
            return;
        }

        // Each mode uses its own action and message type. All of them register
        // ExplainSavePKPointData under the action name before sending, because ValteTra dispatches
        // the reply by the action field it carries. TrialTower also sends the tower id as cs.
        if (TFPKManager.pkCombatType == TFPKManager.PKCombatType.Normal)
        {
            Dictionary<string, System.Object> dicPost = new Dictionary<string, System.Object>();
            dicPost.Add("action", "act_10006");
            dicPost.Add("form", GetHeroPointData());

            ValteTra.RegisterReceiveEvent("act_10006", ExplainSavePKPointData);

            ValteTra.SendData("act10", dicPost);
        }
        else if (TFPKManager.pkCombatType == TFPKManager.PKCombatType.TrialTower)
        {
            Dictionary<string, System.Object> dicPost2 = new Dictionary<string, System.Object>();
            dicPost2.Add("action", "act_13004");
            dicPost2.Add("form", GetHeroPointData());
            dicPost2.Add("cs", TFMainSceneManager.pkTrialTower.id);

            ValteTra.RegisterReceiveEvent("act_13004", ExplainSavePKPointData);

            ValteTra.SendData("act13", dicPost2);
        }
        else if (TFPKManager.pkCombatType == TFPKManager.PKCombatType.Riding)
        {
            Dictionary<string, System.Object> dicPost = new Dictionary<string, System.Object>();
            dicPost.Add("action", "act_14004");
            dicPost.Add("form", GetHeroPointData());

            ValteTra.RegisterReceiveEvent("act_14004", ExplainSavePKPointData);

            ValteTra.SendData("act14", dicPost);
        }
    }

    // 构建英雄布阵数据
    private Dictionary<string, string> GetHeroPointData()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // 召唤师自己
        foreach (TFPKHero item in TFPKManager.instance.dicPlayerHero.Values)
        {
            // Block ids are shifted by one so that key 0 is free for the master added below. For
            // example, hero 1005 on block 2 is sent as "3": "1005". Dictionary.Add throws
            // ArgumentException if two heroes report the same block.
            dic.Add((item.block.blockId + 1).ToString(), item.tcpHeroData.heroId.ToString());
        }
        dic.Add("0", TFPKManager.instance.playerMaster.tcpHeroData.heroId.ToString());         

        return dic;
    }

    // 解析服务端positions数据包
    private void ExplainSavePKPointData(string data)
    {
        // Runs only when the save reply arrives, so the fight and the timer start after the server
        // has the formation. The data string itself is not read.
        TFPKManager.instance.StartPKCombat();

        // 切换到战斗面板
        transform.Find("EmbattlePanel").gameObject.SetActive(false);
        transform.Find("CombatPanel").gameObject.SetActive(true);

        StartCoroutine("PlayCutTime");
    }

    // 开始计时战斗
    IEnumerator PlayCutTime()
    {
        // cutTime is decremented before display, so the first label shows 89 and the last shows 0.
        // After that final one-second wait the loop ends and the fight is scored as a loss, about
        // 90 seconds after start.
        while (cutTime > 0)
        {
            cutTime--;
            cutTimeLabel.text = TFGlobal.ParseTimeString(cutTime);
            yield return new WaitForSeconds(1.0f);
        }
        SetFailResult();
    }

    // 打开战斗结果面板
    public void OpenResultPanel(string data)
    {
        TFAudio.ClearAudioChannels();

        // Reward data is parsed only when a non-empty string is passed, so the panel can also be
        // opened without rewards.
        if (!string.IsNullOrEmpty(data))
        {
            Singleton<TcpResultReward>.instance.ExplainData(data);
        }         

        // Only Win and Fail open a panel. Any other combatResult leaves the screen unchanged apart
        // from the cleared audio.
        if (TFPKManager.CombatResult.Win == TFPKManager.instance.combatResult)
        {
            TFDebug.Log("胜利---打开战斗结果面板  解析数据");

            LoaderInfo.CallBack callback = (target) =>
            {
                ResultPanel = TFGlobal.InstantiateUIObject(target);

                SetWinResultPanel();
            };
            TFResources.LoadUIPrefabs("TCombat/WinPanel", callback, true);
            TFAudio.PlayAudio(ChannelType.UI, "UI/win");          
        }
        else if (TFPKManager.CombatResult.Fail == TFPKManager.instance.combatResult)
        {
            TFDebug.Log("失败---打开战斗结果面板  解析数据");

            LoaderInfo.CallBack callback = (target) =>
            {
                ResultPanel = TFGlobal.InstantiateUIObject(target);

                SetFailResultPanel();
            };
            TFResources.LoadUIPrefabs("TCombat/FailPanel", callback, true);
            TFAudio.PlayAudio(ChannelType.UI, "UI/fail");          
        }
    }

    private void SetWinResultPanel()
    {
        GameObject btn = ResultPanel.transform.Find("bg/Box").gameObject;
        // Unity defers Destroy to the end of the frame, so this handler still runs to its end
        // after BackMainScene has destroyed this panel's object.
        UIEventListener.Get(btn).onClick += (GameObject target) =>
            {	
                BackMainScene();
                Destroy(ResultPanel);
                BackOpenDefaultPanel();
            };        

        UISprite[] star = new UISprite[3];
        for (int i = 0; i < star.Length; i++ )
        {
            star[i] = TFGlobal.FindTransformInTargetChild(ResultPanel.transform, "star" + (i + 1)).GetComponent<UISprite>();
            // All three stars pass this check. Each pops from 4.5× to 1× over 0.15 s, delayed by
            // 0, 0.2 and 0.4 s, so the stars settle at 0.15, 0.35 and 0.55 s.
            if (i < 3)
            {
                star[i].transform.localScale = Vector3.zero;
                star[i].spriteName = "star";
                TweenScale tween = star[i].gameObject.AddComponent<TweenScale>();
                tween.from = new Vector3(4.5f,4.5f,1);
                tween.to = Vector3.one;
                tween.duration = 0.15f;
                tween.delay = i * 0.2f;
                tween.method = UITweener.Method.EaseOut;
            }            
        }

        TFCombatResultHero resultHero = ResultPanel.AddComponent<TFCombatResultHero>();
        resultHero.isTCResult = false;
        List<int> lsHeroId = new List<int>();
        // The hero ids are copied into a new list before the hero objects are destroyed below, so
        // the result component keeps its ids after the field is cleared.
        lsHeroId.AddRange(TFPKManager.instance.dicPlayerHero.Keys);
        resultHero.lsHeroId = lsHeroId;
        resultHero.starNum = 3;

        foreach (TFPKHero item in TFPKManager.instance.dicPlayerHero.Values)
        {
            if (null != item)
                Destroy(item.gameObject);
        }
    }

    private void SetFailResultPanel()
    {
        EventDelegate.Callback btnClickDelegate = () =>
            {
                // Only a button named Box reacts; any other button on the fail panel does nothing.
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
        TFGlobal.SetPanelButtonClickEvent(ResultPanel, btnClickDelegate);
    }

    // 打开不同的玩法主界面
    private void BackOpenDefaultPanel()
    {
        // Reads pkCombatType after BackMainScene has cleared combat data, so the mode must survive
        // ClearCombatData for the right scene to load.
        if (TFPKManager.PKCombatType.Normal == TFPKManager.pkCombatType)
        {
            XHScenePanelManager.instance.LoadArenaScene();            
        }            
        else if (TFPKManager.PKCombatType.TrialTower == TFPKManager.pkCombatType)
        {
            XHScenePanelManager.instance.BackMasterLoadMainScene();           
        }          
        else if (TFPKManager.PKCombatType.Riding == TFPKManager.pkCombatType)
        {
            XHScenePanelManager.instance.BackQianLiLoadMainScene();
        }
    }

    // 战斗退回到城镇
    private void BackMainScene()
    {
        TFPKManager.instance.ClearCombatData();//清理战斗相关数据

        TFGameManager.instance.EnterMainSceneState();
        Destroy(this.gameObject);
    }

    public void SetWinResult()
    {
        // PlayCutTime is started by name, and StopCoroutine(string) stops only coroutines started
        // that way. Stopping it first keeps the countdown from reaching SetFailResult after this
        // result is settled.
        StopCoroutine("PlayCutTime");
        TFPKManager.instance.combatResult = TFPKManager.CombatResult.Win;
        TFPKManager.instance.SettlementCombatResult();
    }

    public void SetFailResult()
    {
        StopCoroutine("PlayCutTime");
        TFPKManager.instance.combatResult = TFPKManager.CombatResult.Fail;
        TFPKManager.instance.SettlementCombatResult();
    }

    #endregion
}
