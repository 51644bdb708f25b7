/*
 * Temporarily raises a hero's speed, range, attack, crit and kill by level-scaled amounts and
 * shows an optional effect. After insist_time it destroys itself, and OnDestroy subtracts the same
 * amounts. tcpHeroData, level, heroBuffData and effectParent must be set before Start.
 */
using System;
using UnityEngine;

public class TFHeroBuff : MonoBehaviour
{
    public TCHeroData tcpHeroData;

    public int level;

    public HeroBuffData heroBuffData;

    public Transform effectParent;
    // Use this for initialization
    void Start()
    {
        AddHeroData();
        CreateBuffEffect();
        // Only this component is destroyed, so the hero stays and OnDestroy reverts its stats.
        Destroy(this, heroBuffData.insist_time);
    }

    void CreateBuffEffect()
    {
        if (!string.IsNullOrEmpty(heroBuffData.effect_id))
        {
            TFResources.LoadEffect("Buff/" + heroBuffData.effect_id, delegate (UnityEngine.Object target)
            {
                GameObject buffEffect = TFGlobal.InstantiateTarget(target, effectParent);
                // The effect is removed insist_time after the load callback instantiates it.
                Destroy(buffEffect, heroBuffData.insist_time);
            }, false);
        }
    }

    private void AddHeroData()
    {
        // Each stat gains base1 + (level - 1) * base2; for example base1 10, base2 5 and level 3
        // give 10 + 2 * 5 = 20.
        tcpHeroData.speed += heroBuffData.speed.base1 + (level - 1) * heroBuffData.speed.base2;
        tcpHeroData.rang += heroBuffData.range.base1 + (level - 1) * heroBuffData.range.base2;
        tcpHeroData.attack += heroBuffData.atk.base1 + (level - 1) * heroBuffData.atk.base2;
        tcpHeroData.crit += heroBuffData.crit.base1 + (level - 1) * heroBuffData.crit.base2;
        tcpHeroData.kill += heroBuffData.kill.base1 + (level - 1) * heroBuffData.kill.base2;
    }

    private void ResetHeroData()
    {
        // Exactly reverses AddHeroData, provided level and heroBuffData have not changed in
        // between.
        tcpHeroData.speed -= heroBuffData.speed.base1 + (level - 1) * heroBuffData.speed.base2;
        tcpHeroData.rang -= heroBuffData.range.base1 + (level - 1) * heroBuffData.range.base2;
        tcpHeroData.attack -= heroBuffData.atk.base1 + (level - 1) * heroBuffData.atk.base2;
        tcpHeroData.crit -= heroBuffData.crit.base1 + (level - 1) * heroBuffData.crit.base2;
        tcpHeroData.kill -= heroBuffData.kill.base1 + (level - 1) * heroBuffData.kill.base2;
    }

    private void OnDestroy()
    {
        ResetHeroData();
    }
}
