/*
 * Keeps a static registry of UI button handlers. AddBtnEvent, AddBtnEventByUIButton and
 * AddBtnSingleEvent each clear the shared staging dictionary uiPanelChild and fill it with
 * button-handler pairs. AddUIPanelBtnEvent then copies those pairs under a panel name into
 * uiPanelBtnEventDict. PerformUIPanelBtnEvent and FintUIPanelUIButton look handlers up there, and
 * RemoveUIPanelBtnEvent drops a whole panel. The class also holds global delegate slots, two
 * tables of tip and item-show handlers that are replaced whole on each call, and a stack-like list
 * of enable callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class XHDelegateListen
{
    public delegate void UIPanelBtnHandle(GameObject obj);

    public delegate void BtnEventHandel(GameObject obj);
    public delegate void BtnSingleHandel(GameObject obj);

    public delegate GameObject FirstLayerUIDelegate(string path);

    public delegate void XHImageAnimationDel();
    /// <summary>
    /// These static delegate fields are global slots shared by every caller: assigning with =
    /// replaces any earlier subscriber, += chains them, and invoking one while it is null throws.
    /// </summary>
    public static XHImageAnimationDel imageAnimationCallback;

    public delegate void PerformOpenFinshDel(bool result);
    public static PerformOpenFinshDel performOpenFinsh;

    public delegate void ByIDFindContentDel(int contentId);
    public static ByIDFindContentDel byIdFindContent;

    public delegate void PerformFinshDel(bool result);
    public static PerformFinshDel performFinsh;

    public delegate void OpenWindowDel(GameObject obj);
    public static OpenWindowDel openWindowFinsh;

    public delegate void LoadGridFinshDel();
    public static LoadGridFinshDel loadGridFinsh;

    public delegate void SetIsEnableTrue();
    /// <summary>
    /// Used as a stack: PerformEnableTrue runs only the last entry, and RemoveEnableTrue takes out
    /// the first entry equal to a given handler.
    /// </summary>
    public static List<SetIsEnableTrue> performEnableTrueList = new List<SetIsEnableTrue>();

    public static Dictionary<XHFunctionBtnEvent, BtnEventHandel> tipBtnEventDict = new Dictionary<XHFunctionBtnEvent, BtnEventHandel>();

    public static Dictionary<XHFunctionBtnEvent, BtnEventHandel> itemShowBtnEventDict = new Dictionary<XHFunctionBtnEvent, BtnEventHandel>();

    public static Dictionary<string, Dictionary<UIButton, UIPanelBtnHandle>> uiPanelBtnEventDict = new Dictionary<string, Dictionary<UIButton, UIPanelBtnHandle>>();

    /// <summary>
    /// Staging buffer shared by all the Add methods; between calls it holds whatever the most
    /// recent registration put there.
    /// </summary>
    public static Dictionary<UIButton, UIPanelBtnHandle> uiPanelChild = new Dictionary<UIButton, UIPanelBtnHandle>();

    public static void AddTipBtnEvent(Dictionary<XHFunctionBtnEvent, BtnEventHandel> buttonEvent)
    {
        // The table is replaced, not merged: old entries are cleared before every pair is copied,
        // so a later call fully overrides an earlier one.
        tipBtnEventDict.Clear();
        foreach (KeyValuePair<XHFunctionBtnEvent, BtnEventHandel> kv in buttonEvent)
        {
            tipBtnEventDict.Add(kv.Key, kv.Value);
        }

        buttonEvent = null;
    }

    public static void AddItemShowBtnEvent(Dictionary<XHFunctionBtnEvent, BtnEventHandel> buttonEvent)
    {
        itemShowBtnEventDict.Clear();
        foreach (KeyValuePair<XHFunctionBtnEvent, BtnEventHandel> kv in buttonEvent)
        {
            itemShowBtnEventDict.Add(kv.Key, kv.Value);
        }

        buttonEvent = null;
    }

    public static void AddUIPanelBtnEvent(string panelName)
    {
        // With nothing staged the method returns before creating an entry, so a panel whose
        // buttons were all missing gets no key at all.
        if (uiPanelChild.Count == 0)
        {
            return;
        }

        if (uiPanelBtnEventDict.ContainsKey(panelName) == false)
        {
            Dictionary<UIButton, UIPanelBtnHandle> dictEvent = new Dictionary<UIButton, UIPanelBtnHandle>();
            uiPanelBtnEventDict.Add(panelName, dictEvent);
        }

        // Staged pairs are added to whatever the panel already has; Dictionary.Add throws if the
        // same UIButton is already registered under this panel name.
        foreach (KeyValuePair<string, Dictionary<UIButton, UIPanelBtnHandle>> kv in uiPanelBtnEventDict)
        {
            if (kv.Key == panelName)
            {
                foreach (KeyValuePair<UIButton, UIPanelBtnHandle> tc in uiPanelChild)
                {
                    kv.Value.Add(tc.Key, tc.Value);
                }
                break;
            }
        }
    }


    public static void RemoveUIPanelBtnEvent(string panelName)
    {
        if (uiPanelBtnEventDict.Count == 0)
        {
            return;
        }

        // The break right after Remove is needed, because continuing to enumerate a modified
        // Dictionary throws. An unknown panel name removes nothing.
        foreach (KeyValuePair<string, Dictionary<UIButton, UIPanelBtnHandle>> kv in uiPanelBtnEventDict)
        {
            if (kv.Key == panelName)
            {
                uiPanelBtnEventDict.Remove(kv.Key);
                break;
            }
        }

    }

    /// <summary>
    /// Linear search: returns the first registered button whose GameObject name equals btnName, or
    /// null when the panel or the name is not registered.
    /// </summary>
    public static UIButton FintUIPanelUIButton(string panelName, string btnName)
    {
        foreach (KeyValuePair<string, Dictionary<UIButton, UIPanelBtnHandle>> kv in uiPanelBtnEventDict)
        {
            if (kv.Key == panelName)
            {
                foreach (KeyValuePair<UIButton, UIPanelBtnHandle> tc in kv.Value)
                {
                    if (btnName == tc.Key.name)
                    {
                        return tc.Key;
                    }
                }
                break;

            }
        }

        return null;
    }

    /// <summary>
    /// Calls the handler registered for this exact button, passing its GameObject; an unknown panel
    /// or button does nothing.
    /// </summary>
    public static void PerformUIPanelBtnEvent(string panelName, UIButton btn)
    {
        foreach (KeyValuePair<string, Dictionary<UIButton, UIPanelBtnHandle>> kv in uiPanelBtnEventDict)
        {
            if (kv.Key == panelName)
            {
                foreach (KeyValuePair<UIButton, UIPanelBtnHandle> tc in kv.Value)
                {
                    if (btn == tc.Key)
                    {
                        tc.Value(tc.Key.gameObject); break;
                    }
                }
                break;

            }
        }
    }

    /// <summary>
    /// Matches by GameObject name instead of reference, so if two buttons share a name only the
    /// first one enumerated fires.
    /// </summary>
    public static void PerformUIPanelBtnEvent(string panelName, string btnName)
    {
        foreach (KeyValuePair<string, Dictionary<UIButton, UIPanelBtnHandle>> kv in uiPanelBtnEventDict)
        {
            if (kv.Key == panelName)
            {
                foreach (KeyValuePair<UIButton, UIPanelBtnHandle> tc in kv.Value)
                {
                    if (btnName == tc.Key.name)
                    {
                        tc.Value(tc.Key.gameObject); break;
                    }
                }
                break;
            }
        }
    }

    public static void AddUIPanelChildBtn(Transform root, string path, UIPanelBtnHandle btnHandel, EventDelegate.Callback callFunction)
    {
        if (root != null)
        {
            // path is relative to root; a child that is not found is skipped without any error.
            Transform tempChild = root.Find(path);
            if (tempChild == null)
            {
                return;
            }

            UIButton btn = tempChild.GetComponent<UIButton>();

            // The handler only enters the staging buffer and is not reachable by panel name until
            // AddUIPanelBtnEvent commits it. Every button gets the same callFunction on onClick,
            // so that callback must tell the buttons apart.
            uiPanelChild.Add(btn, btnHandel);

            EventDelegate.Add(btn.onClick, callFunction);
        }
    }

    public static void AddBtnEvent(Dictionary<string, UIPanelBtnHandle> btnHandelDict, EventDelegate.Callback callFunction, Transform root, string path)
    {
        if (root == null)
        {
            return;
        }

        // Each key is appended to path, e.g. "Bottom/" plus "BtnOk" finds "Bottom/BtnOk". Handlers
        // are committed under root.name, the same key XHDestroyWindow uses for dispatch and
        // removal.
        uiPanelChild.Clear();
        foreach (KeyValuePair<string, UIPanelBtnHandle> btn in btnHandelDict)
        {
            AddUIPanelChildBtn(root, path + btn.Key, btn.Value, callFunction);
        }

        AddUIPanelBtnEvent(root.name);

        btnHandelDict = null;
    }

    public static void AddBtnEventByUIButton(Dictionary<UIButton, UIPanelBtnHandle> btnHandelDict, EventDelegate.Callback callFunction, string keyName)
    {
        // Buttons are passed in directly, so no Find happens, and keyName rather than a transform
        // name becomes the panel key.
        uiPanelChild.Clear();
        foreach (KeyValuePair<UIButton, UIPanelBtnHandle> btn in btnHandelDict)
        {
            uiPanelChild.Add(btn.Key, btn.Value);
            EventDelegate.Add(btn.Key.onClick, callFunction);
        }

        AddUIPanelBtnEvent(keyName);
        btnHandelDict = null;
    }

    public static void AddBtnSingleEvent(UIPanelBtnHandle btnHandle, EventDelegate.Callback callFunction, Transform root, string path)
    {
        if (root == null)
            return;

        uiPanelChild.Clear();

        AddUIPanelChildBtn(root, path, btnHandle, callFunction);

        AddUIPanelBtnEvent(root.name);
    }


    public static void PerformEnableTrue()
    {
        int count = performEnableTrueList.Count;
        // Only the newest entry runs; an empty list or a null last entry does nothing.
        if (count > 0 && performEnableTrueList[count - 1] != null)
        {
            performEnableTrueList[count - 1].Invoke();
        }
    }

    public static void RemoveEnableTrue(SetIsEnableTrue handle)
    {
        int count = performEnableTrueList.Count;
        // Removes only the first match, and the break stops the loop before it reads past the
        // shortened list.
        for (int i = 0; i < count; i++)
        {
            if (handle == performEnableTrueList[i])
            {
                performEnableTrueList.Remove(performEnableTrueList[i]);
                break;
            }
        }
    }
}
