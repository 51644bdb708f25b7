/*
 * Loads the game's data tables by calling, in one fixed sequence, a reader method on the shared
 * XHReadCSVData instance for each named table. Several readers are reused for more than one table,
 * with a role type or boolean argument telling the tables apart.
 */
using UnityEngine;

public class XHLoadCSVData
{
    public static void LoadTableData()
    {
        // Guard clause: once TFGameManager.isEntered is true, the method returns before any table
        // is read, so a repeat call loads nothing.
        if (TFGameManager.isEntered)
            return;
        // Star, quality and base hero tables are read in this order with XHRoleType.Hero; the same
        // three readers run again just below with XHRoleType.Master and the Majesty table names.
        XHReadCSVData.Instance.ReadHeroStarCSVData("HeroStar", XHRoleType.Hero);
        XHReadCSVData.Instance.ReadHeroQualityCSVData("HeroColor", XHRoleType.Hero);
        XHReadCSVData.Instance.ReadHeroCSVData("Hero", XHRoleType.Hero);
        XHReadCSVData.Instance.ReadHeroFateCSVData("HeroFate");
        XHReadCSVData.Instance.ReadHeroStarCSVData("Majesty_Star", XHRoleType.Master);
        XHReadCSVData.Instance.ReadHeroQualityCSVData("Majesty_Color", XHRoleType.Master);
        XHReadCSVData.Instance.ReadHeroCSVData("Majesty", XHRoleType.Master);
        XHReadCSVData.Instance.ReadHeroStoneCSVData("Majesty_Stone");
        XHReadCSVData.Instance.ReadMasterLevelLimitCSVData("Majesty_exp");
        XHReadCSVData.Instance.ReadMasterWingCSVData("MasterWings");
        XHReadCSVData.Instance.ReadMasterWingTrainCSVData("MasterWingsTrain");
        XHReadCSVData.Instance.ReadItemCSVData("Item");
        XHReadCSVData.Instance.ReadEquipCSVData("Equip");
        XHReadCSVData.Instance.ReadEquipChipCSVData("Equip_chip");
        // Second use of the stone reader, after the one for Majesty_Stone, this time with the hero
        // table name.
        XHReadCSVData.Instance.ReadHeroStoneCSVData("HeroStone");
        XHReadCSVData.Instance.ReadGiftCSVData("Gift");
        // One skill reader serves two tables, which differ only in the two booleans: true, true
        // for Skill_td and false, false for Skill_majesty.
        XHReadCSVData.Instance.ReadHeroSkillCSVData("Skill_td", true, true);
        XHReadCSVData.Instance.ReadHeroSkillCSVData("Skill_majesty", false, false);
        XHReadCSVData.Instance.ReadInitInfoCSVData("Init_info");
        XHReadCSVData.Instance.ReadZXJLAwardCSVData("Zxjl_award");
        XHReadCSVData.Instance.ReadShopGoodsCSVData("Shop");
        // Month and Pay share a reader and are told apart by the boolean; the shop and task
        // readers below follow the same pattern.
        XHReadCSVData.Instance.ReadPayCSVData("Month", false);
        XHReadCSVData.Instance.ReadPayCSVData("Pay", true);
        XHReadCSVData.Instance.ReadVIPCSVData("Vip");
        XHReadCSVData.Instance.ReadArenaShopCSVData("Pk_Shop", true);
        XHReadCSVData.Instance.ReadArenaShopCSVData("Qlzdj_shop", false);
        XHReadCSVData.Instance.ReadArenaSuleRewardCSVData("Pk_Reward");
        XHReadCSVData.Instance.ReadStarMapCSVData("StarMap");
        XHReadCSVData.Instance.ReadTakCSVData("Task_day", true);
        XHReadCSVData.Instance.ReadTakCSVData("Task_ach", false);
        XHReadCSVData.Instance.ReadArtifactFallCSVData("Ggld_award");
        XHReadCSVData.Instance.ReadArtifactColorCSVData("WeaponColor");
        XHReadCSVData.Instance.ReadArtifactStarCSVData("WeaponStar");
        XHReadCSVData.Instance.ReadArtifactUpLevelCSVData("WeaponUpLevel");
        XHReadCSVData.Instance.ReadSevenDayAndFirstPayCSVData("SevenDayAndFirstPay");
        XHReadCSVData.Instance.ReadTrialTowerCSVData("TrialTower");
        XHReadCSVData.Instance.ReadActivityCSVData("Huodong");
        XHReadCSVData.Instance.ReadActivityUpgroundCSVData("Huodong_level_rwd");
        XHReadCSVData.Instance.ReadActivityFundCSVData("Huodong_growth_fund");
        XHReadCSVData.Instance.ReadActivityFundTypeCSVData("Huodong_growth_get_fund");
        XHReadCSVData.Instance.ReadHeroEXPCSVData("HeroExp");
        // Unlike every other step here, this last read takes no table name.
        XHReadCSVData.Instance.ReadVIPTXT();
    }
}
