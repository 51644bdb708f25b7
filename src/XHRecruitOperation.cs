/*
 * Runs a recruitment window with a low and a medium tier, each offering single and ten-draw
 * buttons, filled from the shared XHRecDataManage state. A button click stores the tier and draw
 * count in recruType and recruNumber, and RecruitHero sends the matching act_2021 or act_2022
 * request. ReceiveRecruitMesg parses the rewards and opens the reward dialog, whose repeat button
 * sends the same draw again. It then requests act_2020 to refresh prices, free counts and
 * cooldowns. When a tier's countdown label reports its end, that cooldown is zeroed and the tier
 * is repainted, and destroying the window resets the shared data instance.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 武将招募
/// </summary>
public class XHRecruitOperation : XHDestroyWindow
{
    /// <summary>
    /// Low is sent as act_2021 and Medium as act_2022 by RecruitHero.
    /// </summary>
    public enum RecruType
    {
        Low,
        Medium
    }
    /// <summary>
    /// Tier of the last draw requested. The reply handler and the repeat button both read it, so a
    /// repeat sends the same tier.
    /// </summary>
    private RecruType recruType;
    /// <summary>
    /// Draw count of the last request, either 1 or 10; 10 also marks the reward as a ten-draw.
    /// </summary>
    private int recruNumber;
    private Transform rootLowTime;
    private XHTimeLabel lowTimeScr;
    private Transform rootMediumTime;
    private XHTimeLabel mediumTimeScr;
    private GameObject lowNumber;
    private GameObject mediumNumber;
    
    private string elementPath=string.Empty;
    #region 按钮挤压代码
    private bool isLow;
    private TweenRotation mediumRotation;
    private GameObject mediumPositive;
    private GameObject mediumReverse;
    private bool isMedium;
    #endregion
    #region 提示信息
    private bool isExplain;
    private GameObject element;
    #endregion
    #region 全局变量
    private static Dictionary<string,int> ui;
    #endregion
    void Start()
    {
        XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
        this.PanelAlphaFinsh(true,"zhao_mu");
        AddLinsterHandle ();
        rootLowTime = this.transform.Find ("TypeLow/Times");
        rootMediumTime = this.transform.Find ("TypeMedium/Times");
        element = transform.Find ("Explain/Info").gameObject;
        lowNumber = transform.Find ("TypeLow/Number").gameObject;
        mediumNumber = transform.Find ("TypeMedium/Number").gameObject;
        // Runs last because painting reads the timer roots and number objects found above.
        InitFillElement ();
    }
    private void LowTimeEnd()
    {
        XHRecDataManage.Instance._cjcd = 0;
        this.rootLowTime.gameObject.SetActive (false);
        UpdateLowElement (this.gameObject);
        lowTimeScr.endTimeEvent -= UpdateLowElement;
    }
    private void MediumTimeEnd()
    {
        XHRecDataManage.Instance._djcd = 0;
        this.rootMediumTime.gameObject.SetActive (false);
        UpdateMediumElement (this.gameObject);
        mediumTimeScr.endTimeEvent -= UpdateMediumElement;
    }
    /// <summary>
    /// Chooses among three layouts for the low tier from cooldown _cjcd and free count _mf. A
    /// positive cooldown always shows the countdown. With no cooldown and no free draws, it shows
    /// the single price and a zero clock text; otherwise free draws remain. For example, _cjcd 0
    /// with _mf 0 takes the first branch, while _cjcd 600 takes the second whatever _mf is.
    /// </summary>
    private void UpdateLowElement(GameObject obj)
    {
        if (XHRecDataManage.Instance._cjcd <= 0 && XHRecDataManage.Instance._mf <= 0) {
            elementPath = "TypeLow/Price/Up/Label";
            XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._cjOnePrice.ToString ());
            this.rootLowTime.gameObject.SetActive (false);
            lowNumber.SetActive (true);
            elementPath = "TypeLow/Number";
            XHPublicFunction.SetUILabelContentPath (this.transform,elementPath,"00:00:00");
        }else if (XHRecDataManage.Instance._cjcd > 0)
        {
            elementPath = "TypeLow/Price/Up/Label";
            this.rootLowTime.gameObject.SetActive (true);
            lowNumber.SetActive (false);
            XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._cjOnePrice.ToString ());
            // The label component is fetched and subscribed only on the first countdown, so later
            // repaints restart the timer without adding another handler.
            if (lowTimeScr == null) {
                lowTimeScr = this.rootLowTime.GetComponent<XHTimeLabel> ();
                lowTimeScr.endTimeEvent += UpdateLowEnd;
            }
            // Restarts the countdown from the current _cjcd using the hours display format.
            lowTimeScr.PerformTimes (XHRecDataManage.Instance._cjcd,XHPublicTimeFunction.XHTimeType.Hours);
        }else {
            this.rootLowTime.gameObject.SetActive (false);
            lowNumber.SetActive (true);
            elementPath = "TypeLow/Number";
            XHPublicFunction.SetUILabelContentPath (this.transform,elementPath,"免费次数: "+XHRecDataManage.Instance._mf+"/"+XHRecDataManage.Instance._mfTotal);
            elementPath = "TypeLow/Price/Up/Label";
            if (XHRecDataManage.Instance._mf > 0) {
                XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, "0");
            }else {
                XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._cjOnePrice.ToString ());
            }
        }
    }
    /// <summary>
    /// Zeroes the cooldown before repainting. With the old positive value, UpdateLowElement would
    /// take the countdown branch and start the timer again.
    /// </summary>
    private void UpdateLowEnd(GameObject obj)
    {
        XHRecDataManage.Instance._cjcd = 0;
        UpdateLowElement (obj);
    }
    /// <summary>
    /// A positive _djcd shows the medium countdown and single price; otherwise the fixed text 免费次数:
    /// 1 is shown.
    /// </summary>
    private void UpdateMediumElement(GameObject obj)
    {
        if (XHRecDataManage.Instance._djcd > 0) {
            mediumNumber.SetActive (false);
            this.rootMediumTime.gameObject.SetActive (true);
            elementPath = "TypeMedium/Price/Up/Label";
            XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._djOnePrice.ToString ());
            // Fetched and subscribed once, on the first medium countdown, as in the low tier.
            if (mediumTimeScr == null) {
                mediumTimeScr = this.rootMediumTime.GetComponent<XHTimeLabel> ();
                mediumTimeScr.endTimeEvent += UpdateMediumEnd;
            }
            mediumTimeScr.PerformTimes (XHRecDataManage.Instance._djcd,XHPublicTimeFunction.XHTimeType.Hours);
        }else {
            mediumNumber.SetActive (true);
            this.rootMediumTime.gameObject.SetActive (false);
            elementPath = "TypeMedium/Number";
            XHPublicFunction.SetUILabelContentPath (this.transform,elementPath,"免费次数: 1");
        }
    }
    /// <summary>
    /// Zeroes _djcd first so the repaint leaves the countdown branch instead of restarting it.
    /// </summary>
    private void UpdateMediumEnd(GameObject obj)
    {
        XHRecDataManage.Instance._djcd = 0;
        UpdateMediumElement (obj);
    }
    /// <summary>
    /// Paints both tiers and then the ten-draw prices, which neither tier painter sets. Finally it
    /// raises successedEvent, but only when something is subscribed, since invoking a null delegate
    /// throws.
    /// </summary>
    private void InitFillElement()
    {
        UpdateLowElement (this.gameObject);
        UpdateMediumElement (this.gameObject);
        elementPath = "TypeLow/Price/Down/Label";
        XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._cjTenPrice.ToString ());
        elementPath = "TypeMedium/Price/Down/Label";
        XHPublicFunction.SetUILabelContentPath (this.transform, elementPath, XHRecDataManage.Instance._djTenPrice.ToString ());
        if (XHRewardFunction.Instance.successedEvent != null)
        {
            XHRewardFunction.Instance.successedEvent ();
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy ();
        if (mediumTimeScr != null)
        {
            if (mediumTimeScr.endTimeEvent != null)
            {
                mediumTimeScr.endTimeEvent -= UpdateMediumElement;
            }
        }
        if (lowTimeScr != null)
        {
            if (lowTimeScr.endTimeEvent != null)
            {
                lowTimeScr.endTimeEvent -= UpdateLowElement;
            }
        }
        // Setting the shared instance to null makes the next XHRecDataManage.Instance access build
        // a new object with zeroed fields and empty lists.
        XHRecDataManage.Instance = null;
    }
    #region 添加事件
    /// <summary>
    /// Collects every UIButton under this window, inactive ones included, and routes all but AddTwo
    /// and AddOne to RecruiteTypeItemBtn. That handler tells the buttons apart by GameObject name.
    /// </summary>
    public void AddLinsterHandle()
    {
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> items=new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
        UIButton[] btns = this.gameObject.GetComponentsInChildren<UIButton> (true);
        for (int i = 0, len = btns.Length; i < len; i++)
        {
            if (btns[i].name != "AddTwo" && btns[i].name != "AddOne") {
                items.Add (btns [i], RecruiteTypeItemBtn);
            }
        }
        XHDelegateListen.AddBtnEventByUIButton (items, XHUIButtonEvent, this.gameObject.name);
    }
    //武将招募
    private void RecruiteTypeItemBtn(GameObject obj)
    {
        // Names not listed here fall through and do nothing. Each draw button sets both the tier
        // and the count before RecruitHero reads them.
        switch (obj.name) {
        case "BtnLowOne":
            {
                recruType = RecruType.Low;
                recruNumber = 1;
                RecruitHero ();
            }
            break;
        case "BtnLowTen":
            {
                recruType = RecruType.Low;
                recruNumber = 10;
                RecruitHero ();
            }
            break;
        case "BtnMediumOne":
            {
                recruType = RecruType.Medium;
                recruNumber = 1;
                RecruitHero ();
            }
            break;
        case "BtnMediumTen":
            {
                recruType = RecruType.Medium;
                recruNumber = 10;
                RecruitHero ();
            }
            break;
        case "BtnClose":
            {
                CloseWindow ();
            }
            break;
        case "RecInfo":
            {
                OpenTipDialog ();
            }
            break;
        }
    }
    #endregion

    #region 发送，接收
    /// <summary>
    /// Builds the request with times as text, then adds the tier's action and field. isWings is set
    /// to true only for the medium tier.
    /// </summary>
    private void RecruitHero()
    {
        Dictionary<string, object> sHero = new Dictionary<string, object> ();
        sHero.Add ("times", recruNumber.ToString ());
        string action = string.Empty;
        switch (recruType) {
        case RecruType.Low:
            {
                action = "act_2021";
                XHFixedConstFunction.Insatnce.isWings = false;
                sHero = XHServerCommData.AddField (sHero, "4-1.0");
            }
            break;
        case RecruType.Medium:
            {
                action = "act_2022";
                XHFixedConstFunction.Insatnce.isWings = true;
                sHero = XHServerCommData.AddField (sHero, "4-2.0");
            }
            break;
        }
        sHero.Add ("action", action);
        // The reply handler is registered for this action before the request goes out on act2.
        ValteTra.RegisterReceiveEvent (action,ReceiveRecruitMesg);
        ValteTra.SendData ("act2", sHero);
    }
    private void ReceiveRecruitMesg(string mesg)
    {
       
        // On a success result, it flags a ten-draw when recruNumber is 10 and parses the rewards.
        // It then picks the price to show on the repeat button; for example, Low with 10 gives
        // _cjTenPrice. The prices come from the last act_2020 refresh, since reward parsing leaves
        // them unchanged.
        if (ReceieveResult (mesg,XHServerModel.RecHero)) {
            if (recruNumber == 10)
            {
                XHRewardFunction.Instance.isTenReward = true;
            }else {
                XHRewardFunction.Instance.isTenReward = false;
            }
            XHRewardFunction.Instance.isEnableEffect = false;
            XHRecDataManage.Instance.ParseRecHeroData (mesg);
            List<XHItemSingle> items = XHRecDataManage.Instance._reciurtRewardList;
            int price = 0;
            switch (recruType) {
            case RecruType.Low:
                {
                    XHRewardFunction.Instance.isEffectType = false;
                    if (recruNumber == 1) {
                        price = XHRecDataManage.Instance._cjOnePrice;
                    }else {
                        price = XHRecDataManage.Instance._cjTenPrice;
                    }
                }
                break;
            case RecruType.Medium:
                {
                    XHRewardFunction.Instance.isEffectType = true;
                    if (recruNumber == 1) {
                        price = XHRecDataManage.Instance._djOnePrice;
                    }else {
                        price = XHRecDataManage.Instance._djTenPrice;
                    }
                }
                break;
            }
            if (XHRewardFunction.Instance.openRewardEvent != null) {
                XHRewardFunction.Instance.openRewardEvent (items, RewardBtnHandle, price.ToString (),"再来一次",true);
            }
            XHScenePanelManager.instance.AddAudio ("zhaomuwujiang");
        }
        // Refreshes the panel after every reply, whether or not the draw succeeded.
        UpdateReciutingPanel ();
    }
    /// <summary>
    /// Repeats the last draw, since recruType and recruNumber still hold its tier and count.
    /// </summary>
    private void RewardBtnHandle(GameObject obj)
    {
        RecruitHero ();
    }
    #endregion
    #region 信息提示
    /// <summary>
    /// Toggles isExplain. Turning it on shows the info element at once, while turning it off only
    /// clears the flag and leaves the hiding to TweenPositionEvent.
    /// </summary>
    private void OpenTipDialog()
    {
        if (isExplain)
        {
            isExplain = false;
        }else {
            isExplain = true;
            this.element.SetActive (true);
        }
    }
    /// <summary>
    /// Hides the info element only while the flag is off, so a call made after the tip was reopened
    /// leaves it visible.
    /// </summary>
    private void TweenPositionEvent()
    {
        if (!isExplain) {
            this.element.SetActive (false);
        }
    }
    #endregion
    /// <summary>
    /// 关闭窗口
    /// </summary>
    private void CloseWindow()
    {
        // The window is removed through the ShootDestroy coroutine started on this object rather
        // than destroyed directly here.
        StartCoroutine (XHPublicFunction.ShootDestroy (this.gameObject));
    }
    /// <summary>
    /// Requests act_2020 for current prices, free counts and cooldowns; ReceieveRecruiteMesg
    /// repaints from the reply.
    /// </summary>
    public void UpdateReciutingPanel()
    {
        Dictionary<string, object> sHero = new Dictionary<string, object> ();
        sHero.Add ("action", "act_2020");
        ValteTra.RegisterReceiveEvent ("act_2020",ReceieveRecruiteMesg);
        ValteTra.SendData ("act2", sHero);
    }
    private void ReceieveRecruiteMesg(string mesg)
    {
		// Only a successful reply is parsed; then both tiers are repainted and recUpdateEvent
		// fires if anything is subscribed.
		if (ReceieveResult (mesg, XHServerModel.RecHero)) {
			XHRecDataManage.Instance.ParseRecruitData (mesg);
			InitFillElement ();
			if (XHRewardFunction.Instance.recUpdateEvent != null) {
				XHRewardFunction.Instance.recUpdateEvent ();
			}
		}
    }
}
