/*
 * On click, removes the parent object, through the shared ShootDestroy coroutine when eventType is
 * Destroy, and otherwise by deactivating it.
 */
using UnityEngine;

public class XHBoxColliderDelete : MonoBehaviour {
    public enum XHEventType { EnabledFalse = 0, Destroy = 1 }
    public XHEventType eventType = XHEventType.Destroy;
    void OnClick ()
    {
        if (eventType == XHEventType.Destroy)
        {
            StartCoroutine(XHPublicFunction.ShootDestroy(transform.parent.gameObject));
        }
        else
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
