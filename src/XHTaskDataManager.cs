/*
 * Keeps daily tasks and achievement tasks in separate lists, chosen by the isDay flag in every
 * method. It also holds a fixed table of daily condition descriptions, keyed 1 to 11 and filled
 * once in the constructor. None of these methods update the achHasNum or dayHasNum counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHTaskDataManager
{
	private static XHTaskDataManager instance = new XHTaskDataManager();
	private List<XHTask> taskDayServerList = new List<XHTask> (); //每日任务服务器中保存的任务数据(每日任务从服务器取回显示)
	private List<XHTask> taskAchServerList = new List<XHTask> (); //成就任务服务器中保存的任务数据(每日任务从服务器取回显示)
	public int achHasNum = 0;	    //已经成就任务数量
	public int dayHasNum = 0;	    //已经完成每日任务数量
	
	/// <summary>
	/// 每日任务说明		条件ID,条件说明
	/// </summary>
	public Dictionary<int, string> taskDayConditionDesc = new Dictionary<int, string>();

	/// <summary>
	/// Private constructor, so only the field initializer and Instance create the object, and the
	/// table is filled once. Dictionary.Add throws on a repeated key, so each key must appear only
	/// once.
	/// </summary>
	private XHTaskDataManager()
	{
		//每日任务说明
		taskDayConditionDesc.Add(1, "完成X次普通关卡挑战");
		taskDayConditionDesc.Add(2, "完成X次精英关卡挑战");
		taskDayConditionDesc.Add(3, "完成X次银币和经验副本");
		taskDayConditionDesc.Add(4, "完成X次装备副本");
		taskDayConditionDesc.Add(5, "升级技能X次");
		taskDayConditionDesc.Add(6, "千里走单击");
		taskDayConditionDesc.Add(7, "使用点金手X次");
		taskDayConditionDesc.Add(8, "完成招募次数");
		taskDayConditionDesc.Add(9, "月卡奖励");
		taskDayConditionDesc.Add(10, "抢夺");
		taskDayConditionDesc.Add(11,"试练塔");
	}

	public static XHTaskDataManager Instance{   //工厂模式
		get{
			if(instance == null)
			{
				instance = new XHTaskDataManager();
			}
			return	instance;
		}
	}

	/// <summary>
	/// 清除每日任务数据
	/// </summary>
	public void ClearDayTask()
	{
		taskDayServerList.Clear ();
	}

	/// <summary>
	/// 清除成就任务数据
	/// </summary>
	public void ClearAchTask()
	{
		taskAchServerList.Clear ();
	}

	/// <summary>
	/// 保存任务数据/修改任务数据
	/// </summary>
	/// <param name="task">XHTask.</param>
	/// <param name="isDay">每日任务:true,成就任务:false.</param>
	public void SaveTask(XHTask task,bool isDay)
	{
		if (isDay) {
			// SaveTask only appends. A task already stored with the same id stays in the list, and
			// GetTask keeps returning that earlier one.
			taskDayServerList.Add(task);		
		}else{
			taskAchServerList.Add(task);
		}
	}
	
	/// <summary>
	/// 查找任务
	/// </summary>
	/// <returns>The task.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="isDay">每日任务:true,成就任务:false.</param>
	public XHTask GetTask(int id,bool isDay)
	{
		int count = 0;
		// The new list is discarded at once; taskList ends up referring to one of the stored
		// lists.
		List<XHTask> taskList = new List<XHTask>();
		if(isDay)
		{
			taskList = taskDayServerList;
		}else
		{
			taskList = taskAchServerList;
		}
		count = taskList.Count;
		for (int i=0; i<count; i++) 
		{
			if (taskList[i].id == id)
			{
				// Returns the first task with this id in the chosen list, or null after the loop
				// when none matches.
				return taskList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// 获取任务列表
	/// </summary>
	/// <returns>The task list.</returns>
	/// <param name="isDay">每日任务:true,成就任务:false.</param>
	public List<XHTask> GetTaskList(bool isDay)
	{
		// Returns the stored list itself rather than a copy, so caller changes reach later GetTask
		// calls.
		if(isDay)
		{
			return taskDayServerList;
		}else
		{
			return taskAchServerList;
		}
	}
}
