/*
 * Handles clicks on main-scene buildings and shows which ones are still locked. A raycast on press
 * records the hit object's name and screen position and turns on its "guang" highlight. A release
 * counts as a click only if it hits a collider with the same name and the pointer moved less than
 * 20 pixels. FindEvent then maps that name to a scene event and function level for
 * XHScenePanelManager. FistSetSkin and OpenSystemFunction use SetSkin to lock or unlock buildings
 * from the player level and maxLevelWave.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHMouseEvent : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other code reaches.
	/// </summary>
	public static XHMouseEvent Instance;
	
	private RaycastHit hit;
	
	private Ray ray;
	
	private string downClickName;
	
	private Transform downTarget;
	
	private Vector3 downPos;
	
	private XHMainSceneEvent sceneEvent = XHMainSceneEvent.MASTER;
	
	private GameObject guangBg;
	
	/// <summary>
	/// Maximum pointer travel, in screen pixels, between press and release for a click.
	/// </summary>
	private float distance = 20;
	
	private Transform arenaTarget;
	
	/// <summary>
	/// Maps the player level a building needs to that building's transform under "DragMove/Model".
	/// The arena is kept apart because its gate is maxLevelWave.
	/// </summary>
	private Dictionary<int,Transform> systemTarget = new Dictionary<int, Transform>();
	
	void Awake()
	{
		Instance = this;
	}
	
	void Start ()
	{
		Transform modelTarget = transform.Find("DragMove/Model");
		
		systemTarget.Add(15,modelTarget.Find("HeroTrial"));
		systemTarget.Add(19,modelTarget.Find("MasterTrial"));
		systemTarget.Add(10,modelTarget.Find("Rank"));
		systemTarget.Add(25,modelTarget.Find("QianLiZou"));
		systemTarget.Add(35,modelTarget.Find("Tiancaidibao"));
		arenaTarget = modelTarget.Find("Arena");
		
		// Polls every 0.05 s, starting at once, so locks are applied as soon as level data
		// arrives.
		InvokeRepeating("FistSetSkin",0,0.05f);
	}
	
	public void FistSetSkin()
	{
		foreach (var item in systemTarget)
		{
			// Locks each building whose required level is above the current one. For example, at
			// level 18 keys 19, 25 and 35 are locked while 10 and 15 stay open. Polling stops once
			// the level is above 0.
			if (TcpPlayerBaseData.instance.lv < item.Key)
			{
				SetSkin(item.Value,true,Color.black);	
			}
		}

		if (TFMapLevelPanel.maxLevelWave < 24)
		{
			SetSkin(arenaTarget,true,Color.black);
		}
		if (TcpPlayerBaseData.instance.lv > 0)
		{
			CancelInvoke("FistSetSkin");
		}
	}
	
	public void OpenSystemFunction()
	{
		if (TFMapLevelPanel.maxLevelWave >= 24)
		{
			SetSkin(arenaTarget,false,Color.white);
		}
		// Only the building whose key equals the current level exactly is unlocked, so this
		// matches a level-up to that value. Above 35 only the arena check applies.
		if (TcpPlayerBaseData.instance.lv > 35)
		{
			return;
		}
		foreach (var item in systemTarget)
		{
			if (TcpPlayerBaseData.instance.lv == item.Key)
			{
				SetSkin(item.Value,false,Color.white);
				break;
			}
		}
	}
	
	private void SetSkin(Transform item,bool result,Color color)
	{
		Transform lock_ = item.Find("suo");
		if (lock_ != null)
		{
			// Returns early when locking a building whose lock is already shown, which skips
			// setting the colour again.
			if (result && lock_.gameObject.activeSelf)
			{
				return;
			}
			lock_.gameObject.SetActive(result);
		}
		Transform body = item.Find("system");
		if (body != null)
		{
			SpriteRenderer render = body.GetComponent<SpriteRenderer>();
			render.color = color;
		}
	}
	
	public void UpdateMaster(int wingId,int wingColorId,int weapColorId,int masterId)
	{
	}
	
	private void InvenkEffect()
	{
	}
	
	void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (!UICamera.isOverUI)
			{
				// The hit object must have a "guang" child, which is shown while the button is
				// held.
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray,out hit))
				{
					downPos = Input.mousePosition;
					downTarget = hit.transform;
					downClickName = downTarget.name;
					guangBg = downTarget.Find("guang").gameObject;
					guangBg.SetActive(true);
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (!UICamera.isOverUI)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray,out hit))
				{
					// Press and release are matched by collider name, not by object, and release
					// uses downClickName from the last press.
					if (downClickName == hit.collider.name)
					{
						if (Vector3.Distance(downPos,Input.mousePosition) < distance)
						{
							FindEvent();
						}
					}
				}
				// Cleared so that a later release without a fresh press cannot match the old name.
				downClickName = string.Empty;
			}
			// The highlight is hidden even when the release lands over the UI.
			if (downTarget != null)
			{
				guangBg.SetActive(false);
			}
		}
	}
	
	private void FindEvent()
	{
		// Buildings without a level gate report 1. Gated ones report the same key used in
		// systemTarget, for example "Rank" gives 10 with RANK. A name with no case keeps the
		// previous sceneEvent.
		int functionType = 1;
		switch (downClickName)
		{
		case "Email":
			sceneEvent = XHMainSceneEvent.EMAIL;
			break;
		case "Rank":
			sceneEvent = XHMainSceneEvent.RANK;
			functionType = 10;
			break;
		case "Shop":
			sceneEvent = XHMainSceneEvent.SHOP;
			break;
		case "HeroTrial":
			sceneEvent = XHMainSceneEvent.HEROTRIAL;
			functionType = 15;
			break;
		case "HeroRecrite":
			sceneEvent = XHMainSceneEvent.HERORECRUIT;
			break;
		case "MasterTrial":
			sceneEvent = XHMainSceneEvent.MASTERTRIAL;
			functionType = 19;
			break;
		case "Expediton":
			sceneEvent = XHMainSceneEvent.FIGHT;
			break;
		case "Master":
			sceneEvent = XHMainSceneEvent.MASTER;
			break;
		case "Arena":
			sceneEvent = XHMainSceneEvent.ARENA;
			break;
		case "Tiancaidibao":
			sceneEvent = XHMainSceneEvent.TIANCAIDB;
			functionType = 35;
			break;
		case "QianLiZou":
			sceneEvent = XHMainSceneEvent.QIANLI;
			functionType = 25;
			break;
		}
		XHScenePanelManager.instance.ResponseMainScene(functionType,sceneEvent);
	}
}
