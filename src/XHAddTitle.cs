using UnityEngine;

public class XHAddTitle : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        // Registers this object as a title target once it starts.
        XHScenePanelManager.instance.AddTitleTarget(gameObject);
    }
}
