/*
 * Fires fanned volleys of copies of the first child. Start hides that child to use as a template
 * and records its world position. A coroutine then spawns launchTimes volleys of everyCount
 * clones, intervalTime apart, with the first volley immediate. LateUpdate pushes each clone along
 * its own local right axis and destroys it once it is more than 4 units from the recorded
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TFEffectVolley : MonoBehaviour
{
    [HeaderAttribute("相互间隔距离")]
    [SerializeField]
    private float intervalDis;

    [SerializeField]
    [HeaderAttribute("相互间隔角度")]
    private float instervalAngle;

    [SerializeField]
    [HeaderAttribute("移动速度")]
    private float moveSpeed = 4.0f;

    [HeaderAttribute("每组的个数")]
    [SerializeField]
    private int everyCount = 5;

    [SerializeField]
    [HeaderAttribute("发射次数")]
    private int launchTimes = 3;

    [HeaderAttribute("间隔时间")]
    [SerializeField]
    private float intervalTime = 0.4f;

    private GameObject target;

    private List<Transform> lsMoveTarget = new List<Transform>();

    private Vector3 startPos;

    // Use this for initialization
    void Start()
    {
        // Needs at least one child; GetChild(0) throws otherwise.
        target = transform.GetChild(0).gameObject;
        startPos = target.transform.position;

        target.SetActive(false);
        StartCoroutine(LaunchVolley());
    }

    /// <summary>
    /// 发射
    /// </summary>
    /// <returns></returns>
    IEnumerator LaunchVolley()
    {
        for (int i = 0; i < launchTimes; ++i)
        {
            CreateVolley(everyCount);
            yield return new WaitForSeconds(intervalTime);
        }        
    }

    /// <summary>
    /// 生成箭
    /// </summary>
    /// <param name="mcount"></param>
    void CreateVolley(int mcount)
    {
        // destNum is half the count, rounded down; clones below it fan upward and those above it
        // fan downward.
        int destNum = mcount / 2;

        for (int i = 0; i < mcount; ++i)
        {
            GameObject tempObject = Instantiate(target) as GameObject;            
            tempObject.name = "arrow" + i;
            tempObject.SetActive(true);
            tempObject.transform.parent = transform;
            tempObject.transform.localEulerAngles = Vector3.zero;
            tempObject.transform.localPosition = Vector3.zero;
            tempObject.transform.localScale = Vector3.one;

            // Even counts: with 4, destNum is 2, so the offsets in steps of intervalDis and
            // instervalAngle come out +1, +2, 0 and -1, and the third clone stays at the centre.
            if (mcount % 2 == 0)
            {
                if (i < destNum)
                {
                    tempObject.transform.localPosition += new Vector3(0, (i + 1) * intervalDis, 0);
                    tempObject.transform.localEulerAngles += new Vector3(0 ,0 , (i + 1) * instervalAngle);
                }
                else
                {
                    tempObject.transform.localPosition -= new Vector3(0, (i - destNum) * intervalDis, 0);
                    tempObject.transform.localEulerAngles -= new Vector3(0 ,0 , (i - destNum) * instervalAngle);
                }
            }
            else
            {
                // Odd counts: with 5, clones 0 to 4 get +1, +2, 0, -1 and -2 steps; the middle
                // clone matches neither branch and keeps the centre.
                if (i < destNum) 
                {
                   tempObject.transform.localPosition += new Vector3(0, (i + 1) * intervalDis, 0);
                   tempObject.transform.localEulerAngles += new Vector3(0 ,0 , (i + 1) * instervalAngle);
                }
                else if (i > destNum)
                {
                    tempObject.transform.localPosition -= new Vector3(0, (i - destNum) * intervalDis, 0);
                    tempObject.transform.localEulerAngles -= new Vector3(0 , 0 , (i - destNum) * instervalAngle);                   
                }
            }

            // The list only grows; destroyed clones read as null afterwards and are skipped in
            // LateUpdate.
            lsMoveTarget.Add(tempObject.transform);
        }
    }

    void LateUpdate()
    {
        for (int i = 0; i < lsMoveTarget.Count; ++i)
        {
            if (null != lsMoveTarget[i])
            {
                // Distance is measured from the template's starting world position, not from where
                // each clone was spawned.
                if (Vector3.Distance(lsMoveTarget[i].position, startPos) > 4.0f)
                {
                    Destroy(lsMoveTarget[i].gameObject);
                }
                else
                {
                    lsMoveTarget[i].Translate(Vector3.right * Time.deltaTime * moveSpeed, Space.Self);
                }               
            }
        }
    }
}
