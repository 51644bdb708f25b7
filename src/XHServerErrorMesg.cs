/*
 * Maps each server module to its ordered list of error texts and looks up the text for an error
 * code. The private constructor fills every table from a '|'-separated string. The single instance
 * is built when the type is first used. GetServerError treats code 2 as the first message, so
 * codes below 2, codes past the end of a list and unregistered modules all yield an empty string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Timers;

public class XHServerErrorMesg
{
    /// <summary>
    /// Each list keeps the order of its source string, and GetServerError relies on that order to
    /// map codes to text.
    /// </summary>
    private Dictionary<XHServerModel, List<string>> serverErrorMesg = new Dictionary<XHServerModel, List<string>>();
    /// <summary>
    /// Every table is filled here, once per instance.
    /// </summary>
    private XHServerErrorMesg()
    {
        // Basic holds six messages, so it answers codes 2 through 7.
        SaveErrorMesg(XHServerModel.Basic, "银币不足|元宝不足|体力不足|战队等级不足|VIP等级不足|功勋不足");
        SaveErrorMesg(XHServerModel.HeroSingle, "英雄未解锁");
        SaveErrorMesg(XHServerModel.HeroUnlock, "该英雄已解锁|灵魂石不足");
        SaveErrorMesg(XHServerModel.HeroStar, "武将未解锁|武将已达顶星|魂石不足");
        SaveErrorMesg(XHServerModel.HeroColor, "武将未解锁|武将已达顶色|装备不足");
        SaveErrorMesg(XHServerModel.HeroWearEquip, "没有可穿上的装备|武将等级不足|武将未解锁");
        SaveErrorMesg(XHServerModel.HeroUpgradeSkill, "武将未解锁|技能未解锁或不存在|武将等级不足|升级材料不足");
        SaveErrorMesg(XHServerModel.HeroUpgradeStarMap, "已达顶级|星魂数不足|守护星魂数不足|英雄等级不足");

        SaveErrorMesg(XHServerModel.BackpackSell, "不可出售|数量不足");
        SaveErrorMesg(XHServerModel.BackpackUse, "宝箱不存在|宝箱不足");
        SaveErrorMesg(XHServerModel.BackpackCom, "碎片不存在|碎片不足");
        SaveErrorMesg(XHServerModel.RecHero, "包裹空格不足");

        SaveErrorMesg(XHServerModel.MasterToPlay, "主公未解锁");
        SaveErrorMesg(XHServerModel.MasterUnlock, "主公未解锁|碎片不足");
        SaveErrorMesg(XHServerModel.MasterStar, "主公未解锁|主公已达顶星|魂石不足");
        SaveErrorMesg(XHServerModel.MasterColor, "主公未解锁|主公将已达顶色|装备不足");
        SaveErrorMesg(XHServerModel.MasterWearEquip, "没有可穿上的装备|主公等级不足|主公未解锁");
        SaveErrorMesg(XHServerModel.MasterUpgradeSkill, "主公未解锁|技能未解锁或不存在|主公等级不足|升级材料不足");
        SaveErrorMesg(XHServerModel.MasterSingle, "主公未解锁");
        SaveErrorMesg(XHServerModel.MasterWingShow, "主公未解锁");
        SaveErrorMesg(XHServerModel.MasterWingEquip, "主公未解锁|翅膀不存在");
        SaveErrorMesg(XHServerModel.MasterWingAdvance, "主公未解锁|未装备翅膀|已达顶阶|道具不足");
        SaveErrorMesg(XHServerModel.MasterWingCultivate, "主公未解锁|未装备翅膀");
        SaveErrorMesg(XHServerModel.MasterWingSave, "主公未解锁|未装备翅膀");

        SaveErrorMesg(XHServerModel.PostReceieve, "不存在|已经领取过|背包已满");
        SaveErrorMesg(XHServerModel.PostDele, "该邮件不存在");

        SaveErrorMesg(XHServerModel.ArenaShopBuy, "商品部存在|已买过|马币不足");

        SaveErrorMesg(XHServerModel.TaskReceieve, "已经领取过|任务未完成|任务不存在");

        // The three pick variants carry the same two messages but are registered separately, since
        // each model is its own key.
        SaveErrorMesg(XHServerModel.ArtifactFallPickSingle, "还未成熟|果实不存在");
        SaveErrorMesg(XHServerModel.ArtifactFallPickTen, "还未成熟|果实不存在");
        SaveErrorMesg(XHServerModel.ArtifactFallPickAKey, "还未成熟|果实不存在");
        SaveErrorMesg(XHServerModel.ArtifactFallPickMedicine, "道具不足");

        SaveErrorMesg(XHServerModel.MasterArtiStreng, "主公未解锁|强化保护符不足|强化水晶不足");
        SaveErrorMesg(XHServerModel.MasterArtiStar, "主公未解锁|神器已达顶星|装备不足");
        SaveErrorMesg(XHServerModel.MasterArtiProduct, "主公未解锁");
        SaveErrorMesg(XHServerModel.MasterArtiProductUpground, "主公未解锁|已达顶阶|道具不足");

        SaveErrorMesg(XHServerModel.FriendPriveteChat, "玩家不存在");
        SaveErrorMesg(XHServerModel.FriendGuild, "未加入联盟");
        SaveErrorMesg(XHServerModel.EquipChip, "碎片不存在|碎片不足");
        SaveErrorMesg(XHServerModel.FriendBlack, "玩家不存在|不能拉黑自己");
        SaveErrorMesg(XHServerModel.FriendAdd, "已是好友|玩家不存在|不可加自己为好友");
        SaveErrorMesg(XHServerModel.FriendFind, "不存在该玩家|查找的玩家为自己");
        SaveErrorMesg(XHServerModel.FriendWithRequest, "不存在的请求|自己已达上限|对方已上限");

        SaveErrorMesg(XHServerModel.SpotGoldGetReward, "次数已用完");

        SaveErrorMesg(XHServerModel.SignIn, "已签到过");
        SaveErrorMesg(XHServerModel.SignInFillCheck, "没有可补签天|补签卡不足");

        SaveErrorMesg(XHServerModel.OnlineGetReqard, "已领过|前一个还未领|在线时间不足");

        SaveErrorMesg(XHServerModel.FirstReceieve, "未充值|已领取过");

        SaveErrorMesg(XHServerModel.SevenDayReceieve, "无奖励可领取|已领取");

        SaveErrorMesg(XHServerModel.ActivityBun, "已吃过|不在吃包子时间");

        SaveErrorMesg(XHServerModel.ActivityFundBuy, "前置未领完不可购买|已买过");
        SaveErrorMesg(XHServerModel.ActivityFundReceive, "未购买|已领过|天数不足");

        SaveErrorMesg(XHServerModel.ActivityUpground, "已领过");

        SaveErrorMesg(XHServerModel.ActivityPublic, "条件不足|此奖励已领取过|今天已领取过|前置还未领取");

        SaveErrorMesg(XHServerModel.ActivityCat, "活动不在有效期内|已领完|前置还未领完");

        SaveErrorMesg(XHServerModel.ActicityRes, "条件不足|活动不在有效期内|已领取过");

        SaveErrorMesg(XHServerModel.TrialTowerSweep, "请重置后再扫荡");
        SaveErrorMesg(XHServerModel.TrialTowerReset, "重置次数不足");
        SaveErrorMesg(XHServerModel.TrialTowerBuyReset, "元宝不足|VIP不足");

        SaveErrorMesg(XHServerModel.QianLiReceieveBox, "没有可以领取的奖励");
        SaveErrorMesg(XHServerModel.QianLiReset, "已达重置上限|还未打过不能重置");
        SaveErrorMesg(XHServerModel.QianLiJiangDiDiff, "不是困难难度不可降低");

        SaveErrorMesg(XHServerModel.HeroUpgrade, "突飞令不足|道具不是突飞令");
    }

    /// <summary>
    /// Created eagerly by the static initializer; the null check in Instance rebuilds it only if
    /// the field is ever null.
    /// </summary>
    private static XHServerErrorMesg instance = new XHServerErrorMesg();
    public static XHServerErrorMesg Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHServerErrorMesg();
            }

            return instance;
        }
    }

    private void SaveErrorMesg(XHServerModel model, string error)
    {
        List<string> errorList = new List<string>();
        // Splits on '|', so "不可出售|数量不足" becomes two entries, at index 0 and 1.
        errorList = XHPublicFunction.GetStrInterception(error, '|');

        // A repeated registration for the same model is ignored, and the first list wins.
        if (!serverErrorMesg.ContainsKey(model))
        {
            serverErrorMesg.Add(model, errorList);
        }
    }

    public string GetServerError(XHServerModel model, int index)
    {
        // Scans the entries for the matching model; at most one can match, because dictionary keys
        // are unique.
        foreach (KeyValuePair<XHServerModel, List<string>> tmp in serverErrorMesg)
        {
            if (tmp.Key == model)
            {
                int tmpCount = tmp.Value.Count;
                for (int i = 0; i < tmpCount; i++)
                {
                    // Server codes are offset by 2: for Basic, code 2 gives 银币不足 and code 7 gives
                    // 功勋不足, the sixth entry.
                    if (i == index - 2)
                    {
                        return tmp.Value[i];
                    }
                }
                // The model was found but the code was out of range, so the search stops and falls
                // through to the empty result.
                break;
            }
        }

        // An empty string rather than null is returned for every miss.
        return string.Empty;
    }
}
