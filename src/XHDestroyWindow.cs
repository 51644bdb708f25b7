/*
 * Base window behaviour. On destroy it removes the button handlers registered under its GameObject
 * name, and it routes clicks to the handler registered for the clicked button. It also turns JSON
 * server replies into either success or an on-screen error reminder.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class XHDestroyWindow : MonoBehaviour
{
    protected string resultMesg;

    protected virtual void OnDestroy()
    {
        XHDelegateListen.RemoveUIPanelBtnEvent(this.gameObject.name);
    }

    protected virtual void OnDestroyFirstWindow()
    {

    }

    /// <summary>
    /// receieve server result
    /// </summary>
    /// <param name="mesg">result mesg</param>
    /// <param name="model">find error id model</param>
    /// <returns>return true success</returns>
    protected bool ReceieveResult(string mesg, XHServerModel model = XHServerModel.Basic)
    {
        Dictionary<string, System.Object> payMesg = Json.Deserialize(mesg) as Dictionary<string, System.Object>;

        if (Singleton<TcpPlayerBaseData>.instance.mail == 1)
        {
            //提示信息
            XHUIViewPublicFunction.LoadRemind("背包已满，已发往邮件");
        }

        // An rs of "1" means success and returns before the progress dialog is closed; any other
        // value must parse as an integer.
        resultMesg = payMesg["rs"].ToString();
        if (resultMesg == "1")
        {
            return true;
        }

        int errorId = int .Parse(resultMesg);

        //公共错误翻译偏移8值
        if (errorId >= 10)
        {
            // Codes of 10 and up read the Basic table at errorId minus 8, e.g. 12 reads Basic
            // entry 4; lower codes use the table of the given model.
            XHUIViewPublicFunction.LoadRemind(XHServerErrorMesg.Instance.GetServerError(XHServerModel.Basic, errorId - 8));
        }
        else
        {
            XHUIViewPublicFunction.LoadRemind(XHServerErrorMesg.Instance.GetServerError(model,errorId));
        }

        //playbuy money isn'e enough
        if (resultMesg.Contains("11") && XHFixedConstFunction.Insatnce.isOpenPayPanel)
        {
            // The check above matches "11" as a substring, so codes such as 110 or 211 also open
            // the pay panel. The flag is then cleared, so the panel opens only once.
            XHScenePanelManager.instance.OpenPayPanel();
            XHFixedConstFunction.Insatnce.isOpenPayPanel = false;
        }

        //close progress bar
        XHScenePanelManager.instance.EndUplodeDialog();

        return false;
    }

    /// <summary>
    /// button enevn
    /// </summary>
    protected virtual void XHUIButtonEvent()
    {
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(this.gameObject.name, btn);
    }

    

    protected virtual void PanelAlphaFinsh(bool result, string title)
    {
        XHScenePanelManager.instance.EndUplodeDialog();

        if (!string.IsNullOrEmpty(title))
        {
            XHScenePanelManager.instance.PerformTitleEvent(result, title);
        }
    }

}
