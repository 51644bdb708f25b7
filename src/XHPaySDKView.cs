/*
 * Purchase confirmation window. SetBuyCount stores the type id, shop id and price and fills the
 * account and amount labels. Start wires the buttons, and GoToPay passes the order to the Android
 * activity. GetAndroidResult records the result, which CloseWindow reads to decide whether to
 * rebuild the pay panel or just show the hidden one again.
 */
using UnityEngine;

public class XHPaySDKView : XHDestroyWindow
{
	private GameObject payDialogPrefab;
	private Transform payTarget;
	private string shopPrice;
	private string payState;

	private string _typeId;
	private string _shopId;

	private void Start()
	{
		AddBtnEvent();
	}

	public void SetBuyCount(string count,string price,string typeId,string shopId)
	{
		_typeId = typeId;
		_shopId = shopId;
		shopPrice = price;
		XHPublicFunction.SetUILabelContentPath(transform,"LabelAccount","账号ID :"+Singleton<TcpPlayerData>.instance.selectServerId.ToString());
		XHPublicFunction.SetUILabelContentPath(transform,"LabelAmount","购买数量 :"+count);
	}

	private void AddBtnEvent()
	{
		// Inactive buttons are included. The three alternative payment buttons only show a
		// not-yet-open notice, and buttons with any other name get no handler.
		UIButton[] btnList = gameObject.GetComponentsInChildren<UIButton>(true);
		for(int i = 0;i<btnList.Length;i++)
		{
			switch(btnList[i].name)
			{
			case "ButtonClose":case "ButtonBack":
				EventDelegate.Add(btnList[i].onClick,CloseWindow);
				break;
			case "ButtonUnion":case "ButtonPrepaid":case "ButtonTreasure":
				EventDelegate.Add(btnList[i].onClick,BtnUnionEvent);
				break;

			}
		}
	}
	private void CloseWindow()
	{
		if(XHPayView.instance!=null)
		{
			// A result of "1" destroys the existing pay view and opens a fresh pay panel; any
			// other value, including none yet, re-shows the hidden one.
			if(payState == "1")
			{
				GameObject.Destroy(XHPayView.instance.gameObject);
				XHMainPanel.Instance.OpenPayPanel(gameObject);
			}
			else
			{
				XHPayView.instance.gameObject.SetActive(true);
			}
		}
		StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));
	}

	private void BtnUnionEvent()
	{
		XHUIViewPublicFunction.LoadRemind("暂未开放，请选择其它支付方式");
	}

	private void BtnPayEvent()
	{
		// The dialog prefab is loaded once and cached, so later calls spawn it directly.
		if(payDialogPrefab == null)
		{
			LoaderInfo.CallBack OperationModule = (UnityEngine.Object target)=> {
				payDialogPrefab = target as GameObject;
				SetPayDialog();
			};
			TFResources.LoadUIPrefabs("XHUI/SmallDialog/PayDialog",OperationModule,true);
		}
		else
		{
			SetPayDialog();
		}
	}

	private void SetPayDialog()
	{
		payTarget = XHPublicFunction.CreateObj(transform,payDialogPrefab,Vector3.zero,"PayDialog");
		XHPublicFunction.AddBtnEventByPath(payTarget,"CloseBtn",CloseWindowPayDialog,XHButtonEventType.UIButton);
	}
	private void CloseWindowPayDialog()
	{
		StartCoroutine(XHPublicFunction.ShootDestroy(payTarget.gameObject));
	}
	private void GoToPay()
	{
		GameObject.Destroy(payTarget.gameObject);
		if(Application.platform != RuntimePlatform.WindowsEditor)
		{
			// The order string joins type id, shop id, server address and user id with '#'. The
			// call is skipped in the Windows editor.
			XHScenePanelManager.instance.androidActivity.Call("GetUnityMesg",new System.Object[] {"元宝",_typeId+"#"+_shopId+"#"+ValteTra.Ip+"#"+Singleton<TcpPlayerData>.instance.uId,shopPrice});
		}
	}

	public void GetAndroidResult(string result)
	{
		payState = result;
	}
}
