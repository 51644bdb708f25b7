/*
 * Start gathers the child transforms Panel/1 to Panel/3 into rewardGridParentList before
 * base.Start runs. LoadItemRes hands each artifact fall row with show 1 and a type other than 3 to
 * SaveItemSingle, together with its boxType.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHArtifactFallInfoView : XHFindRewardBase {
	
	protected override void Start (){
		
		for(int i = 1;i < 4;++i){
			
			Transform parentGrid = transform.Find("Panel/" + i.ToString());
			
			rewardGridParentList.Add(parentGrid);
		}
		
		
		base.Start();
	}

	protected override void LoadItemRes ()
	{
		List<XHArtifactFall> list = XHHelpModelCSV.Instance.GetArtifactFallList();
				
		for(int i = 0; i < list.Count; ++i)
		{
			if(list[i].show == 1 && list[i].type != 3)
			{
				SaveItemSingle(list[i].rewardList, list[i].boxType);	
			}
		}
	}
}
