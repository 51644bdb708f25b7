/*
 * Collects the child objects under "baozi" and shows their count on a label copied from the
 * "BaoZi" object under TFTCCombatPanel. Each RemoveBaoZi call destroys one child and updates that
 * count. When a Monster-tagged collider enters its trigger, the loaded character plays "sad".
 */
using UnityEngine;
using System.Collections.Generic;

public class TFDanger : MonoBehaviour {

    private Animator animtor;
    private GameObject BaoZiLabel;
    private List<GameObject> lsBaoZi = new List<GameObject>();

    public UILabel countLabel;

    public static string charaName = "Liuchan";

    void Start() {
        CreateChara();

        // A trigger circle of radius 1 plus a zero-gravity Rigidbody2D on the same object, since
        // Unity 2D trigger callbacks need a rigidbody on one side of the contact.
        CircleCollider2D box2d = gameObject.AddComponent<CircleCollider2D>();
        box2d.isTrigger = true;
        box2d.radius = 1;
        box2d.center = new Vector2(0, 0);

        Rigidbody2D rigidbody2d = box2d.gameObject.AddComponent<Rigidbody2D>();
        rigidbody2d.gravityScale = 0;

        Transform tempTransform = transform.Find("baozi");
        for (int i = 0; i < tempTransform.childCount; i++) {
            lsBaoZi.Add(tempTransform.GetChild(i).gameObject);
        }
        CreateBaoZiLabel();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Monster")) {
            animtor.Play("sad");
        }
    }

    void OnDestroy() {
        Destroy(BaoZiLabel);
    }

    private void CreateChara() {
        LoaderInfo.CallBack call = (Object target) => {
            if (null != target) {
                GameObject objChara = TFGlobal.InstantiateTarget(target, transform);
                objChara.transform.localPosition = new Vector3(-0.22f, 0, 0);
                objChara.transform.localEulerAngles = Vector3.zero;
                animtor = objChara.GetComponent<Animator>();
            }
        };
        TFResources.Load2DPrefab(charaName, call);
    }

    private void CreateBaoZiLabel() {
        Vector3 offsetPos = Vector3.zero;
        // Objects on the right half (x > 0) are turned 180 degrees about y and get the label
        // offset to the left; others keep their rotation and get it offset to the right.
        if (transform.position.x > 0) {
            offsetPos = new Vector3(-0.12f, 0.2f, 0);
            transform.localEulerAngles = new Vector3(0, 180, 0);
        } else {
            offsetPos = new Vector3(0.12f, 0.2f, 0);
        }
        GameObject obj = TFTCCombatPanel.instance.transform.Find("BaoZi").gameObject;
        BaoZiLabel = TFGlobal.InstantiateUIObject(obj);
        BaoZiLabel.transform.position = TFGlobal.WorldToUIPostion(transform.position) + offsetPos;
        BaoZiLabel.SetActive(true);
        countLabel = BaoZiLabel.transform.Find("Label").GetComponent<UILabel>();
        countLabel.text = lsBaoZi.Count.ToString();
    }

    /// <summary>
    /// Removes the first remaining child; needs at least one left, as RemoveAt(0) throws on an
    /// empty list.
    /// </summary>
    public void RemoveBaoZi() {
        Destroy(lsBaoZi[0]);
        lsBaoZi.RemoveAt(0);
        countLabel.text = lsBaoZi.Count.ToString();
    }
}
