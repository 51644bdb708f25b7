/*
 * Counts an integer down once per second on a UILabel and raises endTimeEvent when the count runs
 * out. PerformTimes starts the count and enables the component; Update then ticks, formats the
 * label and, past zero, calls the handler and disables itself.
 */
using UnityEngine;

public class XHTimeLabel : MonoBehaviour 
{
	public delegate void EndTimeHandle(GameObject obj);
	public XHTimeLabel.EndTimeHandle endTimeEvent;
	
	float lastTime;
	float nextTime;
	
	int totalTime;
	
	public UILabel labelTarget;
	
	bool perform = false;
	
	XHPublicTimeFunction.XHTimeType  timeType;
	
	// Use this for initialization
	void Start () 
	{
		if (labelTarget == null) 
		{
			labelTarget = gameObject.GetComponent<UILabel>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (perform)
		{
			float timeNow = Time.time;
			// The next second is measured from the frame of the last tick, so there is at most one
			// tick per frame.
			if(timeNow - lastTime >= nextTime)
			{
				totalTime --;
				lastTime = Time.time;
			}
			// The event fires one tick after zero is shown: PerformTimes(3) shows 3, 2, 1, 0 and
			// ends about four seconds later.
			if(totalTime < 0)
			{
				if(endTimeEvent != null)
				{
					endTimeEvent(gameObject);
				}
				this.enabled = false;
				perform = false;
				
				return;
			}
			
			if (timeType == XHPublicTimeFunction.XHTimeType.Hours)
			{
				XHPublicTimeFunction.UpdateHoursTime(labelTarget, totalTime);
			}
			else if (timeType == XHPublicTimeFunction.XHTimeType.Minutes)
			{
				// The Minutes type is formatted by UpdateSecondsTime; any other type leaves the
				// label text unchanged.
				XHPublicTimeFunction.UpdateSecondsTime(labelTarget, totalTime);
			}
		}
	}

	public void PerformTimes(int timee, XHPublicTimeFunction.XHTimeType type)
	{
		this.perform = true;
		this.timeType = type;
		this.totalTime = timee;
		lastTime = Time.time;
		nextTime = 1;
		
		this.enabled = true;
	}

}
