/*
 * Waits delay_Time, then applies the buff through the base class and destroys itself after
 * buff_time; destruction calls RemoveBuffEffect.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 小怪的线性buff
/// </summary>
public class TFNormalBuff : TFBaseBuff
{
    public float time;
    // Use this for initialization
    void Start()
    {
        // This early destroy also runs OnDestroy, and RemoveBuffEffect returns on the null
        // references.
        if (skillBuff == null || null == monster)
        {
            Destroy(this);
            return;
        }
        time = Time.time;
        StartCoroutine(AddBuff());
    }

    IEnumerator AddBuff()
    {
        yield return new WaitForSeconds(skillBuff.delay_Time);
        AddBuffEffect();
        Destroy(this, skillBuff.buff_time);
    }

    private void OnDestroy()
    {
        RemoveBuffEffect();
    }
}
