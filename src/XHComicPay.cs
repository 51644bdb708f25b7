/*
 * Plays a strip of TweenColor panels in turn. The first fades in at Start. Each step is driven by
 * a repeating timer, or by a mouse click when isClick is set, and reverses the current tween and
 * plays the next. A delayed TweenFinshEvent per step hides one panel in order; after the last,
 * finishCallback runs and the object deactivates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XHComicPay : MonoBehaviour
{
	public EventDelegate.Callback finishCallback;
	public List<TweenColor> targetList = new List<TweenColor>();
	public float payIntervalTime = 0f;
	public bool isClick = false;
	private int index = 0;
	private int number = 0;
	private float timee=0;
	void Start () 
	{
        if (targetList.Count == 0)
        {

            int length = gameObject.GetComponentsInChildren<UITexture>(true).Length;

            for (int i = 0; i < length; i++)
            {
                targetList.Add(transform.Find("texeure" + i).GetComponent<TweenColor>());
            }
        }
		timee = targetList[0].duration;
		targetList[index].PlayForward();
		if(!isClick)
		InvokeRepeating("InvokePayEvent",payIntervalTime,payIntervalTime);
	}

	void TweenFinshEvent()
	{
		targetList[number].gameObject.SetActive(false);
		number++;
		if(number==targetList.Count)
		{
			if(finishCallback!=null)
			{
				finishCallback();
			}
			gameObject.SetActive(false);
		}
	}
	void InvokePayEvent()
	{
		targetList[index].PlayReverse();
		index++;
		if(index<targetList.Count)
		{
            targetList[index].gameObject.SetActive(true);
			targetList[index].PlayForward();

        }
		// Every step's delay uses the first tween's duration.
		Invoke("TweenFinshEvent",timee);
		if(index>=targetList.Count)
		{
			CancelInvoke("InvokePayEvent");
			return;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(isClick)
			{
				InvokePayEvent();
			}
		}
	}
}
