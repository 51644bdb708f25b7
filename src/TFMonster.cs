/*
 * Drives one path-following monster: Start builds its controller, reference points, collider,
 * health bar and waypoint data, and LateUpdate steps it along its road's waypoints during combat.
 * HP changes go through HPValue, which refreshes the bar and calls MonsterDie once at zero.
 * Reaching the last waypoint raises the manager's MonsterOmitCount and destroys the object, and
 * OnDestroy then drops the bar and reports to TFTCManager. Monsters with a nonzero division_type
 * also copy themselves on a timer, each copy resuming from the same road and waypoint while the
 * original pauses briefly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TFMonster : MonoBehaviour {

    /// <summary>
    /// 动画数据脚本
    /// </summary>
    public TFCharaData aniData;

    /// <summary>
    /// 怪物基础数据
    /// </summary>
    public MonsterData tcpMonsterData;

    /// <summary>
    /// 负责改变之后的数据
    /// </summary>
    public MonsterChangeRatio monsterChangeRatio;

    /// <summary>
    /// 怪物动作及动画管理类
    /// </summary>
    private TFMonsterCtrl monsterCtrl;

    // 自身
    Transform self;
    // 顶部点
    public Transform topPoint;
    // 中心点
    public Transform centerPoint;
    // 底部
    public Transform bottomPoint;
    // 当前动画播放速度
    private float originAniSpeed;
    //路线编号
    public int roadId = 0;
    //节点下标
    private int pointIndex;
    //当前路点总个数
    private int pointCount = 0;
    private Vector3 forward;
    private Vector3 targetDir;
    //原始的朝向，为了修正怪物模型、缩放等等问题，导致怪物朝向错位，而进行的朝向纠偏值
    private Vector3 orientDir;

    private Transform hpPoint;
    /// <summary>
    /// 血量滑动条
    /// </summary>
    public UISlider hpSlider { get; private set; }

    [SerializeField]
    private float moveSpeed;
    /// <summary>
    /// Negative values clamp to 0, a speed of 0 stops movement through IsMove, and the animator
    /// speed becomes moveSpeed / 0.6, so 1.2 plays at 2x; monsterCtrl must already exist before the
    /// first assignment.
    /// </summary>
    public float MoveSpeed {
        get { return moveSpeed; }
        set {
            moveSpeed = value;
            moveSpeed = Mathf.Clamp(moveSpeed, 0, moveSpeed);
            IsMove = moveSpeed == 0 ? false : true;
            //刷新动作速度
            float speedRatio = moveSpeed / 0.6f;
            monsterCtrl.SetSpeed(speedRatio);
        }
    }

    private bool isMove = true;
    public bool IsMove {
        get { return isMove; }
        set { isMove = value; }
    }

    private bool isAction = true;
    /// <summary>
    /// Only a true-to-false change saves the current animator speed; turning back on restores the
    /// data move speed first and then overwrites the animator speed with the saved value, so the
    /// order of those two calls matters.
    /// </summary>
    public bool IsAction {
        get { return isAction; }
        set {
            if (isAction && !value) {
                originAniSpeed = monsterCtrl.GetAnimatorSpeed();
            }
            isAction = value;
            if (isAction) {
                MoveSpeed = tcpMonsterData.move_speed;
                monsterCtrl.SetSpeed(originAniSpeed);
            } else {
                MoveSpeed = 0;
                monsterCtrl.SetSpeed(0);
            }
        }
    }

    // 属性数据信息
    private int hpValue;
    private bool isDead;
    //是否需要判断怪物死亡情况，为了做分裂的判断逻辑
    [HideInInspector]
    public bool isCheckDie = true;

    public Dictionary<int, TFNormalBuff> dicBuff = new Dictionary<int, TFNormalBuff>();

    /// <summary>
    /// The slider shows current over max hp, e.g. 25 of 100 gives 0.25; hpSlider must be assigned
    /// before the first set, and isDead lets MonsterDie run only on the first drop to 0 or below.
    /// </summary>
    int HPValue {
        get { return hpValue; }
        set {
            hpValue = value;
            hpSlider.value = (float)hpValue / tcpMonsterData.hp;
            if (hpValue <= 0 && !isDead) {
                isDead = true;
                MonsterDie();
            }
        }
    }

    List<CharaPartSprite> lsCharaSpriteData = new List<CharaPartSprite>();

    /// <summary>
    /// Order matters: self is used by GetPoint and InitMonsterData, and monsterCtrl must exist
    /// before InitMonsterData sets MoveSpeed.
    /// </summary>
    void Start() {
        self = transform;
        aniData = gameObject.GetComponent<TFCharaData>();

        monsterChangeRatio = new MonsterChangeRatio();
        monsterCtrl = new TFMonsterCtrl();
        monsterCtrl.SetAnimator(gameObject.GetComponent<Animator>());
        monsterCtrl.PlayWalk();
        GetPoint();
        InitMonsterData();

        //创建影子
        TFTCManager.instance.CreateShadow(transform, Vector3.zero, tcpMonsterData.size);

        // The captured sprite sort orders are reused by SetMonsterDepth and to reset sort orders
        // on clones.
        lsCharaSpriteData = TFCharacter.GetCharaPartSpriteData(gameObject);

        //此种类型的怪会自身不断分裂
        StartCoroutine(CloneSelf());

        //如果是幽灵生物，就要调节透明度
        if (tcpMonsterData.monster_type == (int)TFEnumDefine.TFMonsterType.Phantom) {
            TFCharacter.SetCharacterAlpha(gameObject, 0.5f);
        }
    }

    void GetPoint() {
        topPoint = self.Find("Top").transform;
        bottomPoint = self.Find("Bottom").transform;

        centerPoint = TFGlobal.NewGameObject("centerPoint", transform).transform;
        // Half the distance from bottom to top, in this object's local space.
        centerPoint.localPosition = (topPoint.localPosition - bottomPoint.localPosition) * 0.5f;
    }

    /// <summary>
    /// 初始化怪物数据
    /// </summary>
    void InitMonsterData() {
        //缩放
        float scaleValue = tcpMonsterData.size;
        scaleValue = scaleValue == 0 ? 1 : scaleValue;
        self.localScale = new Vector3(scaleValue, scaleValue, 1);
        // 碰撞体
        BoxCollider2D col = gameObject.GetComponent<BoxCollider2D>();
        // A collider already on the prefab is kept as is; a new one takes charaArea as its size
        // and is lifted by half its height so its bottom sits at the pivot, e.g. area (1, 2) gives
        // center (0, 1).
        if (null == col) {
            col = gameObject.AddComponent<BoxCollider2D>();
            col.isTrigger = true;
            col.size = aniData.charaArea;
            col.center = new Vector2(0, aniData.charaArea.y * 0.5f);
        }

        hpPoint = new GameObject("bloodPoint").transform;
        hpPoint.SetParent(transform);
        // The bar anchor sits the collider height above the pivot in local space, so it scales
        // with the monster.
        hpPoint.localPosition = new Vector3(0, col.size.y, 0);
        hpSlider = TFTCManager.instance.InstantiateBlood();

        // 属性值
        HPValue = tcpMonsterData.hp;

        // roadId is 1-based when set and becomes a 0-based index here; CloneSelf relies on this by
        // passing roadId + 1 to copies.
        roadId -= 1;
        SetOriginMoveSpeed();
        //获取怪物需要走的总节点
        pointCount = TFTCManager.instance.mapLineTableData.lsRoadPoint[roadId].lsPoints.Count;
        // Only a fresh monster snaps to the first waypoint; a clone arrives with a nonzero
        // pointIndex and keeps its copied position.
        if (pointIndex == 0) {
            //将怪物默认位置设置为起点位置
            self.position = TFTCManager.instance.mapLineTableData.lsRoadPoint[roadId].lsPoints[pointIndex];
        }

        //怪物要移动的朝向
        orientDir = self.localEulerAngles;
        CheckOrientations();
    }

    /// <summary>
    /// Does nothing outside combat or while IsAction is false, which is how SetSleep freezes the
    /// monster.
    /// </summary>
    void LateUpdate() {
        if (!TFTCManager.instance.isCombatState) {
            return;
        }

        //动画移动
        if (null == monsterCtrl || !isAction) {
            return;
        }

        MoveControl();
        //根据状态控制播放动画
        monsterCtrl.CheckAnimation();
    }

    private void SetMonsterDepth() {
        TFCharacter.SetSpriteDepth(lsCharaSpriteData, self.position);
    }

    /// <summary>
    /// 移动控制
    /// </summary>
    private void MoveControl() {
        if (!isMove) {
            return;
        }
        //此时如果怪物已经走到了指定的路途，就移动下一个路途, 当怪物到达最后一个点的时候就会消失
        if (Vector3.Distance(self.position, TFTCManager.instance.mapLineTableData.lsRoadPoint[roadId].lsPoints[pointIndex]) < 0.1f) {
            // Within 0.1 of the current waypoint the monster advances the index instead of moving
            // that frame.
            pointIndex++;
            //如果下标大于了节点总个数，则说明怪物走到了最后一个点,则销毁自己
            if (pointIndex >= pointCount) {
                //这种类型的怪吃到仓库会对主角造成3倍的伤害
                if (tcpMonsterData.monster_type == (int)TFEnumDefine.TFMonsterType.Archive) {
                    // Archive-type monsters add 3 to the omit count, all others 1.
                    TFTCManager.instance.MonsterOmitCount += 3;
                } else {
                    TFTCManager.instance.MonsterOmitCount++;
                }
                Destroy(gameObject);
            } else {
                //检验朝向
                CheckOrientations();
            }
        } else {
            //朝向目标点移动
            self.position = Vector3.MoveTowards(self.position, TFTCManager.instance.mapLineTableData.lsRoadPoint[roadId].lsPoints[pointIndex], Time.deltaTime * moveSpeed);
        }

        //血量条在怪物上方
        if (null != hpSlider) {
            hpSlider.transform.position = TFGlobal.WorldToUIPostion(hpPoint.position);
        }

        if (Time.frameCount % 10 == 0) {
            SetMonsterDepth();
        }
    }

    // 检查朝向
    void CheckOrientations() {
        forward = Vector3.right;
        targetDir = TFTCManager.instance.mapLineTableData.lsRoadPoint[roadId].lsPoints[pointIndex] - self.position;
        // A negative dot with world right means the next waypoint lies to the left, so the model
        // turns 180 degrees about y; otherwise it faces 0.
        if (Vector3.Dot(forward, targetDir) < 0) {
            SetOrientations(180);
        } else {
            SetOrientations(0);
        }
    }

    /// <summary>
    /// 设置物体朝向
    /// </summary>
    void SetOrientations(int orient) {
        if (self.localEulerAngles.y != orient) {
            self.localEulerAngles = new Vector3(orientDir.x, orient, orientDir.z);
        }
    }

    public void SetOriginMoveSpeed() {
        MoveSpeed = tcpMonsterData.move_speed;
    }

    #region 碰撞

    /// <summary>
    /// Only positive damage plays the hit animation, but any value is subtracted, so a negative
    /// value raises HP.
    /// </summary>
    public void ReduceBlood(int value) {
        if (value > 0) {
            monsterCtrl.PlayBlow();
        }
        HPValue -= value;
    }

    #endregion

    public void MonsterDie() {
        TFTCManager.instance.InstantiateDieEffect(bottomPoint.position);
        TFTCCombatPanel.instance.SKillEnergy++;
        // Random.Range with ints excludes the upper bound, so the clip suffix is 1 to 4.
        int num = Random.Range(1, 5);
        TFAudio.PlayAudio(ChannelType.Skill, "monsterdie/die" + num, 1, true);
        Destroy(gameObject);
    }

    /// <summary>
    /// 怪物被销毁
    /// </summary>
    void OnDestroy() {
        if (null != hpSlider) {
            Destroy(hpSlider.gameObject);
        }
        // Skipped when isCheckDie is false or the manager is gone; otherwise the game result is
        // checked before this monster leaves lsMonster.
        if (null != TFTCManager.instance && isCheckDie) {
            TFTCManager.instance.CheckGameResult();
            TFTCManager.instance.lsMonster.Remove(this);
        }
    }

    /// <summary>
    /// 分裂
    /// </summary>
    /// <returns></returns>
    IEnumerator CloneSelf() {
        // division_type is the clone interval in seconds, e.g. 3 copies every 3 seconds, and 0
        // means no cloning; the loop keeps running outside combat but only copies while
        // isCombatState holds.
        if (tcpMonsterData.division_type != 0) {
            while (true) {
                yield return new WaitForSeconds(tcpMonsterData.division_type);
                if (TFTCManager.instance.isCombatState) {
                    TFTCManager.instance.MonsterTotal++;
                    TFTCManager.instance.MonsterAppearCount++;
                    GameObject clone = Instantiate(gameObject) as GameObject;
                    clone.transform.SetParent(self.parent);
                    clone.transform.position = self.position;
                    clone.gameObject.name = gameObject.name + "_clone";
                    TFMonster cloneMonster = clone.GetComponent<TFMonster>();
                    cloneMonster.tcpMonsterData = tcpMonsterData;
                    //路线编号在初始化时会减一，所以这里加一，分裂出来的小怪沿同一路径
                    //并从当前路径点继续前进
                    cloneMonster.roadId = roadId + 1;
                    // Set before the copy's Start runs, so its InitMonsterData resolves the same
                    // road and skips the snap to the first waypoint.
                    cloneMonster.pointIndex = pointIndex;

                    // Every buff in the copy's dictionary is passed to Destroy and the dictionary
                    // emptied, so the copy begins with none.
                    foreach (TFNormalBuff buff in cloneMonster.dicBuff.Values) {
                        Destroy(buff);
                    }
                    cloneMonster.dicBuff.Clear();

                    List<SpriteRenderer> lsAllSprite = TFGlobal.GetAllSprite(clone);
                    for (int i = 0; i < lsAllSprite.Count; i++) {
                        //由于克隆之后，每个人物的贴图默认是层级最外的，所以要重新刷新一下层级
                        if (lsCharaSpriteData.Count > i) {
                            // Sort orders are matched by index against this monster's captured
                            // data; sprites beyond its count keep their cloned order.
                            lsAllSprite[i].sortingOrder = lsCharaSpriteData[i].originDepth;
                        }
                    }
                    if (!TFTCManager.instance.lsMonster.Contains(cloneMonster)) {
                        TFTCManager.instance.lsMonster.Add(cloneMonster);
                    }
                    //添加暂停时间
                    StartCoroutine(SetSleep());
                }
            }
        }
    }

    /// <summary>
    /// 克隆之后时间静止片刻，模拟当前怪物很多的样子
    /// </summary>
    /// <returns></returns>
    IEnumerator SetSleep() {
        // Pauses the original, not the copy, for 1.5 s; IsAction false zeroes move and animator
        // speed, and true restores them.
        IsAction = false;
        yield return new WaitForSeconds(1.5f);
        IsAction = true;
    }

    void OnDrawGizmosSelected() {

    }

}

/// <summary>
/// 角色组成动画的贴图
/// </summary>
public class CharaPartSprite {
    //贴图
    public SpriteRenderer charaSprite;
    //原始深度
    public int originDepth;
}

/// <summary>
/// 角色组成动画的特效
/// </summary>
public class CharaPartParticle {
    public TFParticleOrder charaParticle;
    public int originDepth;
}
