/*
 * Level-up popup. Start plays a sound, registers the close and button handlers, then fills the
 * master, hero and artifact rows with the previous and current player level. The previous level is
 * XHFixedConstFunction.playerLv, which XHMainPanel sets in its Start; InitProfess then overwrites
 * it with the current level, so the next popup counts from here.
 */
using UnityEngine;


public class XHPlayerUpgrade : MonoBehaviour {

    public static XHPlayerUpgrade Instance;

	void Awake () {

        Instance =  this;
	}

	// Use this for initialization
    void Start() {

        XHScenePanelManager.instance.AddAudio("jueseshengji");
        XHUIViewPublicFunction.AddRewardViewHandle(CloseWindow, XHUIButtonEvent, transform, gameObject.name);

        InitProfess();
	}

    void InitProfess() {
        XHPublicFunction.SetUILabelContentPath(transform, "Element/Master/Limit", XHFixedConstFunction.Insatnce.playerLv.ToString());
        XHPublicFunction.SetUILabelContentPath(transform, "Element/Master/LimitNext", Singleton<TcpPlayerBaseData>.instance.lv.ToString());

        XHPublicFunction.SetUILabelContentPath(transform, "Element/Hero/Limit", XHFixedConstFunction.Insatnce.playerLv.ToString());
        XHPublicFunction.SetUILabelContentPath(transform, "Element/Hero/LimitNext", Singleton<TcpPlayerBaseData>.instance.lv.ToString());

        XHPublicFunction.SetUILabelContentPath(transform, "Element/Artifact/Limit", XHFixedConstFunction.Insatnce.playerLv.ToString());
        XHPublicFunction.SetUILabelContentPath(transform, "Element/Artifact/LimitNext", Singleton<TcpPlayerBaseData>.instance.lv.ToString());

        // Must come after the labels are set; otherwise both columns would show the new level.
        XHFixedConstFunction.Insatnce.playerLv = Singleton<TcpPlayerBaseData>.instance.lv;
    }

    void CloseWindow(GameObject obj) {
        // Unregisters the handlers under this object's name before Destroy, then calls
        // XHMouseEvent's OpenSystemFunction.
        XHDelegateListen.RemoveUIPanelBtnEvent(gameObject.name);
        XHMouseEvent.Instance.OpenSystemFunction();
        Destroy(gameObject);
    }

    /// <summary>
    /// 事件在子类实类化;
    /// </summary>
    virtual protected void XHUIButtonEvent() {
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(gameObject.name, btn);
    }
}
