/*
 * Builds the reward box panel once the ItemBasic prefab has loaded. CreateReward walks
 * TcpRewardBox's lsTcReward and sums num by type: types 4 and 5 go to Label1, type 1 to Label2 and
 * type 2 to Label3. Every other entry is parsed into an XHItemSingle and laid out in Grid with 100
 * spacing at 0.8 scale. Clicking bg/Box destroys the panel, and when the guide is on wave 4 it
 * opens the next guide dialog step.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFRewardBoxPanel : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasic", (UnityEngine.Object target) =>
        {
            CreateReward(target as GameObject);
        });
    }
    void CreateReward(GameObject pfbItemBasic)
    {
        GameObject box = transform.Find("bg/Box").gameObject;
        UIEventListener.Get(box).onClick += ClickCloseBoxPanel;

        int oneCount = 0;
        int twoCount = 0;
        int threeCount = 0;

        Transform i_grid = transform.Find("Grid");
        List<XHItemSingle> lsReward = new List<XHItemSingle>();
        foreach (var item in Singleton<TcpRewardBox>.instance.lsTcReward)
        {
            if (item.type == 1)
            {
                twoCount += item.num;
            }
            else if (item.type == 2)
            {
                threeCount += item.num;
            }
            else if(item.type == 4 || item.type == 5)
            {
                oneCount += item.num;
            }
            else
            {
                lsReward.Add(TFDataHelper.ParseItemSingle(item));
            }
        }
        XHUIFillFunction.FillHasReward(lsReward,
     Vector3.zero, 100, i_grid, pfbItemBasic, new Vector3(0.8f,0.8f,1f));
        int rewardCount = lsReward.Count;
        // Shifts the grid left by half the span of items spaced 100 apart, so the row is centred
        // on the grid's original position; 3 rewards span 200, giving a shift of 100.
        i_grid.transform.localPosition -= new Vector3((rewardCount - 1) * 100 * 0.5f, 0, 0);

        transform.Find("Label1").GetComponent<UILabel>().text = oneCount.ToString();
        transform.Find("Label2").GetComponent<UILabel>().text = twoCount.ToString();
        transform.Find("Label3").GetComponent<UILabel>().text = threeCount.ToString();
    }

    void ClickCloseBoxPanel(GameObject target)
    {
        Destroy(gameObject);

        if (TFGuideManager.guideWave == 4)
        {
            TFGuideManager.instance.OpenGuideLevelDialog4Step1_1();
        }
    }
}
