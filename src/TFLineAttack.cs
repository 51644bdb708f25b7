/*
 * Stretches the attached object from its starting position to a target each frame, rotating it
 * toward the target and scaling its x by the distance, and destroys it once the target is gone.
 */
using UnityEngine;
/// <summary>
/// 线性攻击
/// </summary>
public class TFLineAttack : MonoBehaviour {
    //目标
    [HideInInspector]
    public Transform to;
    /// <summary>
    /// 子弹到达目的地的回调
    /// </summary>	
    [HideInInspector]
    public MoveCompleteCallback moveCallback;
    private Transform self;
    // 出生点
    private Vector3 formPos;

    private Vector3 toPos;

    private Vector2 pointData = new Vector2();

    void Start() {
        self = transform;
        //记录初始化位置
        formPos = self.position;
        SetTempPostion();
        //执行回调
        if (null != moveCallback && null != to) {
            // The callback fires once, in Start, right after setup rather than when anything
            // arrives.
            moveCallback();
        }
    }

    void Update() {
        if (to == null) {
            Destroy(self.gameObject);
            return;
        }

        // 放到Update中，是为了避免相机抖动的时候，激光的起点不在原点
        SetTempPostion();
        pointData.x = TFGlobal.GetTowardsAngle(formPos, toPos);
        pointData.y = TFGlobal.GetDistance(formPos, toPos);
        self.localEulerAngles = new Vector3(0, 0, pointData.x);
        // x-scale equals the distance, so an object one unit long along x spans from the fixed
        // start point to the target; a target 3 units away gives scale (3, 1, 1).
        self.localScale = new Vector3(pointData.y, 1, 1);
    }

    void SetTempPostion() {
        if (null != to) {
            toPos = to.position;
        }
    }

    /// <summary>
    /// 发射子弹
    /// </summary>
    /// <param name="target">被绑定的游戏物体</param>
    /// <param name="to">攻击目标</param>
    /// <param name="moveCallback">回调函数</param>
    public static void Move(GameObject target, Transform to, MoveCompleteCallback moveCallback) {
        TFLineAttack line = target.AddComponent<TFLineAttack>();
        line.to = to;
        line.moveCallback = moveCallback;
    }
}
