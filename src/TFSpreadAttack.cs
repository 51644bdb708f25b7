/*
 * Grows the object's x and y scale from 0 toward spreadRadius at 5 units per second and destroys
 * it once within 0.02 of the target; e.g. radius 2 takes about 0.4 s.
 */
using UnityEngine;

public class TFSpreadAttack : MonoBehaviour {

    /// <summary>
    /// 扩散半径
    /// </summary>
    [HideInInspector]
    public float spreadRadius;

    private Transform self;

    //当前大小
    private float curSize;
    //扩散速度
    private float smoothSpeed = 5;

    void Start() {
        self = transform;
    }

    void Update() {
        curSize = Mathf.MoveTowards(curSize, spreadRadius, smoothSpeed * Time.deltaTime);
        // The two-argument Vector3 leaves z scale at 0.
        self.localScale = new Vector3(curSize, curSize);
        if (TFGlobal.IsEqualIgnoreDeviation(curSize, spreadRadius, 0.02f)) {
            Destroy(self.gameObject);
        }
    }

    public static void Move(GameObject target, float spreadRadius) {
        TFSpreadAttack myPit = target.AddComponent<TFSpreadAttack>();
        myPit.spreadRadius = spreadRadius;
    }
}
