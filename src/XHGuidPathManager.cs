/*
 * Keeps tutorial click paths: for each guide number, an ordered list of scene hierarchy paths that
 * run from the XHGameManage root down to a UI element. GetPath hands out the stored list for a
 * key. SetNewPath rewrites one entry under a key at run time and passes the new path on to
 * TFGuideManager. GetPath returns the live list, so a rewrite made by SetNewPath is seen by any
 * later caller of GetPath for that key.
 */
using System;
using System.Collections.Generic;

// 新手指导路径管理
public class XHGuidPathManager
{
    //新手指导路径
    public Dictionary<int, List<string>> contentPath = new Dictionary<int, List<string>>()
    {      
        #region 
        {4, new List<string>(){

            "XHGameManage/XHRecruittePanel/TypeLow/BtnLowOne",
            "XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk",
            "XHGameManage/XHRecruittePanel/TypeMedium/BtnMediumOne",
            "XHGameManage/XHRewardDialogPanel/RewardHeroPanel/BtnOk",
            "XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk",
            "XHGameManage/XHTitleElement/Title/Element/BtnClose",
        } },
        
        #endregion

        #region 
        {7, new List<string>(){ 
            "XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn3",            
            "XHGameManage/XHTaskPanel/BtnType/BtnTwo",
            "XHGameManage/XHTaskPanel/Panel/GridPanel/Panel/UIChild/Page_0/item_1/3001",
            "XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk",//奖励窗口
            "XHGameManage/XHTaskPanel/Panel/GridPanel/Panel/UIChild/Page_0/item_2/4001",
            "XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk",//奖励窗口             
            "XHGameManage/XHTitleElement/Title/Element/BtnClose",
            "XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn0",     
            "XHGameManage/XHHeroPanel/PanelType/GridPanel/Panel/UIChild/Page_0/test",
            "XHGameManage/XHSingleHeroPanel/MainElement/PanelType/OnePanel/EquipList/Equip_1",
            "XHGameManage/XHHeroWearEquipPanel/Theleft/Element/BtnEquip",
            "XHGameManage/XHSingleHeroPanel/MainElement/PanelType/OnePanel/BtnAKeyEquip",
            "XHGameManage/XHSingleHeroPanel/MainElement/PanelType/OnePanel/BtnAdvance"
        } }, 

        #endregion

        #region 
        {10, new List<string>(){ 
            "XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn0",
            "XHGameManage/XHHeroPanel/PanelType/GridPanel/Panel/UIChild/Page_0/item_0",
            "XHGameManage/XHSingleHeroPanel/MainElement/BtnType/BtnTwo",
            "XHGameManage/XHSingleHeroPanel/MainElement/PanelType/TwoPanel/SkillPanel/GridPanel/Panel/UIChild/Page_0/item_0/BtnAdd",
        } }, 
        #endregion

        #region 
        {11, new List<string>(){ 
                "XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn10",
        } }, 
        #endregion

        #region 
        {15, new List<string>(){ 
            "XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn11",
            
        } }, 
        #endregion

        #region 
        {25, new List<string>(){ 
            "XHGameManage/XHMainArenaPanel/ItemS/3/ButtonFight",
            
        } }, 
        #endregion
    };
    
    //伪单例
    private XHGuidPathManager()
    {
    }
    /// <summary>
    /// Created eagerly. The setter can replace it, and assigning null makes the next get build a
    /// fresh instance with the default paths.
    /// </summary>
    private static XHGuidPathManager instance = new XHGuidPathManager();
    public static XHGuidPathManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHGuidPathManager();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    /// <summary>
    /// Acts only while TFGuideManager.guideWave is 7. Then, for the list under index, it replaces
    /// the last segment of the ninth entry (position 8) with path and hands the result to
    /// TFGuideManager. Example: under key 7 that entry ends in Page_0/test, and path item_3 makes
    /// it end in Page_0/item_3. An unknown index, or a list with fewer than nine entries, is left
    /// unchanged.
    /// </summary>
    public void SetNewPath(int index, string path)
    {
        if (TFGuideManager.guideWave != 7)
        {
            return;
        }
        foreach (KeyValuePair<int, List<string>> iter in contentPath)
        {
            if (index == iter.Key)
            {
                int max = iter.Value.Count;
                for (int i = 0; i < max; i++)
                {
                    if (i == 8)
                    {
                        string pathTemp = iter.Value[i];
                        // Keeping everything up to and including the final slash preserves the
                        // parent part of the path.
                        int tempId = pathTemp.LastIndexOf("/");
                        pathTemp = pathTemp.Substring(0, tempId + 1) + path;
                        iter.Value[i] = pathTemp;
                        TFGuideManager.instance.SetNewPath7(pathTemp);
                        break;
                    }
                }
                break;
            }
        }
    }
    //获取路径
    public List<string> GetPath(int key)
    {
        // Returns the stored list itself, not a copy, or null when the key is absent, so callers
        // must check for null.
        foreach (var iter in contentPath)
        {
            if (key == iter.Key)
            {
                return iter.Value;
            }
        }
        return null;
    }
}
