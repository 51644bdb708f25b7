/*
 * Hides every listed effect object on Awake, then Start launches one coroutine per entry that
 * waits that entry's times in seconds and activates its effect, so the effects appear on a
 * staggered schedule.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class XHEffectPayStyle {
	public GameObject effect;
	public float times;
}
	
public class XHEffectPayFunction : MonoBehaviour {
	public List<XHEffectPayStyle> effectTarget = new List<XHEffectPayStyle>();
	void Awake () 
	{
		for (int i = 0; i < effectTarget.Count; i++) 
		{
			effectTarget[i].effect.SetActive(false);	
		}
	}
	void Start () {
		
		for (int i = 0; i < effectTarget.Count; i++) 
		{
			StartCoroutine(WaitPay(effectTarget[i].times,effectTarget[i].effect));
		}
	}
	IEnumerator WaitPay(float time,GameObject effect)
    {
		
        yield return new WaitForSeconds(time);
        effect.SetActive(true);
    }
}
