/*
 * Hero launcher that handles animation frame events by id. It looks up the hero's current frame
 * data, and when the hero has a valid first attack target it plays sounds, effects or camera
 * shake, or fires projectiles whose arrival callbacks deal damage. All damage goes through
 * CalculateHeroAttackHarm, which hits the chosen monster and, for multi-target skills, nearby
 * monsters up to atkNum within atkRange. Start caches the TFTCHero component and its scale, so it
 * must run before any event.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFTCHeroLaunch : TFBaseLaunch
{
    private TFTCHero hero;

    // Use this for initialization
    void Start()
    {
        SetEffectParent(TFTCManager.instance.EffectParent);
        hero = GetComponent<TFTCHero>();
        scale = hero.scaleSize;
    }

    /// <summary>
    /// Every event handler uses this check. Frame data must exist for the id and lsAtkTarget must
    /// have a non-null first entry, which is what lets the handlers index [0] afterwards.
    /// </summary>
    protected override bool isCanLaunch(int id)
    {
        if (hero.GetCurrentFrameData(id) == null)
        {
            return false;
        }

        if (hero.lsAtkTarget.Count <= 0 || null == hero.lsAtkTarget[0])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// On a hit, the damage truncated to an int is shown with label variant 1 for a critical or
    /// InstantiateBloodLabel1 otherwise. The same int is taken from the monster's blood, then
    /// CalculateSkillBuff runs. On a miss, an empty variant 2 label appears and no damage is dealt.
    /// </summary>
    public override void CalculateHarmValue(TFMonster atkMonster)
    {
        if (null == atkMonster)
        {
            return;
        }

        TFTCHeroHarmMonster heroHarm = new TFTCHeroHarmMonster(hero, atkMonster);

        if (heroHarm.IsHitTarget())
        {
            if (heroHarm.IsCritical())
            {
                // Labels need topPoint, but damage is applied whether or not the anchor exists.
                if (null != atkMonster.topPoint)
                {
                    TFTCManager.instance.InstantiateBloodLabel2(atkMonster.topPoint.position, ((int)heroHarm.HarmValue).ToString(), 1);
                }
            }
            else
            {
                if (null != atkMonster.topPoint)
                {
                    TFTCManager.instance.InstantiateBloodLabel1(atkMonster.topPoint.position, ((int)heroHarm.HarmValue).ToString());
                }
            }

            atkMonster.ReduceBlood((int)heroHarm.HarmValue);
            heroHarm.CalculateSkillBuff();
        }
        else
        {
            if (null != atkMonster.topPoint)
            {
                TFTCManager.instance.InstantiateBloodLabel2(atkMonster.topPoint.position, string.Empty, 2);
            }
        }
    }

    private void CalculateHeroAttackHarm(TFMonster atkMonster)
    {
        if (null == atkMonster)
        {
            return;
        }
        CalculateHarmValue(atkMonster);

        if (hero.heroSkillData == null)
        {
            return;
        }

        // Splash damage needs atkNum above 1; for example atkNum 3 damages the main target plus up
        // to 3 others, each through its own CalculateHarmValue call.
        if (hero.heroSkillData.atkNum > 1)
        {
            List<TFMonster> lsOther = GetAroundTarget(atkMonster);

            foreach (TFMonster other in lsOther)
            {
                CalculateHarmValue(other);
            }
        }
    }

    /// <summary>
    /// 取得dot范围内可以攻击的目标
    /// </summary>
    /// <returns>The around target.</returns>
    /// <param name="target">Target.</param>
    private List<TFMonster> GetAroundTarget(TFMonster target)
    {
        // Walks the manager's monsters in order, skipping null entries and the main target, and
        // stops adding once atkNum are collected. Distance must be strictly below atkRange, and a
        // null target yields an empty list.
        List<TFMonster> lsTarget = new List<TFMonster>();
        if (null != target)
        {
            foreach (TFMonster monster in TFTCManager.instance.lsMonster)
            {
                if (lsTarget.Count < hero.heroSkillData.atkNum && null != monster && monster != target && Vector3.Distance(monster.transform.position, target.transform.position) < hero.heroSkillData.atkRange)
                {
                    lsTarget.Add(monster);
                }
            }
        }
        return lsTarget;
    }

    protected override void CreateDamageEffect(Vector3 atkPos, FrameData frameData)
    {
        // A missing hurt prefab is logged with the hero id and skipped.
        if (!TFTCManager.instance.dicPfbEffect.ContainsKey(frameData.hurtId))
        {
            TFDebug.Log("这个受击特效为空：" + frameData.hurtId + "/" + hero.tcpHeroData.heroId);
            return;
        }
        GameObject target = TFTCManager.instance.dicPfbEffect[frameData.hurtId] as GameObject;
        SetDamageEffectData(frameData, target, atkPos);
    }

    protected override void PlayMusic(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        SetPlayMusicData(frameData);
    }

    protected override void PlayEffect(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }

        FrameData frameData = hero.GetCurrentFrameData(id);

        // A missing effect prefab logs hero id, frame id and function name, and nothing is played.
        if (!TFTCManager.instance.dicPfbEffect.ContainsKey(frameData.id))
        {
            Debug.LogWarning(hero.tcpHeroData.heroId + "/" + id + "/" + frameData.functionName);
            return;
        }
        GameObject effect = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect[frameData.id], effectParent);
        Vector3 pos = hero.lsAtkTarget[0].bottomPoint.position;
        SetPlayEffectData(frameData, effect, pos);
    }

    protected override void PlayRemoteEffect(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }

        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject effect = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect[frameData.id], effectParent);
        // The remote effect starts at the first target's bottom anchor, is turned by
        // SetEffectDirection and then passed to SaveEffect.
        effect.transform.position = hero.lsAtkTarget[0].bottomPoint.position;
        SetEffectDirection(effect, frameData);
        SaveEffect(effect);
    }

    protected override void ShakeCamera(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        SetShakeCameraData(frameData);
    }

    protected override void DamageMonsters(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        // The hurt effect is optional per frame and appears at the first target's bottom anchor
        // before damage is dealt.
        if (frameData.isAddHurtEffect)
        {
            CreateDamageEffect(hero.lsAtkTarget[0].bottomPoint.position, frameData);
        }

        CalculateHeroAttackHarm(hero.lsAtkTarget[0]);
    }

    protected override void LaunchSingleWeapon(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject firePerfab = TFTCManager.instance.dicPfbEffect[frameData.id] as GameObject;
        if (frameData.id == null)
        {
            Debug.LogWarning("这个特效没有啊：" + frameData.id);
            return;
        }
        Vector3 enemyPos = Vector3.zero;
        // atkPoint 0 aims at the center anchor and any other value at the bottom anchor.
        enemyPos = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint.position : hero.lsAtkTarget[0].bottomPoint.position;

        // The target is copied into a local so the callback damages the monster that was aimed at,
        // even if lsAtkTarget changes before the projectile lands.
        TFMonster tempMonster = hero.lsAtkTarget[0];
        MoveCompleteCallback cb = delegate ()
        {
            CalculateHeroAttackHarm(tempMonster);
        };
        SetLaunchSingleWeaponData(frameData, firePerfab, enemyPos, cb);
    }

    protected override void LaunchMultiWeapon(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject firePerfab = TFTCManager.instance.dicPfbEffect[frameData.id] as GameObject;
        // At least one and at most four projectiles: six targets give 4 and two give 2.
        // isCanLaunch guarantees index 0 exists.
        int count = Mathf.Clamp(hero.lsAtkTarget.Count, 1, 4);

        Vector3[] VecTarget = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            Vector3 enemyPos = Vector3.zero;
            // A null target leaves its slot at the array default, Vector3.zero.
            if (null != hero.lsAtkTarget[i])
            {
                enemyPos = frameData.atkPoint == 0 ? hero.lsAtkTarget[i].centerPoint.position : hero.lsAtkTarget[i].bottomPoint.position;
                VecTarget[i] = enemyPos;
            }
        }

        MoveCompleteCallback[] cbs = new MoveCompleteCallback[count];
        for (int i = 0; i < count; i++)
        {
            // A fresh local in each iteration gives each callback its own monster; a null one is
            // ignored by CalculateHeroAttackHarm.
            TFMonster tempMonster = hero.lsAtkTarget[i];
            cbs[i] = delegate ()
            {
                CalculateHeroAttackHarm(tempMonster);
            };
        }
        SetLaunchMultiWeaponData(frameData, firePerfab, VecTarget, cbs);
    }

    protected override void LaunchFlowWeapon(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject firePerfab = TFTCManager.instance.dicPfbEffect[frameData.id] as GameObject;
        Vector3 enemyPos = Vector3.zero;
        enemyPos = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint.position : hero.lsAtkTarget[0].bottomPoint.position;
        TFMonster tempMonster = hero.lsAtkTarget[0];
        MoveCompleteCallback cb = delegate ()
        {
            CalculateHeroAttackHarm(tempMonster);
        };
        SetLaunchFlowWeaponData(frameData, firePerfab, enemyPos, cb);
    }

    protected override void LaunchSingleLineWeapon(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }
        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject firePerfab = TFTCManager.instance.dicPfbEffect[frameData.id] as GameObject;
        Transform enemyTra = null;
        // The anchor Transform is passed instead of a position.
        enemyTra = frameData.atkPoint == 0 ? hero.lsAtkTarget[0].centerPoint : hero.lsAtkTarget[0].bottomPoint;
        TFMonster tempMonster = hero.lsAtkTarget[0];
        MoveCompleteCallback cb = delegate ()
        {
            CalculateHeroAttackHarm(tempMonster);
        };
        SetLaunchSingleLineWeaponData(frameData, firePerfab, enemyTra, cb);
    }

    protected override void LaunchLightningWeapon(int id)
    {
        if (!isCanLaunch(id))
        {
            return;
        }

        FrameData frameData = hero.GetCurrentFrameData(id);
        GameObject firePerfab = TFTCManager.instance.dicPfbEffect[frameData.id] as GameObject;

        // Uses the same one-to-four clamp as LaunchMultiWeapon; a null target leaves its Transform
        // slot null.
        int count = Mathf.Clamp(hero.lsAtkTarget.Count, 1, 4);
        Transform[] VecTarget = new Transform[count];

        for (int i = 0; i < count; i++)
        {
            Transform enemyTra = null;
            if (null != hero.lsAtkTarget[i])
            {
                enemyTra = frameData.atkPoint == 0 ? hero.lsAtkTarget[i].centerPoint : hero.lsAtkTarget[i].bottomPoint;
                VecTarget[i] = enemyTra;
            }
        }

        MoveCompleteCallback[] cbs = new MoveCompleteCallback[count];
        for (int i = 0; i < count; i++)
        {
            TFMonster tempMonster = hero.lsAtkTarget[i];
            cbs[i] = delegate ()
            {
                CalculateHeroAttackHarm(tempMonster);
            };
        }
        SetLaunchLightningWeaponData(frameData, firePerfab, VecTarget, cbs);
    }
}
