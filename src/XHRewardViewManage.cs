/*
 * Answers each openRewardEvent request on the XHRewardFunction singleton by playing the reward
 * light effect, waiting 1.5 seconds and then showing the rewards. It subscribes to rewardEvent
 * once to keep the panel that event reports. The first request therefore creates a panel through
 * PublicReward, and later ones refill that panel through UpdateRecruiteReward until it is
 * destroyed. OnDestroy removes both handlers from the static singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XHRewardViewManage : XHDestroyWindow {

    private GameObject rewardTarget;
    private bool isOpenReward;

    // Use this for initialization
    void Start () {
        XHRewardFunction.Instance.openRewardEvent += OpenReward;
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveHandle();
    }

	void RemoveHandle()
	{
		XHRewardFunction.Instance.rewardEvent -= RewardSuccessed;
		XHRewardFunction.Instance.openRewardEvent -= OpenReward;
	}

    private void OpenReward(List<XHItemSingle> rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward)
    {
		StartCoroutine(ShootEffect(rewardList, handle, price, btnStr, isAddReward));
    }

    IEnumerator ShootEffect(List<XHItemSingle> rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward)
    {
        XHRewardFunction.Instance.LoadRewardEffect();
        yield return new WaitForSeconds(1.5f);
        // The flag makes the rewardEvent subscription happen once; without it, every request would
        // add another handler.
        if (isOpenReward == false)
        {
            XHRewardFunction.Instance.rewardEvent += RewardSuccessed;
            isOpenReward = true;
        }

		// A destroyed panel compares equal to null in Unity, so the next request builds a fresh
		// one.
		if(rewardTarget == null)
		{
            XHRewardFunction.Instance.PublicReward(rewardList, handle, price, btnStr, isAddReward);
		}
		else
		{
            XHRewardFunction.Instance.UpdateRecruiteReward(rewardTarget, rewardList, handle, price, btnStr, isAddReward);
		}
    }

    /// <summary>
    /// 添加界面物品
    /// </summary>
    private void AddRewardEvent(List<XHItemSingle> rewardList)
    {
        if (isOpenReward == false)
        {
            XHRewardFunction.Instance.rewardEvent += RewardSuccessed;
            isOpenReward = true;
        }
    }

	/// <summary>
	/// 奖励面板创建回调
	/// </summary>
	private void RewardSuccessed(GameObject obj)
	{
		rewardTarget = obj;
	}
}
