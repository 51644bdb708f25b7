/*
 * Shows a first-pay reward panel whose one action depends on state, which the caller sets before
 * Start. With state 1 the claim button shows and sends act_2040. With state 2 the pay button
 * shows, opens the pay panel and closes this one. LoadFinsh sets up a 2 by 3 reward grid from CSV
 * entry 101.
 */
using UnityEngine;

public class XHFirstPayView : XHHelpModelBase {

	public static XHFirstPayView Instance;

	public int state = 0;

	//已领取奖励
	Transform	btnPay;
	//可领取奖励
	Transform	btnReceieve;

	void Awake ()
	{
		Instance = this;
	}

	protected override void Start ()
	{
	
		this.btnPay = this.transform.Find("ButtonGoPay");
		this.btnReceieve = this.transform.Find("ButtonReceieve");

		if(state == 1)
		{
			this.btnReceieve.gameObject.SetActive(true);
		}else if(state == 2)
		{
			this.btnPay.gameObject.SetActive(true);
		}
		base.Start();
	}

	protected override void LoadFinsh ()
	{
		rewardGridScal = new Vector3 ((float)0.8, (float)0.8, 0);
		arrange.totalCount = 6;
		arrange.startPos = new Vector3 (-90, 42, 0);
		arrange.line = 2;
		arrange.column = 3;
		arrange.lineDis = 96;
		arrange.columDis = 96;
		rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData (101);
		XHScenePanelManager.instance.EndUplodeDialog ();
	}

	protected override void SetUIButtonEvent ()
	{
		base.SetUIButtonEvent ();
		uiButtDict.Add (btnPay.GetComponent<UIButton>(), BtnToPay);
		// Both buttons share one handler, which branches on state.
		uiButtDict.Add (btnReceieve.GetComponent<UIButton>(), BtnToPay);
	}


	/// <summary>
	/// Btns to pay.
	/// </summary>
	/// <param name="obj">Object.</param>
	void BtnToPay (GameObject obj)
	{

		if(state == 1)
		{
			XHServerCommData.UnifiedPanelRequest("act2", "act_2040", ReceieveFirstRewardMesg);
		}else if (state ==2)
		{
			XHScenePanelManager.instance.OpenPayPanel();
			CloseWindow (gameObject);
		}
	}

	void ReceieveFirstRewardMesg (string mesg)
	{
		if(ReceieveResult (mesg, XHServerModel.FirstReceieve))
		{
			// After a successful claim both buttons are hidden and the reward panel is filled from
			// the reply.
			this.btnReceieve.gameObject.SetActive(false);
			this.btnPay.gameObject.SetActive(false);

			XHUIViewPublicFunction.ShowRewardPanel(mesg);
		}
	}
}
