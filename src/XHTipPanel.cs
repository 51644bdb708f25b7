/*
 * Lays out a tutorial tip panel built from NGUI widgets. Callers show up to three buttons
 * (LeftBtn, CenterBtn, RightBtn) by label text or by sprite name, and each one shown raises
 * btnCount. SetSpriteSize then grows the Sprite background to fit the centre label and places the
 * active buttons, and SetPosition moves the panel to the camera's top-right screen corner.
 * SetLabelCenterDesc is a separate path: it sizes the background to the label, offsets the panel
 * by half the background size and sets up the BoxCollider child so that a click destroys the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 教学按钮函数
/// </summary>
public class XHTipPanel : XHInfoBase
{
    /// <summary>
    /// Every Awake overwrites this, so when several panels are alive it points at the one that woke
    /// last.
    /// </summary>
    public static XHTipPanel Instance;
    private UIButton[] btnS;
    /// <summary>
    /// Counts the buttons given non-empty text or sprite names. It is never reset, so a second
    /// SetButtonType call on the same panel adds to the earlier count.
    /// </summary>
    private int btnCount;

    private void Awake()
    {
        Instance = this;
    }
    //教学按钮添加事件
    public void AddTipBtnEvent(Dictionary<string, XHDelegateListen.UIPanelBtnHandle> btnHandelDict)
    {
        XHDelegateListen.AddBtnEvent(btnHandelDict, XHUIButtonEvent, transform, "Button/");
        btnHandelDict = null;
    }

    /// <summary>
    /// 文字适应教学提示面板
    /// </summary>
    /// <param name="path"></param>
    /// <param name="str"></param>
    /// <param name="type"></param>
    public override void IntroduceDescInfo(string path, string str, XHTipDescType type)
    {
        base.IntroduceDescInfo(path, str, type);
    }

    //根据文字大小调整面板
    private void SetSpriteSize()
    {
        Transform label = transform.Find(labelPath + "/LabelCenter");
        if (label != null)
        {
            // Without the includeInactive flag Unity skips inactive objects, so hidden buttons are
            // left out; the SetButtonType methods activate their buttons before calling here for
            // this reason.
            btnS = gameObject.GetComponentsInChildren<UIButton>();
            UILabel center = label.gameObject.GetComponent<UILabel>();
            //设置底板
            label = transform.Find("Sprite");
            UISprite des = label.gameObject.GetComponent<UISprite>();
            //判断文本框是否超过了225！在底部调整好高度
            int height = center.height - labelHeigth;
            des.height += height;

            if (btnCount >= 2)
            {
                des.width = 290;
            }
            else
            {
                label = transform.Find(labelPath);
                UILabel[] labels = label.gameObject.GetComponentsInChildren<UILabel>();
                int sum = 0;
                for (int i = 0; i < labels.Length; i++)
                {
                    sum += labels[i].width;
                }

                // Width is the sum of all label widths plus 20 for each gap. For example, labels
                // 100 and 80 wide give 180 + 20 = 200; a single label adds no gap.
                des.width = sum + (labels.Length - 1) * 20;
            }

            //排除按钮
            if (btnS.Length == 0)
            {
                return;
            }
            //排列按钮,背景如果更换必须去掉后面的Background
            label = btnS[0].transform.Find("Background");
            //计算按钮背景大小,确定按钮位置
            UISprite btn = label.gameObject.GetComponent<UISprite>();
            // The first button's Background width is used to space all the buttons, so every
            // button needs a Background child of that size.
            int Ibtn = btn.width;
            if (btnS.Length == 1)
            {
                // A lone button is centred on the background and, like the other cases, is
                // shifted down by the height growth.
                btnS[0].transform.localPosition = new Vector3(des.width / 2, -70 - height, 0);
            }
            else if (btnS.Length == 2)
            {
                // Only LeftBtn and RightBtn are placed, each half a button width plus 20 from the
                // centre. With a 290 background and 100-wide buttons this gives 145 - 50 - 20 = 75
                // and 145 + 50 + 20 = 215; integer division drops odd halves.
                for (int i = 0; i < btnS.Length; i++)
                {
                    label = btnS[i].transform;
                    if (label.name == "LeftBtn")
                    {
                        label.localPosition = new Vector3(des.width / 2 - Ibtn / 2 - 20, -70 - height, 0);
                    }
                    else if (label.name == "RightBtn")
                    {
                        label.localPosition = new Vector3(des.width / 2 + Ibtn / 2 + 20, -70 - height, 0);
                    }
                }
            }
            else
            {
                // CenterBtn sits at the middle and the other two sit a full button width plus 20
                // away. For example, a 290 background and 100-wide buttons give x values of 25,
                // 145 and 265.
                for (int i = 0; i < btnS.Length; i++)
                {
                    label = btnS[i].transform;
                    if (label.name == "LeftBtn")
                    {
                        label.localPosition = new Vector3(des.width / 2 - Ibtn - 20, -70 - height, 0);
                    }
                    else if (label.name == "RightBtn")
                    {
                        label.localPosition = new Vector3(des.width / 2 + Ibtn + 20, -70 - height, 0);
                    }
                    else if (label.name == "CenterBtn")
                    {
                        label.localPosition = new Vector3(des.width / 2, -70 - height, 0);
                    }
                }
            }
        }
    }

    public void SetLabelCenterDesc(string text, UIWidget.Pivot type)
    {
        Transform label = transform.Find("Label/LabelCenter");
        label.gameObject.SetActive(true);

        UILabel labelCenter = label.GetComponent<UILabel>();
        labelCenter.pivot = type;
        labelCenter.text = text;
        label = transform.Find("Sprite");
        UISprite bg = label.GetComponent<UISprite>();
        // Background height is the label height plus one font size of padding, e.g. 80 + 20 = 100.
        bg.height = labelCenter.height + labelCenter.fontSize;
        SetDialogCenterPosition(label);

        // This must come after the centring, because the collider offset is computed from the
        // panel's new local position.
        AddBoxColliderEvent();
    }

    public void SetDialogCenterPosition(Transform root)
    {
        if (root == null)
        {
            root = transform.Find("Sprite");
        }

        if (root != null)
        {
            UISprite bg = root.gameObject.GetComponent<UISprite>();
            // Shifts the panel left by half the background width and up by half its height,
            // keeping z. A 290 by 100 background puts it at (-145, 50), with integer division on
            // odd sizes.
            transform.localPosition = new Vector3(-bg.width / 2, bg.height / 2, transform.localPosition.z);
        }
    }

    //释放界面位置
    public void SetPosition(Transform root)
    {
        // Only the z of root is used: the panel goes to the world point of the screen's top-right
        // corner as seen by UICamera.currentCamera.
        Camera cc = UICamera.currentCamera;
        Vector3 vv = cc.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, root.position.z));
        transform.position = vv;
    }

    /// <summary>
    /// 通过按钮上的文字显示按钮数量
    /// </summary>
    public void SetButtonTypeByLabel(Transform root, string left, string center, string right)
    {
        if (!string.IsNullOrEmpty(left))
        {
            XHPublicFunction.SetUILabelContentPath(ShowButton("Button/LeftBtn"), "Label", left);
            btnCount++;
        }

        if (!string.IsNullOrEmpty(center))
        {
            XHPublicFunction.SetUILabelContentPath(ShowButton("Button/CenterBtn"), "Label", center);
            btnCount++;
        }

        if (!string.IsNullOrEmpty(right))
        {
            XHPublicFunction.SetUILabelContentPath(ShowButton("Button/RightBtn"), "Label", right);
            btnCount++;
        }

        SetSpriteSize();
        SetPosition(root);        //设置方向，并且设置位置
    }

    /// <summary>
    /// 通过精灵图片的显示按钮的数量
    /// </summary>
    public void SetButtonTypeBySprite(Transform root, string left, string center, string right)
    {
        if (!string.IsNullOrEmpty(left))
        {
            XHPublicFunction.SetUISpriteContentPath(ShowButton("Button/LeftBtn"), "Sprite", left, true);
            btnCount++;
        }

        if (!string.IsNullOrEmpty(center))
        {
            XHPublicFunction.SetUISpriteContentPath(ShowButton("Button/CenterBtn"), "Sprite", center, true);
            btnCount++;
        }

        if (!string.IsNullOrEmpty(right))
        {
            XHPublicFunction.SetUISpriteContentPath(ShowButton("Button/RightBtn"), "Sprite", right, true);
            btnCount++;
        }

        SetSpriteSize();
        SetPosition(root);        //设置方向，并且设置位置
    }

    private Transform ShowButton(string path)
    {
        Transform button = transform.Find(path);
        if (button != null)
        {
            button.gameObject.SetActive(true);
        }

        return button;
    }

    public void SetButtonImage(string path, string spriteName)
    {
        Transform button = transform.Find(path);
        UIButton btn = button.GetComponent<UIButton>();
        if (btn != null)
        {
            btn.normalSprite = spriteName;
            btn.hoverSprite = spriteName;
            btn.pressedSprite = spriteName;
        }
    }

    /// <summary>
    /// 添加屏幕监听事件
    /// </summary>
    private void AddBoxColliderEvent()
    {
        Transform box = transform.Find("BoxCollider");
        // Negates the panel's local offset so the collider lands at the parent's origin; a panel
        // at (-145, 50) puts it at (145, -50).
        box.localPosition = new Vector3(-transform.localPosition.x, -transform.localPosition.y, 0f);
        XHPublicFunction.AddBtnEvent(box.gameObject, BoxColliderClose, XHButtonEventType.UIButton);
    }

    public void BoxColliderClose()
    {
        GameObject.Destroy(gameObject);
    }
}
