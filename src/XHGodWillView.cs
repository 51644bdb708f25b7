/*
 * Builds and refreshes a row of hero items under Panel/Page_0 from XHRecDataManage data. When
 * XHRewardFunction raises successedEvent, InitPerform loads the item prefab, and FillGodWillPanel
 * creates one item per activity hero, named from ItemGodWill_1 upward beside the existing
 * ItemGodWill_0. Later, recUpdateEvent runs UpdatePerform, which finds those items by name and
 * refreshes only their progress bars. When an item's countdown runs out, it calls TimeEndHandle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XHGodWillView : MonoBehaviour {

    private Transform parent;                                                            //父节点
    
    /// <summary>
    /// Created items start from number 1, so the first sits at x = -333 + 210 = -123 and the second
    /// at -333 + 420 = 87.
    /// </summary>
    private Vector3 startPos = new Vector3(-333,58,0);                                     //从此位置开始排序
    private int lineDis = 210;                                                             //列间距
	
    private List<XHRecActivityHero> activityHeroList = new List<XHRecActivityHero>();

    void Awake(){
        // Both handlers are removed in OnDestroy; successedEvent is also removed at the end of
        // FillGodWillPanel.
        XHRewardFunction.Instance.successedEvent += InitPerform;
        XHRewardFunction.Instance.recUpdateEvent += UpdatePerform;

        parent = transform.Find("Panel/Page_0");
    }

    void OnDestroy(){
        XHRewardFunction.Instance.successedEvent -= InitPerform;
        XHRewardFunction.Instance.recUpdateEvent -= UpdatePerform;
    }

    private void UpdatePerform() {
       
        // Re-reads the list so that index i matches the item named ItemGodWill_(i+1) made by
        // FillGodWillPanel; ItemGodWill_0 shows the separate _smwj/_smwjyq pair.
        activityHeroList = XHRecDataManage.Instance._activityHeroList;

        Transform item = parent.Find("ItemGodWill_0");
        XHPublicFunction.SetProgressValue(item, "ProgressBar", XHRecDataManage.Instance._smwj, XHRecDataManage.Instance._smwjyq);
		
        for (int i = 0; i < activityHeroList.Count; i++) {
            item = parent.Find("ItemGodWill_" + (i + 1));
            XHPublicFunction.SetProgressValue(item, "ProgressBar", activityHeroList[i].hasRecNum, activityHeroList[i].targetNum);			
        }
    }

    private void InitPerform(){

        activityHeroList = XHRecDataManage.Instance._activityHeroList;
        
        // The prefab loads asynchronously, so the items are filled only in this callback, while
        // the ItemGodWill_0 progress below is set straight away.
        LoaderInfo.CallBack achSuccess = delegate(Object itemTarget) {
            StartCoroutine(FillGodWillPanel(itemTarget as GameObject));
        };
        
        TFResources.LoadUIPrefabs("XHUI/Public/ItemGodWill",achSuccess, true);

        XHPublicFunction.SetProgressValue(parent, "ItemGodWill_0/ProgressBar", XHRecDataManage.Instance._smwj, XHRecDataManage.Instance._smwjyq);
    }

    /// <summary>
    /// 填充武将预览界面
    /// </summary>
    public IEnumerator FillGodWillPanel(GameObject prefab) {

        int count = activityHeroList.Count;
        // number advances for every hero, including one without XML data, so item names stay in
        // step with the list indices that UpdatePerform uses.
        int number = 1;
        Vector3 pos = Vector3.zero;

        for (int i = 0; i < count; i++) {
            XHRecActivityHero activity = new XHRecActivityHero();
            activity = activityHeroList[i];

            pos = new Vector3(startPos.x + number * lineDis, startPos.y, startPos.z);

            Transform item = XHPublicFunction.CreateObj(parent, prefab, pos, "ItemGodWill_" + number);
            number++;

            XHHeroXMLAttribute heroXml = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(activity.heroId);

            // A hero with no XML entry keeps a bare item and skips the 0.1 s wait.
            if (heroXml != null) {
                XHRewardFunction.Instance.SaveHeroList(heroXml);
                XHPublicFunction.AddBtnEventByPath(item, "GodWillItem", XHRewardFunction.Instance.ItemBtnEvent, XHButtonEventType.UIButton);

                XHPublicFunction.SetUILabelContentPath(item, "GodWillItem/Number", heroXml.heroName);
                
				UITexture icon = item.GetComponentInChildren<UITexture>();
				if(icon != null){
					// Gives the icon a name built from 21 and the hero id, e.g. 21_1005 for hero
					// 1005.
					icon.name = 21 + "_" + heroXml.heroID;
				}
				
                XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(heroXml.heroHeadIcon, XHPropType.heroType), (Object texture) => {
                    Texture heroTexture = texture as Texture;
                    icon.mainTexture = heroTexture;
                });

                string str = "item_" + XHWordTextDesc.Instance.Quality(heroXml.heroColor);
                XHPublicFunction.SetUISpriteContentPath(item, "GodWillItem/Background", str, true);

                XHPublicFunction.SetProgressValue(item, "ProgressBar", activity.hasRecNum, activity.targetNum);

                Transform endTime = item.Find("Times/Label");

                XHTimeLabel timeScr = endTime.GetComponent<XHTimeLabel>();
                // TimeEndHandle receives the label's GameObject when the countdown ends; restTime
                // is truncated to int before it starts.
                timeScr.endTimeEvent += TimeEndHandle;
                timeScr.PerformTimes((int)activity.restTime, XHPublicTimeFunction.XHTimeType.Hours);

                // Spreads creation out, one filled hero every 0.1 s.
                yield return new WaitForSeconds(0.1f);
            }
        }

        // Unsubscribing here stops a later successedEvent from building a second set of items.
        XHRewardFunction.Instance.successedEvent -= InitPerform;
    }


    public void TimeEndHandle(GameObject obj) {
        // Moves and rewrites the label, then hides its sibling Number under the same parent, i.e.
        // Times/Number in the item.
        obj.transform.localPosition = new Vector3(3, -8, 0);

        UILabel lable = obj.GetComponent<UILabel>();
        lable.text = "武将已离开";

        obj = obj.transform.parent.Find("Number").gameObject;
        obj.SetActive(false);
    }
}
