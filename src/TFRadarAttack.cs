/*
 * Stretches the object's x scale to radarRadius once at Start, then spins it about z by
 * rotateSpeed degrees per second.
 */
using UnityEngine;

public class TFRadarAttack : MonoBehaviour {

    [HideInInspector]
    public float rotateSpeed;

    /// <summary>
    /// 雷达半径
    /// </summary>
    [HideInInspector]
    public float radarRadius;

    private Transform self;

    void Start() {
        self = transform;
        self.localScale = new Vector3(radarRadius, 1, 1);
    }

    void Update() {
        // The negated angle turns it clockwise as seen by a camera looking along +z.
        self.Rotate(Vector3.forward, Time.deltaTime * -rotateSpeed);
    }

    /// <summary>
    /// 雷达攻击
    /// </summary>
    /// <param name="target"></param>
    /// <param name="radarRadius">范围</param>
    /// <param name="rotateSpeed">向右旋转速度</param>
    public static void Move(GameObject target, float radarRadius, float rotateSpeed) {
        TFRadarAttack myPit = target.AddComponent<TFRadarAttack>();
        myPit.radarRadius = radarRadius;
        myPit.rotateSpeed = rotateSpeed;
    }
}
