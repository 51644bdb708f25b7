/*
 * Lists sweep results. After loading the item prefab, it clones the Parent0 row template once per
 * reward, slides each row into place with a staggered tween, and fills it with item icons, a run
 * number, a level and a summed count. For exactly 1, 3 or 10 results it then shows the Over
 * marker, and for 3 or 10 it first auto-scrolls with a coroutine. Clicking any panel button
 * destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TFSweepPanel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		TFResources.LoadUIPrefabs ("XHUI/Public/ItemBasic", target => {
			CreateSweepPanel(target as GameObject);
		}, true);
	}
	private void CreateSweepPanel(GameObject pfbItemBasic)
	{
		TFGlobal.SetPanelButtonClickEvent (this.gameObject, delegate()
		{
			Destroy(this.gameObject);
		});
		Transform grid = transform.Find ("ClipPanel/Grid");
		GameObject pfbPanel = grid.Find ("Parent0").gameObject;
		int i = 0;
		int count = Singleton<TcpSweepReward>.instance.lsSweepReward.Count;
		// Fewer than three rows fit without scrolling.
		if(count < 3)
		{
			grid.parent.GetComponent<UIScrollView>().enabled = false;
		}
		foreach (TcpSweepReward.SweepReward item in Singleton<TcpSweepReward>.instance.lsSweepReward) {
			GameObject panel = TFGlobal.InstantiateUIObject(pfbPanel,grid);
			// Rows stack 195 apart and start 500 lower, e.g. i = 2 slides from y = -890 to -390,
			// starting 0.4 s after the first row.
			Vector3 pos = new Vector3(0,i * -195,0);
			Vector3 from = pos - new Vector3(0,500,0);
			panel.transform.localPosition = from;
			panel.name = "Parent" + i;
			TweenPosition twPos = panel.AddComponent<TweenPosition>();
			twPos.from = from;
			twPos.to = pos;
			twPos.duration = 0.2f;
			twPos.delay = 0.2f * i;
			int num = 0;
			List<XHItemSingle> lsTemp = new List<XHItemSingle>();
			foreach(XHItemSingle td in item.lsReward)
			{
				// Items with id 4 or 5 are summed into the "+" label instead of getting icons.
				if(td.itemId == 4 || td.itemId == 5)
				{
					num += td.count;
				}
				else
				{
					lsTemp.Add(td);
				}
			}
			Transform tfGrid = panel.transform.Find("Grid");
			// Shifts the grid left by half the icon span at 90 spacing so the icons are centered,
			// e.g. 3 icons shift it by 90.
			tfGrid.localPosition -= new Vector3((lsTemp.Count - 1) * 45,0,0);
			XHUIFillFunction.FillHasReward(lsTemp,Vector3.zero,90,tfGrid,pfbItemBasic,new Vector3(0.7f,0.7f,1),null,false);
			panel.transform.Find("LevelLabel").GetComponent<UILabel>().text = "第 " + (i + 1) + " 次";
			panel.transform.Find("Label1").GetComponent<UILabel>().text = item.lv.ToString();
			panel.transform.Find("Label3").GetComponent<UILabel>().text = "+" + num;
			i++;
		}
		// The template is destroyed after cloning so it doesn't remain as an extra row.
		Destroy (pfbPanel);
		if(count == 1)
		{
			grid.Find ("Over").gameObject.SetActive(true);
		}
		else if(count == 3)
		{
			StartCoroutine(AddScrollValue3());
		}
		else if(count == 10)
		{
			StartCoroutine(AddScrollValue10());
		}
	}
	//add value = 0.5
	IEnumerator AddScrollValue3()
	{
		// Raises the scroll bar in 0.5 steps every 0.45 s until it reaches 1. It then lowers Over
		// below the last row by (count - 1) * 195, which is 390 for three rows, and sets fixed
		// clip panel values for the final view.
		UIScrollBar scrollValue = transform.Find ("Scroll Bar").GetComponent<UIScrollBar> ();
		while (scrollValue.value < 1.0f) {
			yield return new WaitForSeconds(0.45f);
			scrollValue.value += 0.5f;
		}
		GameObject over = transform.Find ("ClipPanel/Grid/Over").gameObject;
		over.SetActive (true);
		over.transform.localPosition -= new Vector3 (0, (Singleton<TcpSweepReward>.instance.lsSweepReward.Count - 1) * 195);
		scrollValue.value = 1.0f;
		UIPanel clipPanel = transform.Find ("ClipPanel").GetComponent<UIPanel> ();
		clipPanel.transform.localPosition = new Vector3 (0, 720);
		clipPanel.clipOffset = new Vector2 (0, -780);
	}
	//add value = 0.23
	IEnumerator AddScrollValue10()
	{
		// Works like AddScrollValue3 but with 0.23 steps every 0.4 s; from 0 it reaches 1 after
		// five steps (0.23 up to 1.15), and Over is lowered by 9 * 195 = 1755 for ten rows.
		UIScrollBar scrollValue = transform.Find ("Scroll Bar").GetComponent<UIScrollBar> ();
		while (scrollValue.value < 1.0f) {
			yield return new WaitForSeconds(0.4f);
			scrollValue.value += 0.23f;
		}
		GameObject over = transform.Find ("ClipPanel/Grid/Over").gameObject;
		over.SetActive (true);
		over.transform.localPosition -= new Vector3 (0, (Singleton<TcpSweepReward>.instance.lsSweepReward.Count - 1) * 195);
		scrollValue.value = 1.0f;
		UIPanel clipPanel = transform.Find ("ClipPanel").GetComponent<UIPanel> ();
		clipPanel.transform.localPosition = new Vector3 (0, 2100);
		clipPanel.clipOffset = new Vector2 (0, -2190);
	}
}
