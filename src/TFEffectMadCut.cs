/*
 * Moves an effect object back and forth through monsterPos, which must be set before Start. Each
 * pass heads for a point dis beyond monsterPos. On arrival the object jumps to its next start,
 * cycling through the original position, a random spot to the right, then one to the left. It
 * destroys itself after maxTime cycles, and after every jump it turns to face its new path.
 */
using UnityEngine;

public class TFEffectMadCut : MonoBehaviour
{
    [HideInInspector]
    public Vector3 monsterPos;

    private Vector3 targetPos;

    private Vector3 moveDir;

    private int moveTime;

    private Vector3 orientDir;

    private int randTime;

    [SerializeField]
    [HeaderAttribute("移动速度")]
    private float moveSpeed = 5.0f;

    [SerializeField]
    [HeaderAttribute("移除的距离")]
    private float dis = 2.0f;

    [SerializeField]
    [HeaderAttribute("来回次数")]
    private int maxTime;

	// Use this for initialization
    void Start()
    {
        orientDir = transform.eulerAngles;
        moveDir = (monsterPos - transform.position).normalized;
        // The target lies dis past monsterPos along the approach line, so every pass carries the
        // object through the monster and out the other side.
        targetPos = monsterPos + moveDir * dis;
        starPos = transform.position;
    }

    private Vector3 starPos;

    // Update is called once per frame
    void Update () 
    {
        if (Vector3.Distance(transform.position, targetPos) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, moveSpeed * Time.deltaTime);
        }
        else
        {
            // With maxTime 0 the object is removed after its first pass; Destroy takes effect at
            // frame end, so the rest of this branch still runs once.
            if (maxTime == 0)
            {
                Destroy(gameObject);
            }

            moveTime += 1;

            if (moveTime == 1)
            {
                // Right-side restart: x falls in [dis, dis+2] and y is flipped into [0, 2]; with
                // dis 2 and a roll of 3, y becomes 4 - 3 = 1.
                float x = UnityEngine.Random.Range(dis, dis + 2.0f);
                float y = UnityEngine.Random.Range(dis, dis + 2.0f);
                y = dis + 2.0f - y;

                transform.position = monsterPos + new Vector3(x, y, 0);
                moveDir = (monsterPos - transform.position).normalized;
                targetPos = monsterPos + moveDir * dis;
            }
            else if (moveTime == 2)
            {
              // Left-side restart: x in [-(dis+2), -dis] and y in [dis, dis+2], so this pass comes
              // from higher up than the right-side one.
              float x =  -UnityEngine.Random.Range(dis, dis + 2.0f);
              float y = UnityEngine.Random.Range(dis, dis + 2.0f);

              transform.position = monsterPos + new Vector3(x, y, 0);
              moveDir = (monsterPos - transform.position).normalized;
              targetPos = monsterPos + moveDir * dis;         
            }
            else
            {
                // The third arrival closes one cycle; resetting moveTime to 0 makes the next
                // arrival take the right-side branch again.
                randTime += 1;

                if (randTime >= maxTime)
                {
                    Destroy(gameObject);
                }
                else
                {
                    transform.position = starPos;
                    moveDir = (monsterPos - transform.position).normalized;
                    targetPos = monsterPos + moveDir * dis;
                    moveTime = 0;
                }
            }
          
            CheckOrientations();           
        }
	}

    /// <summary>
    /// 检测角色的朝向
    /// </summary>
    private void CheckOrientations()
    {
        Vector3 xRight = Vector3.right;
        Vector3 xTargetDir = targetPos - transform.position;

        // Only the sign of the x component matters: a target to the left gives a 180 degree y
        // turn, keeping the starting x and z angles.
        if (Vector3.Dot(xRight, xTargetDir) < 0)
        {
            SetOrientations(180);
        }
        else
        {
            SetOrientations(0);
        }
    }

    private void SetOrientations(int orient)
    {
        if (transform.localEulerAngles.y != orient)
        {
            transform.localEulerAngles = new Vector3(orientDir.x, orient, orientDir.z);
        }
    }
}
