/*
 * Overrides the first-window hook to turn the main scene panel back on.
 */
using UnityEngine;

public class XHDestroyFirstWindoe : XHDestroyWindow
{
    protected override void OnDestroyFirstWindow()
    {
        XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
    }
}
