/*
 * Title bar over scene panels. Awake hides the Element root and loads a sprite prefab through a
 * callback. Start adds the close button to the inherited dict before AddEvent registers it, then
 * collects the two existing title sprites. SetTitleWord splits a title on underscores and shows
 * one sprite per part, cloning the prefab when more are needed; SetEnable shows or hides the
 * element with a position tween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class XHTitleElementView : XHSceneAddEvent {

    public static XHTitleElementView Insatnce;

    Transform titleWordParent;
    TweenPosition titlePosition;
    GameObject element;
    GameObject spritePrefab;
    List<UISprite> spriteList = new List<UISprite>();
    int length;
    int count;

    void Awake() {

        Insatnce = this;
        titleWordParent = transform.Find("Element/Title");
        element = transform.Find("Element").gameObject;
        element.SetActive(false);

        titlePosition = gameObject.GetComponent<TweenPosition>();

        LoaderInfo.CallBack spriteCall = delegate(UnityEngine.Object target) {

           spritePrefab = target as GameObject;
        };
        TFResources.LoadUIPrefabs("XHUI/Public/Sprite", spriteCall, true);
        
    }

    protected override void Start() {

        Transform CloseTarget = transform.Find("Element/BtnClose");
        if (CloseTarget != null) {
            // Added before AddEvent so the close button is registered with the marked buttons;
            // this override doesn't call UpdatePlayerInfo, which SetEnable(true) does instead.
            dict.Add(CloseTarget.GetComponent<UIButton>(), CloseWindow);
        }

        AddEvent();

        // Expects children named Sprite0 and Sprite1 under Element/Title.
        for (int i = 0; i < 2; i++) {
            spriteList.Add(titleWordParent.Find("Sprite"+i.ToString()).GetComponent<UISprite>());
        }
    }

    protected override void SilverEvent(GameObject obj) {

        XHScenePanelManager.instance.EffectOperation(false, false);
        XHScenePanelManager.instance.OpenSpotGoldPanel();
    }

    protected override void WingEvent(GameObject obj) {

        XHScenePanelManager.instance.EffectOperation(false, false);
        XHScenePanelManager.instance.OpenPayPanel();
    }

    protected override void CloseWindow(GameObject obj) {

        SetEnable(false);
        XHScenePanelManager.instance.PerformTitleCloseEvent();
    }

    /// <summary>
    /// 设置标题文字;
    /// </summary>
    public void SetTitleWord(string title) {
        if (string.IsNullOrEmpty(title)) {
            return;
        }
        List<string> nameList = XHPublicFunction.GetStrInterception(title, '_');
        length = spriteList.Count;
        count = nameList.Count;
        // Hides surplus sprites when there are fewer parts than sprites: with 3 sprites and 2
        // parts, index 2 is hidden.
        if (length > count) {
            for (int i = 0; i < length; i++) {
                
                if (i > count - 1) {
                    spriteList[i].gameObject.SetActive(false);
                }
                else {
                    spriteList[i].gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0; i < count; i++) {
            if (i > length - 1) {
                // Extra sprites are cloned at x = -46 + 40 * i, so i = 2 lands at x = 34;
                // spritePrefab must have loaded by this point.
                Transform cloneTarget = XHPublicFunction.CreateObj(titleWordParent, spritePrefab, new Vector3(-46 + 40 * i, 2f, 0), "Sprite" + i);
                UISprite clone = cloneTarget.GetComponent<UISprite>();
                clone.spriteName = nameList[i];
                spriteList.Add(clone);
            }
            else {
                spriteList[i].spriteName = nameList[i];
            }

            spriteList[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 显示关闭界面;
    /// </summary>
    public void SetEnable(bool result) {

        element.SetActive(result);
        if (!result) {
            titlePosition.PlayReverse();
        }
        else{
            titlePosition.PlayForward();
            XHScenePanelManager.instance.UpdatePlayerInfo();
            StartCoroutine(WaitShoot());
        }
        
    }

    /// <summary>
    /// Runs 0.4 seconds after SetEnable(true): turning Element off and on fires its children's
    /// OnEnable again, then its local position is reset to zero.
    /// </summary>
    IEnumerator WaitShoot() {

        yield return new WaitForSeconds(0.4f);
        element.SetActive(false);
        element.SetActive(true);
        element.transform.localPosition = Vector3.zero;
    }
}
