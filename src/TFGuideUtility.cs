/*
 * Drives tutorial guide visuals. SetButtonToGuidePanel reparents a live button onto a guide panel
 * at the same screen spot and hooks ResetUIButtonToPanel to its click; that handler restores the
 * saved parent, sibling index, position and layer, then unhooks itself. CreateDialogBox fills the
 * left or right half of a dialog from DialogData and plays its voice. CreateBubblingDialog spawns
 * a one-sided speech bubble, and OpenNewFeature shows a panel whose box, when clicked, tweens a
 * tag to a target point. Icons, textures and audio come synchronously from Resources through
 * TFResources.Load with isInResources set, and only one moved button is remembered at a time.
 */
#region using

using UnityEngine;

#endregion

public class GuideButton
{
    public string btnPath;
    public VoidCallback clickCallback;

    public GuideButton(string btnPath, VoidCallback clickCallback = null)
    {
        this.btnPath = btnPath;
        this.clickCallback = clickCallback;
    }
}

/// <summary>
/// Copies the six guide fields from a GuideDialogData and adds a click callback; CreateDialogBox
/// reads toward as 1 for the left side and -1 for the right.
/// </summary>
public class DialogData : GuideDialogData
{
    public VoidCallback clickCallback;

    public DialogData(GuideDialogData guideDialogData, VoidCallback clickCallback = null)
    {
        waveId = guideDialogData.waveId;
        iconId = guideDialogData.iconId;
        audioId = guideDialogData.audioId;
        name = guideDialogData.name;
        content = guideDialogData.content;
        toward = guideDialogData.toward;
        this.clickCallback = clickCallback;
    }
}

public class TFGuideUtility : Singleton<TFGuideUtility>
{
    /// <summary>
    /// Found by scene path on the first SetButtonToGuidePanel and then cached; only uiCamera is
    /// checked, so both are looked up together.
    /// </summary>
    private Camera guideCamera;
    private Camera uiCamera;
    /// <summary>
    /// Saved state of the one button currently on the guide panel; a second SetButtonToGuidePanel
    /// before the first button is clicked replaces it.
    /// </summary>
    private Transform targetParent;
    private Vector3 buttonLocalPos;
    private int buttonSiblingIndex;
    public EventDelegate.Callback clickCallBack;

    public UIButton curButton { get; private set; }

    public Vector3 buttonGuidePos { get; private set; }

    /// <summary>
    /// Moves the button under the guide panel at the same on-screen spot, and puts it back where it
    /// was after its first click.
    /// </summary>
    public void SetButtonToGuidePanel(UIButton button, Transform guidePanel)
    {
        if (null == uiCamera)
        {
            uiCamera = GameObject.Find("UIRoot/Camera").camera;
            guideCamera = GameObject.Find("UILogding/Camera").camera;
        }

        // Set before the null check, so a null button clears curButton.
        curButton = button;
        if (null == button)
        {
            return;
        }

        // A parentless button leaves targetParent as it was.
        if (null != button.transform.parent)
        {
            targetParent = button.transform.parent;
        }

        // Saved before reparenting, which changes both the local position and the sibling index.
        buttonLocalPos = button.transform.localPosition;
        buttonSiblingIndex = button.transform.GetSiblingIndex();
        // Setting parent keeps the world position, so the screen mapping below starts from where
        // the button was drawn.
        button.transform.parent = guidePanel;
        button.gameObject.SetActive(false);

        var worldPos = button.transform.position;
        // World to screen through the UI camera, then screen back to world through the guide
        // camera, puts the button on the same pixel as seen by the guide camera.
        var screenPos = uiCamera.WorldToScreenPoint(worldPos);
        buttonGuidePos = guideCamera.ScreenToWorldPoint(screenPos);

        button.transform.position = buttonGuidePos;
        // Only this object's layer changes, not its children's; ResetUIButtonToPanel sets it back
        // to UI.
        button.gameObject.layer = LayerMask.NameToLayer("TransparentFX");
        button.gameObject.SetActive(true);

        // ResetUIButtonToPanel removes itself, so the button returns on its first click only.
        EventDelegate.Add(button.onClick, ResetUIButtonToPanel);
    }

    /// <summary>
    /// Restores parent, place among its siblings, local position and layer saved by
    /// SetButtonToGuidePanel.
    /// </summary>
    private void ResetUIButtonToPanel()
    {
        if (null != targetParent)
        {
            // Parent first, because SetSiblingIndex and localPosition both act relative to the
            // current parent.
            curButton.transform.parent = targetParent;
            curButton.transform.SetSiblingIndex(buttonSiblingIndex);
        }

        curButton.gameObject.SetActive(false);
        curButton.transform.localPosition = buttonLocalPos;
        curButton.gameObject.layer = LayerMask.NameToLayer("UI");
        curButton.gameObject.SetActive(true);

        EventDelegate.Remove(curButton.onClick, ResetUIButtonToPanel);
    }

    public void CreateDialogBox(DialogData dialogData, DialogPart part)
    {
        // toward 1 fills the left side and hides the right, -1 does the reverse; any other value
        // changes neither side and only plays the audio.
        var iconId = dialogData.iconId;
        if (dialogData.toward == 1)
        {
            // With isInResources true the load is synchronous, so the callback sets the texture
            // before the labels; a null texture leaves the old one in place.
            TFResources.Load("Guide/Icon/" + iconId, delegate(Object tex)
            {
                if (null != tex)
                {
                    part.leftTexture.mainTexture = tex as Texture2D;
                    part.leftTexture.MakePixelPerfect();
                }
            }, true);

            part.leftNameLabel.text = dialogData.name;
            part.leftContentLabel.text = dialogData.content;
            part.leftTexture.transform.parent.gameObject.SetActive(true);
            part.leftPoint.SetActive(true);

            part.rightTexture.mainTexture = null;
            part.rightNameLabel.text = null;
            part.rightContentLabel.text = null;
            part.rightTexture.transform.parent.gameObject.SetActive(false);
            part.rightPoint.SetActive(false);
        }
        else if (dialogData.toward == -1)
        {
            TFResources.Load("Guide/Icon/" + iconId, delegate(Object tex)
            {
                if (null != tex)
                {
                    part.rightTexture.mainTexture = tex as Texture2D;
                    part.rightTexture.MakePixelPerfect();
                }
            }, true);

            part.rightNameLabel.text = dialogData.name;
            part.rightContentLabel.text = dialogData.content;
            part.rightTexture.transform.parent.gameObject.SetActive(true);
            part.rightPoint.SetActive(true);

            part.leftTexture.mainTexture = null;
            part.leftNameLabel.text = null;
            part.leftContentLabel.text = null;
            part.leftTexture.transform.parent.gameObject.SetActive(false);
            part.leftPoint.SetActive(false);
        }

        var audioId = dialogData.audioId;
        // An empty or null audioId plays nothing.
        if (!string.IsNullOrEmpty(audioId))
        {
            LoaderInfo.CallBack audioCallBack = delegate(Object target)
            {
                var clip = target as AudioClip;
                TFAudio.PlayAudio(clip, ChannelType.UI, 1, true, false);
            };
            TFResources.Load("Guide/Audio/" + audioId, audioCallBack, true);
        }
    }

    public void CreateBubblingDialog(GameObject pfbTarget, Transform parent, string content, int toward, Vector3 pos, bool isLocalPos = true)
    {
        var dialog = TFGlobal.InstantiateUIObject(pfbTarget, parent, pos, 1f);
        // With isLocalPos false, pos is applied again as a world position.
        if (!isLocalPos)
        {
            dialog.transform.position = pos;
        }

        GameObject bubble = null;
        // Only toward 1 (left bubble) and -1 (right bubble) choose a bubble, and the other bubble
        // is hidden.
        if (toward == 1)
        {
            bubble = dialog.transform.Find("LeftBub").gameObject;
            bubble.SetActive(true);
            dialog.transform.Find("RightBub").gameObject.SetActive(false);
        }
        else if (toward == -1)
        {
            bubble = dialog.transform.Find("RightBub").gameObject;
            bubble.SetActive(true);
            dialog.transform.Find("LeftBub").gameObject.SetActive(false);
        }

        var label = bubble.transform.Find("Content/Label").GetComponent<UILabel>();
        label.text = content;
    }

    public void OpenNewFeature(NewFeature feature, Vector3 toWorldPos, EventDelegate.Callback callback, string textureName)
    {
        // Removes a listener left by an earlier call so handlers do not pile up on the box; at
        // once, so that UIEventListener.Get below adds a new one.
        var listener = feature.BoxSprite.gameObject.GetComponent<UIEventListener>();
        if (null != listener)
        {
            Object.DestroyImmediate(listener);
        }

        // The tag is reset to its parent's origin before its world position is captured below as
        // the tween start.
        feature.NewTag.transform.localPosition = Vector3.zero;
        feature.BoxSprite.color = new Color(1f, 1f, 1f, 0.5f);
        feature.NewFeaturePanel.SetActive(true);
        feature.Effect.SetActive(true);

        TFResources.Load("Guide/Texture/" + textureName, delegate(Object texture)
        {
            if (null != texture)
            {
                feature.NewTag.mainTexture = texture as Texture;
                feature.NewTag.MakePixelPerfect();
            }
        }, true);

        var fromWorldPos = feature.NewTag.transform.position;

        // Each click dims the box, hides the effect, and starts a fresh 0.6 second world-space
        // tween from the saved start to toWorldPos, replacing any earlier tween.
        UIEventListener.Get(feature.BoxSprite.gameObject).onClick += delegate(GameObject obj)
        {
            feature.BoxSprite.color = new Color(1f, 1f, 1f, 0.1f);
            feature.Effect.SetActive(false);

            var tween = feature.NewTag.GetComponent<TweenPosition>();
            if (null != tween)
            {
                // Destroy is deferred to the end of the frame, so for that frame the old and new
                // tweens both exist.
                Object.Destroy(tween);
            }

            tween = feature.NewTag.gameObject.AddComponent<TweenPosition>();
            tween.worldSpace = true;
            tween.from = fromWorldPos;
            tween.to = toWorldPos;
            tween.duration = 0.6f;

            // The caller's callback is added before the delegate that hides the panel and removes
            // the listener.
            EventDelegate.Add(tween.onFinished, callback);
            EventDelegate.Add(tween.onFinished, delegate
            {
                feature.NewFeaturePanel.SetActive(false);
                DeleteEventListener(feature.BoxSprite.gameObject);
            });
        };
    }

    /// <summary>
    /// Uses deferred Destroy; called when the tween finishes, so the box stops reacting until
    /// OpenNewFeature runs again.
    /// </summary>
    private void DeleteEventListener(GameObject target)
    {
        var listener = target.GetComponent<UIEventListener>();
        if (null != listener)
        {
            Object.Destroy(listener);
        }
    }
}
