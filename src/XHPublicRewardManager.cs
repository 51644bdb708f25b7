/*
 * Listens for reward events on the XHRewardFunction singleton from Start and detaches them in
 * OnDestroy. When a reward list or dictionary is published, it plays the reward effect and waits
 * 1.5 seconds. It then asks XHRewardFunction to create a reward window, or reuses the window
 * already reported through rewardEvent. RewardSuccessed records that window and, unless isWings is
 * set, hides its price element.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XHPublicRewardManager : XHDestroyWindow
{
    private GameObject rewardTarget;
    /// <summary>
    /// When true, the reward window's price element stays visible.
    /// </summary>
    public bool isWings;

    void Start()
    {
        XHRewardFunction.Instance.rewardEvent += RewardSuccessed;
        XHRewardFunction.Instance.publicRewardListEvent += OpenReward;
        XHRewardFunction.Instance.publicRewardDictEvent += OpenTwoTypeReward;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Detaches all three handlers so the singleton no longer calls into this destroyed
        // component.
        RemoveHandle();
    }
    private void RemoveHandle()
    {
        XHRewardFunction.Instance.publicRewardListEvent -= OpenReward;
        XHRewardFunction.Instance.publicRewardDictEvent -= OpenTwoTypeReward;
        XHRewardFunction.Instance.rewardEvent -= RewardSuccessed;
    }
    private void OpenReward(List<XHItemSingle> rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
    {
        StartCoroutine(ShootTypeOneEffect(rewardList, handle, price, btnNum));
    }
    private IEnumerator ShootTypeOneEffect(List<XHItemSingle> rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
    {
        XHRewardFunction.Instance.LoadRewardEffect();
        // rewardTarget is checked only after the wait, so a window reported during these 1.5
        // seconds is reused rather than created again.
        yield return new WaitForSeconds(1.5f);
        if (rewardTarget == null)
        {
            XHRewardFunction.Instance.PublicTwoTypeReward<List<XHItemSingle>>(rewardList, handle, price, btnNum);
        }
        else
        {
            XHRewardFunction.Instance.PublicLoadRewardListRes(rewardList, rewardTarget, handle, price, btnNum);
        }
    }
    private void OpenTwoTypeReward(Dictionary<int, List<XHItemSingle>> rewardDict, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
    {
        StartCoroutine(ShootTypeTwoEffect(rewardDict, handle, price, btnNum));
    }
    private IEnumerator ShootTypeTwoEffect(Dictionary<int, List<XHItemSingle>> rewardDict, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
    {
        XHRewardFunction.Instance.LoadRewardEffect();
        yield return new WaitForSeconds(1.5f);
        if (rewardTarget == null)
        {
            XHRewardFunction.Instance.PublicTwoTypeReward<Dictionary<int, List<XHItemSingle>>>(rewardDict, handle, price, btnNum);
        }
        else
        {
            XHRewardFunction.Instance.PublicLoadRewardDictRes(rewardDict, rewardTarget, handle, price, btnNum);
        }
    }

    private void RewardSuccessed(GameObject obj)
    {
        rewardTarget = obj;
        if (!isWings)
        {
            Transform trans = rewardTarget.transform.Find("RewardBgElement/BottomRight/Price");
            // Find returns null when the path is absent, so the hide is skipped for windows
            // without a price element.
            if (trans != null) trans.gameObject.SetActive(false);
        }
    }
}
