/*
 * Shows a task window with two tabs, BtnOne for daily tasks and BtnTwo for the other list, in a
 * grid set up through XHArrangeBase. Each build keeps one order: GetTaskList turns manager entries
 * into XHTask records and queues reward icons, loadFinshHandle is assigned, LoadAssetResIcon runs,
 * and the handler then creates or extends rows and calls FillReward to fill and wire them. Row
 * buttons are renamed to task ids, which RequestTaskReward and PerformTask read back from
 * UIButton.current. A successful claim reparses all tasks and refills the rows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动面板
/// </summary>
public class XHTaskView : XHArrangeBase {
		
    /// <summary>
    /// Tab highlight, moved under whichever tab is clicked.
    /// </summary>
    private Transform backgroundMove;                                          //背景移动
    private GameObject rewardPrefab;                                           //奖励预设体

    /// <summary>
    /// Picks the request action and whether a tab click reloads; isTaskDay is kept in step with it
    /// and chooses the list that GetTaskList reads.
    /// </summary>
    private string btnTypeStr;                                                 //按钮类型
	private bool isTaskDay;                                                    //是否是日常任务

    /// <summary>
    /// Where FillRewardTask starts a row's reward icons, with interval as the spacing between them.
    /// </summary>
    private Vector3 rewardPos = new Vector3(0,0,0);                            //奖励位置
    private int interval = 95;                                                 //间隔宽度

    private Transform pageParent;                                              //分页

    /// <summary>
    /// Rewards per task id, rebuilt together with taskList by GetTaskList.
    /// </summary>
    private Dictionary<int, List<XHItemSingle>> rewardAttribute = new Dictionary<int, List<XHItemSingle>>();
	private List<XHTask> taskList = new List<XHTask>();
	/// <summary>
	/// Rows that currently hold tasks, handed to the arranger at the end of FillReward.
	/// </summary>
	private List<Transform> updateItemList = new List<Transform>();            //需要更新的列表

    void Start(){
                
        XHScenePanelManager.instance.AddTitleTarget(gameObject);

        // Base-class layout fields are set before LoadUIElement, and the window opens on the daily
        // tab.
        gridPath = "XHUI/Public/ItemTask";
        backgroundMove = transform.Find("BtnType/Background");

        panelDepth = 4;
        btnTypeStr = "BtnOne";
        panelPos = new Vector3(0,-48,0);
		isTaskDay = true;

        LoadUIElement();
    }        
      
	/// <summary>
	/// 设置ui面板按钮事件
	/// </summary>
	protected override void SetPanelBtnEvent(){

		// Includes inactive buttons; BtnClose goes to CloseWindow and both tabs share TypeItemBtn.
		btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true);      // 得到所有按钮
	
		int buttonCount = btnBaseS.Length;
		for (int i = 0;i < buttonCount;i++) {
			switch (btnBaseS[i].name) {
				case "BtnClose":
					uiButtDict.Add(btnBaseS[i], CloseWindow);
					break;
				
                case "BtnOne":
                case "BtnTwo":
                    uiButtDict.Add(btnBaseS[i], TypeItemBtn);
                    break;
			}
		}
		
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
	}

    /// <summary>
    /// 类型Item触发器
    /// </summary>
    /// <param name="obj"></param>
    private void TypeItemBtn(GameObject obj){
		
		// Clicking the tab already shown reloads nothing and only sets the highlight position.
		bool isNeedLoad = false;
		
        switch (obj.name) { 
            case "BtnOne":
			if(btnTypeStr != "BtnOne"){
				isNeedLoad = true;
				btnTypeStr = "BtnOne";
				isTaskDay = true;
			}			
                break;

            case "BtnTwo":
				
                if (btnTypeStr != "BtnTwo") {
                    isNeedLoad = true;
                    btnTypeStr = "BtnTwo";
					isTaskDay = false;
                }
			break;
        }

        if (isNeedLoad) {
					
			// The list is rebuilt before the handler is assigned and LoadAssetResIcon is called,
			// so the handler sees the new task count.
			GetTaskList();
		
			XHLoadAssetBundle.loadFinshHandle = delegate(){
				
				// Rows are only ever added here; when the new tab has fewer tasks, FillReward
				// hides the extra rows.
				if(taskList.Count > itemList.Count)
				{
					if(itemList.Count == 0){
						// The first tab had no tasks, so the grid is built now as on opening.
						totalCount = taskList.Count;
						ArrangeElement();
						CreateGridPanel();
						pageParent = panelTypeParent.Find("GridPanel/Panel/UIChild/Page_0");
					}else{
						AddMissingRows();
					}
				}
				
				FillReward();
				
			};
			
			XHLoadAssetBundle.LoadAssetResIcon();
		}
		
		// The highlight takes the clicked tab's x and keeps its own y.
		backgroundMove.localPosition = new Vector3(obj.transform.localPosition.x,backgroundMove.localPosition.y,0);
    }

    /// <summary>
    /// Appends the rows missing for the task count below the last row, one lineDis apart, e.g. 9
    /// tasks and 6 rows add 3. Surplus rows are hidden later by FillReward.
    /// </summary>
    private void AddMissingRows(){
		// Reads the last row, so itemList must hold at least one row; with the last row at y -168
		// and lineDis 114, the new rows begin at y -282.
		arrange.startPos = new Vector3(itemList[itemList.Count - 1].localPosition.x,
									   itemList[itemList.Count - 1].localPosition.y - arrange.lineDis,0);
		arrange.totalCount = taskList.Count - itemList.Count;
		XHUIFillFunction.AddGrid(itemList,pageParent,arrange);
	}

    /// <summary>
    /// 加载奖励节点GameObject
    /// </summary>
    protected override void LoadGridFinsh(){
		// 加载物体完成之后再加载
		LoaderInfo.CallBack gridSucess = delegate(Object gridTarget){
			
			// Buttons are wired and tasks read only after the reward prefab has loaded, and
			// FillReward runs later still, once rewardPrefab is set.
			SetPanelBtnEvent();
			GetTaskList();
			
			rewardPrefab = gridTarget as GameObject;
			
			XHLoadAssetBundle.loadFinshHandle = delegate(){
				
				// The panel becomes visible only after the icons finish loading.
				gameTargetPanel.alpha = 1;
				
				panelPath = "Panel";
				totalCount = taskList.Count;
				
				PanelAlphaFinsh(true,"renwu_wu_cheng_jiu");
				
				ArrangeElement();
				CreateGridPanel();

                // If panelTypeParent is null, pageParent stays unset.
                if (panelTypeParent != null) {
                    pageParent = panelTypeParent.Find("GridPanel/Panel/UIChild/Page_0");
                }
				
				FillReward();
				
			};
			
			XHLoadAssetBundle.LoadAssetResIcon();
		};
		
		TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName",gridSucess, true);
	}

    /// <summary>
    /// 取得任务列表
    /// </summary>
    private void GetTaskList() {
		
		rewardAttribute.Clear();
		taskList.Clear();
		
		// isTaskDay selects the same list in both the manager and the CSV lookup.
		List<XHTask> tempTaskS = XHTaskDataManager.Instance.GetTaskList(isTaskDay);
		
		int taskCount = tempTaskS.Count;
		
		for (int i = 0;i < taskCount; i++) {
			
			// Fields come from the CSV record, while hasNum and state are copied onto it from the
			// manager's entry.
			XHTask task = XHHelpModelCSV.Instance.GetTask(tempTaskS[i].id, isTaskDay);
			task.hasNum = tempTaskS[i].hasNum;
			task.state = tempTaskS[i].state;

			taskList.Add(task);
		}
	
		int rewardCount = 0;
		
		XHItemSingle rewardSigle = new XHItemSingle();
		
		for (int i = 0;i < taskCount; i++) {
			
			rewardCount = taskList[i].rewardList.Count;
			
			for (int j = 0; j < rewardCount;j++) {
				
				// Each reward is resolved for the player's level, then stored under its task id
				// and queued for its icon.
				rewardSigle = XHUIFillFunction.FillSingleGift(taskList[i].rewardList[j], Singleton<TcpPlayerBaseData>.instance.lv);
				
				SaveReward(taskList[i].id,rewardSigle);
				
				XHLoadAssetBundle.SaveSingleLoadElement(rewardSigle.typeId,rewardSigle.iconId);
			}
		}
		
		XHLoadAssetBundle.FirstLoadIcon(rewardAttribute);
	}
 
    /// <summary>
    /// 保存奖励
    /// </summary>
    /// <param name="key"></param>
    /// <param name="attribute"></param>
    private void SaveReward(int key, XHItemSingle attribute) {
        // Appends to the task id's list, creating it on first use, so two rewards for task 7 give
        // a two-item list under key 7; repeated rewards are appended too.
        if (!rewardAttribute.ContainsKey(key)) {
            List<XHItemSingle> list = new List<XHItemSingle>();
            rewardAttribute.Add(key, list);
        }

        foreach (KeyValuePair<int, List<XHItemSingle>> item in rewardAttribute) {
            if (item.Key == key) {
                item.Value.Add(attribute);
                break;
            }
        }
    }

    /// <summary>
    /// 填充奖励
    /// </summary>
    private void FillReward() {
        XHScenePanelManager.instance.EndUplodeDialog();

        int childCount = itemList.Count;
		int taskCount = taskList.Count;
			
        UIButton[] btnS = null;											// 按钮
		updateItemList.Clear();
		
        Transform item = null;
        int index =0;
        for (int j = 0; j < childCount; j++) {
            item = itemList[j];

            // Rows beyond the task count are hidden, never destroyed, so a later tab switch or
            // claim can reuse them.
            if (j >= taskCount) {
                item.gameObject.SetActive(false);
            }else{
				
				updateItemList.Add(item);

                btnS = item.GetComponentsInChildren<UIButton>(true);
                // A row reused from the other tab takes clicks again unless its task is claimed.
                BoxCollider2D collider2D = btnS[0].gameObject.GetComponent<BoxCollider2D>();
                collider2D.enabled = true;

                // State 0 gives a go button when performState is 1 and an unclickable 未完成 label
                // otherwise; state 1 gives a claim button; any other state shows 已领取 with the
                // collider off.
                if (taskList[j].state == 0) {
                    XHUIFillFunction.SetUIButtonSprite(btnS[0], Color.white);

                    if (taskList[j].performState == 1) {
                        XHPublicFunction.SetUILabelContentPath(btnS[0].transform, "Label", "前 往");
                        AddEvent(btnS[0], false);
                    }else{
                        XHPublicFunction.SetUILabelContentPath(btnS[0].transform, "Label", "未完成");
                        // Clearing onClick drops any handler left over from the row's previous
                        // task.
                        btnS[0].onClick.Clear();
                    }
				} else if (taskList[j].state == 1) {
                    XHUIFillFunction.SetUIButtonSprite(btnS[0], Color.red);
					XHPublicFunction.SetUILabelContentPath(btnS[0].transform, "Label", "领 取");
					AddEvent(btnS[0], true);
                } else {
                    collider2D.enabled = false;
					
                    XHPublicFunction.SetUILabelContentPath(btnS[0].transform, "Label", "已领取");
                    XHUIFillFunction.SetUIButtonSprite(btnS[0], Color.white);
                }
				
                // The task id put in the button name is how RequestTaskReward and PerformTask
                // learn which task was clicked.
                btnS[0].name = taskList[j].id.ToString();
                // Reward icons are laid out from rewardPos, 95 apart, from the rewardPrefab loaded
                // in LoadGridFinsh.
                XHUIFillFunction.FillRewardTask(item, rewardAttribute, taskList[j].id, rewardPos, interval, rewardPrefab,XHRewardFunction.Instance.ItemBtnEvent);
                
                FillTaskElement(item,taskList[j]);
				
				// The icon callback sets the row captured for this task, so icons match their rows
				// whatever order the loads finish in.
				Transform row = item;
				TFResources.LoadImage(XHLoadAssetBundle.ResultPatn(taskList[j].icon,XHPropType.propType),delegate(UnityEngine.Object texture) {
                    
                    UITexture icon = row.Find("TaskIcon").GetComponent<UITexture>();
                    icon.mainTexture = texture as Texture;
                    
                    icon.MakePixelPerfect();
                    
                    if(!icon.gameObject.activeSelf){
                        icon.gameObject.SetActive(true);
                    }
                    index++;
					
					
                },false);
            }
        }
		
		// Only the rows that are in use are handed to the arranger, once a grid holds them.
		if (arrangeScripte == null) {
			return;
		}
		arrangeScripte.contentList = updateItemList;
		// Rows that the other tab hid or added are shown again where they are in view.
		arrangeScripte.ScrollBarMoveEvent();
    }

    /// <summary>
    /// 填充任务元素
    /// </summary>
	/// <param name="grid"></param>
    /// <param name="task"></param>
    private void FillTaskElement(Transform grid, XHTask task)
    {
        XHPublicFunction.SetUILabelContentPath(grid, "Name", task.taskName);
        XHPublicFunction.SetUILabelContentPath(grid, "Conditon", "[C6935C]" + task.desc);

        // Tasks with ids 1001 to 2015 show no count; others show hasNum/para, e.g. 3/5.
        if (task.id >= 1001 && task.id <= 2015)
        {
            XHPublicFunction.SetUILabelContentPath(grid, "Value", string.Empty);
        }
        else
        {
            string value = task.hasNum.ToString() + "/" + task.para.ToString();
            XHPublicFunction.SetUILabelContentPath(grid, "Value", value);
        }
    }

    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="btn"></param>
    private void AddEvent(UIButton btn,bool request)
    {
        // Clearing first keeps a reused row from holding both the claim handler and the go
        // handler.
        btn.onClick.Clear();
		
        if (request)
        {
            EventDelegate.Add(btn.onClick, RequestTaskReward);          //请求任务奖励
        }
        else
        {
            EventDelegate.Add(btn.onClick, PerformTask);                //跳转到任务
        }
    }

    /// <summary>
    /// 排列元素
    /// </summary>
    protected override void ArrangeElement(){
		// These settings feed the grid that CreateGridPanel builds; AddMissingRows reuses lineDis,
		// stepping downward from the last row.
		arrange.line = 4;
		arrange.column = 1;
		arrange.startPos = new Vector3(0,174,0);
		arrange.lineDis = 114;
		arrange.isVertical = true;
		arrange.clipSize = new Vector2(910,460);
		arrange.totalCount = totalCount;
    }
  
    /// <summary>
    /// 请求任务奖励
    /// </summary>
    private void RequestTaskReward() {
		
        // The button name is the task id set in FillReward.
        UIButton btn = UIButton.current;
        // act_11002 for the daily tab, act_11003 for BtnTwo; the same name also registers the
        // reply handler.
        string actionStr = "act_11002";
		
        if (btnTypeStr == "BtnTwo"){
            actionStr = "act_11003";
        }

        Dictionary<string, object> emailInfo = new Dictionary<string, object>();

		emailInfo.Add("action",actionStr);
		emailInfo.Add("taskId",btn.name);
		
		// BtnTwo claims carry an extra field, one value for task 3001 and another for every other
		// id.
		if(btnTypeStr == "BtnTwo"){
			if(btn.name.Equals("3001")){
				emailInfo = XHServerCommData.AddField(emailInfo,"7-1.0");
			}else{
				emailInfo = XHServerCommData.AddField(emailInfo,"7-1.1");
			}
		}

        ValteTra.RegisterReceiveEvent(actionStr, ReceieveTaskRewardMesg);
        ValteTra.SendData("act11", emailInfo);
    }

    /// <summary>
    /// 收到任务奖励
    /// </summary>
    /// <param name="mesg"></param>
    private void ReceieveTaskRewardMesg(string mesg) {

		if(ReceieveResult(mesg, XHServerModel.TaskReceieve)){

            // Both cached lists are cleared and the reply is parsed with ALL, so the data for the
            // other tab is refreshed as well.
            XHTaskDataManager.Instance.ClearAchTask();
            XHTaskDataManager.Instance.ClearDayTask();

            XHHelpPareJsonData.ParseTaskData(mesg, XHTaskType.ALL);
			// Icons are loaded again before the rows are refilled, through the same handler
			// pattern used when switching tabs.
			GetTaskList();
			
			XHLoadAssetBundle.loadFinshHandle = delegate(){
				
				// Only rows missing for the new task count are added after the claim, before the rows
				// are refilled and the reward panel is shown.
				if(taskList.Count > itemList.Count)
				{
					AddMissingRows();
				}
				FillReward();
				
				XHUIViewPublicFunction.ShowRewardPanel(mesg);
			};
			
			XHLoadAssetBundle.LoadAssetResIcon();
			
		}
    }

    /// <summary>
    /// 任务跳转
    /// </summary>
    private void PerformTask() {

        bool isDayTask = true;                                                                              //是否是每天任务
        if (btnTypeStr == "BtnTwo") {
            isDayTask = false;
        }
		
		UIButton button = UIButton.current;

        // Parses the button name that FillReward set to the task id and reads the record from the
        // list for the current tab.
        XHTask task = XHHelpModelCSV.Instance.GetTask(int.Parse(button.name), isDayTask);
		
		XHMainSceneEvent eventCommand = XHMainSceneEvent.NULL;
		int buttonIndex = 1;
		string buttonName = string.Empty;

        // Tasks with condition 2 stay locked until maxLevelWave reaches 19; the remind is shown
        // and the window stays open.
        if (task.condition == 2 && TFMapLevelPanel.maxLevelWave < 19) {
			
            XHUIViewPublicFunction.LoadRemind("通关【武平】后开启");
            return;
        }

        if (isDayTask) {                                                                                    //每日任务
            // Daily conditions map to a main-scene event and button index, e.g. condition 3 gives
            // HEROTRIAL with index 15. Condition 6 names button Btn0 instead, 8 and 12 call
            // OpenAddEvent, and 14 shows a remind and keeps the window open.
            switch (task.condition) {
                case 1:
                case 2:
                    eventCommand = XHMainSceneEvent.FIGHT;
                    break;

                case 3:
                case 4:
                    eventCommand = XHMainSceneEvent.HEROTRIAL;
                    buttonIndex = 15; 
                    break;

                case 6:
                    buttonName = "Btn0";
                    break;

                case 7:
                    eventCommand = XHMainSceneEvent.QIANLI;
                    buttonIndex = 25;
                    break;

                case 8:
                    
                    XHScenePanelManager.instance.OpenAddEvent(1);
                    break;

                case 11:
                    eventCommand = XHMainSceneEvent.HERORECRUIT;
                    break;

                case 12:
                    XHScenePanelManager.instance.OpenAddEvent(2);
                    break;

                case 14:
                    XHUIViewPublicFunction.LoadRemind("暂未开放");
                    return;
                case 15:
                    eventCommand = XHMainSceneEvent.MASTERTRIAL;
                    buttonIndex = 19;
                    break;
            }

        } else {                                                                                            // 奋斗任务
			// Conditions 801 to 812 trigger Btn0 on XHMainScenePanel and close the window without
			// the checks below.
			if(task.condition >= 801 && task.condition <= 812){
				XHDelegateListen.PerformUIPanelBtnEvent("XHMainScenePanel", "Btn0");
				CloseWindow(gameObject);
				return;
			}
			
            switch (task.condition) {
                case 1:
                case 2:
                    eventCommand = XHMainSceneEvent.FIGHT;
                    break;

                case 5:
                    eventCommand = XHMainSceneEvent.HERORECRUIT;
                    break;

                case 10:
                    
                    XHScenePanelManager.instance.OpenAddEvent(2);
                    break;

                case 40:
                    eventCommand = XHMainSceneEvent.SHOP;
                    break;
            }
        }
		
		// If ResponseMainScene or OpenSystemCondition reports failure, the method returns and the
		// window stays open; in every other case, including unmatched conditions, the window
		// closes.
		if(eventCommand != XHMainSceneEvent.NULL){
			bool isSuccess = XHScenePanelManager.instance.ResponseMainScene(buttonIndex,eventCommand);
		
			if(!isSuccess){
				return;
			}
			
		}else{
			if(!string.IsNullOrEmpty(buttonName)){
				bool hasOpen = XHMainPanel.Instance.OpenSystemCondition(1,buttonName);
				
				if(!hasOpen){
					return;
				}
			}
		}
		
		CloseWindow(gameObject);
	}
}
