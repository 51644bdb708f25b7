/*
 * Base component for scene panels. AddEvent finds children marked with XHAddTypeMark and maps
 * those named AddOne, AddTwo and AddThree to SilverEvent, WingEvent and PowerEvent. It then
 * registers the shared dict under this object's name. Subclasses may pre-fill dict before calling
 * AddEvent and can override the virtual handlers.
 */
using UnityEngine;
using System.Collections.Generic;
public class XHSceneAddEvent : MonoBehaviour {
    /// <summary>
    /// Protected so subclasses can add entries, such as a close button, before AddEvent registers
    /// the whole map.
    /// </summary>
    protected Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> dict = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
    string serverMesg;

    protected virtual void Start() {

        AddEvent();
        XHScenePanelManager.instance.UpdatePlayerInfo(); ;
    }

    /// <summary>
    ///添加按钮事件 ;
    /// </summary>
    protected void AddEvent() {

        XHAddTypeMark[] AddTypeTarget = gameObject.GetComponentsInChildren<XHAddTypeMark>(true);
        int length = AddTypeTarget.Length;
        for (int i = 0; i < length; i++) {

            // Each marked object is expected to carry a UIButton; names outside the three cases
            // get no handler.
            UIButton tempBtn = AddTypeTarget[i].GetComponent<UIButton>();
            switch (tempBtn.name) {
                case "AddOne":
                    dict.Add(tempBtn, SilverEvent);
                    break;

                case "AddTwo":
                    dict.Add(tempBtn, WingEvent);
                    break;

                case "AddThree":
                        dict.Add(tempBtn, PowerEvent);
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(dict, XHUIButtonEvent, gameObject.name);
    }

    protected virtual void SilverEvent(GameObject obj) {

        XHScenePanelManager.instance.OpenSpotGoldPanel();
    }

    protected virtual void WingEvent(GameObject obj) {

        XHScenePanelManager.instance.OpenPayPanel();
    }

    public void PowerEvent(GameObject obj) {

        // isOpenPayPanel is raised before OpenTiLiPanel is called.
        XHFixedConstFunction.Insatnce.isOpenPayPanel = true;
        XHScenePanelManager.instance.OpenTiLiPanel();
    }

    virtual protected void CloseWindow(GameObject obj) {

    }

    protected void XHUIButtonEvent() {
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(gameObject.name, btn);
    }
}
