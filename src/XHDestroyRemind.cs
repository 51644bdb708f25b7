/*
 * Only schedules destruction after destroyTime, skipping the base class's background resize.
 */
using UnityEngine;

public class XHDestroyRemind : XHDestroyRemindBase
{

    protected override void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
