/*
 * Moves an object along a path computed once in Start: two points for Straight, or points sampled
 * by CurveBezier for the curve types. The static Move adds and configures the component before its
 * Start runs. Each LateUpdate then steps toward the current path point, and after the last one
 * ArrivePoint runs the callback, optionally destroys the object and removes the component.
 * isArrive keeps ArrivePoint from running twice.
 */
using UnityEngine;
/// <summary>
/// 移动子弹
/// </summary>
public class TFMoveOrbit : MonoBehaviour {

    public enum OrbitType {
        /// <summary>
        /// 直线
        /// </summary>
        Straight,
        /// <summary>
        /// 自由曲线
        /// </summary>
        FreeCurve,
        /// <summary>
        /// 定向曲线
        /// </summary>
        DirectionCurve
    }

    /// <summary>
    /// Points to whichever instance ran Start most recently.
    /// </summary>
    public static TFMoveOrbit instance;

    /// <summary>
    /// 运动类型
    /// </summary>
    [HideInInspector]
    public OrbitType orbitType;

    /// <summary>
    /// 运动终点
    /// </summary>
    public Vector3 toPos;

    public Vector3[] pathPoints;

    private int pointIndex = 0;

    private bool isArrive = false;

    /// <summary>
    /// 移动速度
    /// </summary>
    [HideInInspector]
    public float moveSpeed;

    /// <summary>
    /// 运动时始终朝向移动曲线的切线方向
    /// </summary>
    [HideInInspector]
    public bool isLookAt;

    /// <summary>
    /// 方向点
    /// </summary>
    [HideInInspector]
    public Vector3 dirPoint;

    /// <summary>
    /// 子弹到达目的地的回调
    /// </summary>
    [HideInInspector]
    public MoveCompleteCallback moveCallback;

    /// <summary>
    /// 到达终点后是否要销毁自己
    /// </summary>
    [HideInInspector]
    public bool isDestroySelf;

    private Transform self;
    // 出生点
    private Vector3 formPos;
    private CurveBezier myBezier;
    private Vector3[] bezierPoints;
    private Vector3 control1;


    void Start() {
        self = transform;
        //记录初始化位置
        formPos = self.position;

        InitMoveData();
        instance = this;
    }

    void LateUpdate() {
        MoveFollowLine();
    }

    /// <summary>
    /// 初始化移动参数
    /// </summary>
    void InitMoveData() {
        //直线，只需要起点和终点的坐标就ok了
        if (orbitType == OrbitType.Straight) {
            // Straight moves from the spawn position to toPos with no intermediate points.
            pathPoints = new Vector3[2] { formPos, toPos };
        }
        //自由曲线，只需要起点和终点的坐标就ok了
        else if (orbitType == OrbitType.FreeCurve) {
            Vector3 dir = (toPos + formPos) * 0.5f;
            float dirX = toPos.x - formPos.x;
            //如果两点之间的距离过小，则执行直线运动
            if (Mathf.Abs(dirX) <= 0.5f) {
                // When start and end are at most 0.5 apart in x, the control point is their
                // midpoint, on the straight segment between them.
                dirPoint = dir;
            } else {
                //从起点到终点，终点y轴大于等于起点的y轴
                if (toPos.y >= formPos.y) {
                    // Rising or level path: control x sits 40% of the x gap back from the target
                    // and y 0.4 to 0.8 above it, e.g. from (0,0) to (5,1) gives x 3 and y between
                    // 1.4 and 1.8; z keeps the value passed in.
                    dirPoint.x = toPos.x - dirX * 0.4f;
                    float offsetX = Random.Range(0.4f, 0.8f);
                    dirPoint.y = toPos.y + offsetX;
                } else {
                    // Falling path: the raised control point is measured from the start instead,
                    // 40% of the gap forward.
                    dirPoint.x = formPos.x + dirX * 0.4f;
                    float offsetY = Random.Range(0.4f, 0.8f);
                    dirPoint.y = formPos.y + offsetY;
                }
            }

            bezierPoints = new Vector3[] { formPos, dirPoint, toPos };
            myBezier = new CurveBezier(bezierPoints);
            pathPoints = new Vector3[myBezier.pointPos.Length];
            // The path is CurveBezier's sampled points through the three control points.
            pathPoints = myBezier.pointPos;
        }// 定向表现计算
        else if (orbitType == OrbitType.DirectionCurve) {
            GetControlPoint();
        }

        //设置朝向
        if (isLookAt) {
            // Needs at least two path points; the object's x axis is pointed along the first
            // segment.
            Vector3 dir = (pathPoints[1] - pathPoints[0]).normalized;
            self.right = dir;
        }
    }

    void MoveFollowLine() {
        if (isArrive) {
            return;
        }

        //如果没有点，则说明没有轨迹可走，直接返回
        if (pointIndex >= pathPoints.Length) {
            // An empty path counts as arrival at once.
            ArrivePoint();
            isArrive = true;
            return;
        }

        //如果此时到达了某个点，则重新赋值目标点
        //下一个点
        if (Vector3.Distance(self.position, pathPoints[pointIndex]) < 0.1f) {
            // For Straight, path point 0 is the spawn position, so the first frame just advances
            // the index.
            pointIndex++;
            //到达最后一个点，则销毁自己
            if (pointIndex >= pathPoints.Length && !isArrive) {
                ArrivePoint();
                isArrive = true;
            }
        } else {
            //朝向目标点移动
            self.position = Vector3.MoveTowards(self.position, pathPoints[pointIndex], Time.deltaTime * moveSpeed);
            //更换方向
            if (isLookAt && orbitType != OrbitType.Straight) {
                Vector3 dir = (pathPoints[pointIndex] - self.position).normalized;
                // Turns the x axis gradually toward the next point with a lerp factor of deltaTime
                // × speed × 7; Straight paths keep the heading set in InitMoveData.
                self.right = Vector3.Lerp(self.right, dir, Time.deltaTime * moveSpeed * 7);
            }
        }
    }

    /// <summary>
    /// 两段贝塞尔曲线
    /// </summary>
    private void GetControlPoint() {
        // dirPoint here is the caller's controlPoint; dirX and absY are the horizontal and
        // vertical gaps from it to the target.
        float dirX = toPos.x - dirPoint.x;
        float absY = Mathf.Abs(toPos.y - dirPoint.y);

        //targetPos.x > fromPos.x && targetPos.x < dirPoint.x 不会折返
        if (toPos.x > formPos.x && toPos.x < dirPoint.x) {
            // Target between start and dirPoint in x and below dirPoint: a second control point
            // goes 0.3 to the side and 35% of the vertical gap below dirPoint. E.g. start (0,0),
            // dirPoint (4,3), target (2,1): dirX -2, absY 2, the dot is negative and offset -1, so
            // control1 is (4.3, 2.3).
            if (toPos.y < dirPoint.y) {
                int offset = dirX > 0 ? 1 : -1;
                Vector3 sameDir = Vector3.right;
                Vector3 dotDir = toPos - dirPoint;
                if (Vector3.Dot(sameDir, dotDir) >= 0) {
                    control1.x = dirPoint.x + 0.3f * offset;
                    control1.y = dirPoint.y - absY * 0.35f;
                } else {
                    control1.x = dirPoint.x + 0.3f * -offset;
                    control1.y = dirPoint.y - absY * 0.35f;
                }

                bezierPoints = new Vector3[] { formPos, dirPoint, control1, toPos };
                myBezier = new CurveBezier(bezierPoints);
                pathPoints = new Vector3[myBezier.pointPos.Length];
                pathPoints = myBezier.pointPos;
            } else {
                bezierPoints = new Vector3[] { formPos, dirPoint, toPos };
                myBezier = new CurveBezier(bezierPoints);
                pathPoints = new Vector3[myBezier.pointPos.Length];
                pathPoints = myBezier.pointPos;
            }
        }
        // 竖直方向    有折返现象
        else if (Mathf.Abs(dirX) <= 1 && absY > 1) {
            // Near-vertical case (|dirX| ≤ 1, vertical gap > 1) with the target below dirPoint: a
            // target to the right gets a plain three-point curve, and one to the left gets the
            // extra control point, its side flipping when TFGlobal.GetAngle(dirPoint, formPos)
            // exceeds 90.
            if (toPos.y < dirPoint.y) {
                int offset = dirX > 0 ? 1 : -1;
                float tempAngle = TFGlobal.GetAngle(dirPoint, formPos);
                Vector3 sameDir = Vector3.right;

                Vector3 dotDir = toPos - dirPoint;
                if (Vector3.Dot(sameDir, dotDir) >= 0) {
                    bezierPoints = new Vector3[] { formPos, dirPoint, toPos };
                    myBezier = new CurveBezier(bezierPoints);
                    pathPoints = new Vector3[myBezier.pointPos.Length];
                    pathPoints = myBezier.pointPos;
                } else {
                    control1.x = tempAngle > 90 ? dirPoint.x + 0.3f * -offset : dirPoint.x + 0.3f * offset;
                    control1.y = dirPoint.y - absY * 0.35f;

                    bezierPoints = new Vector3[] { formPos, dirPoint, control1, toPos };

                    myBezier = new CurveBezier(bezierPoints);
                    pathPoints = new Vector3[myBezier.pointPos.Length];
                    pathPoints = myBezier.pointPos;
                }
            } else {
                bezierPoints = new Vector3[] { formPos, dirPoint, toPos };
                myBezier = new CurveBezier(bezierPoints);
                pathPoints = new Vector3[myBezier.pointPos.Length];
                pathPoints = myBezier.pointPos;
            }
        }
        //targetPos.x > fromPos.x && targetPos.x > dirPoint.x 会折返
        else {
            // All remaining cases use a single-control curve through dirPoint.
            bezierPoints = new Vector3[] { formPos, dirPoint, toPos };
            myBezier = new CurveBezier(bezierPoints);
            pathPoints = new Vector3[myBezier.pointPos.Length];
            pathPoints = myBezier.pointPos;
        }
    }

    /// <summary>
    /// 到达目的地
    /// </summary>
    protected virtual void ArrivePoint() {
        // The callback runs first; the whole object is then destroyed if isDestroySelf is set, and
        // this component is removed either way.
        if (moveCallback != null) {
            moveCallback();
        }
        if (isDestroySelf) {
            Destroy(self.gameObject);
        }

        Destroy(this);
    }

    /// <summary>
    /// 移动物体
    /// </summary>
    /// <param name="target">目标物体</param>
    /// <param name="toPos">运动终点坐标</param>
    /// <param name="orbitType">运动轨迹类型</param>
    /// <param name="callback">到达目的地执行回调</param>
    /// <param name="controlPoint">控制点</param>
    /// <param name="moveSpeed">移动速度</param>
    /// <param name="isLookAt">永远看向目标</param>
    /// <param name="isDestroySelf">到达目标点后销毁自己</param>
    public static void Move(GameObject target, Vector3 toPos, OrbitType orbitType, MoveCompleteCallback callback, Vector3 controlPoint, float moveSpeed = 4, bool isLookAt = true, bool isDestroySelf = true) {
        // Fields are set right after AddComponent, before the new component's Start reads them;
        // defaults are speed 4, look-at on and destroy on arrival.
        TFMoveOrbit moveObj = target.AddComponent<TFMoveOrbit>();

        moveObj.toPos = toPos;
        moveObj.orbitType = orbitType;
        moveObj.moveCallback = callback;
        moveObj.dirPoint = controlPoint;
        moveObj.moveSpeed = moveSpeed;
        moveObj.isLookAt = isLookAt;
        moveObj.isDestroySelf = isDestroySelf;
    }
}
