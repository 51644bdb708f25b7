/*
 * Master launcher. Like the hero launcher it answers animation frame events, but its area damage
 * is centred on touchPos instead of a target, so touchPos must be set before DamageMonsters or
 * ExecuteMasterEvnet2 fire. Several events also call CheckMasterBuff, which parses the skill's
 * type list and attaches a TFHeroBuff to the clicked hero, to this master, or to every hero of an
 * occupation. ChangeHeroSizeEvent and MaxSkillEvent let listeners react to the first and third
 * master events.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFTCMasterLaunch : TFBaseLaunch
{

    private TFTCMaster hero;

    //使用createFlow livewall 触发法师特殊技能时，触碰的地方
    public Vector3 touchPos;

    public delegate void MasterEvnet();
    public MasterEvnet ChangeHeroSizeEvent = null;

    public MasterEvnet MaxSkillEvent = null;

    // Use this for initialization
    void Start()
    {
        SetEffectParent(TFTCManager.instance.EffectParent);
        hero = GetComponent<TFTCMaster>();
        scale = hero.scaleSize;
    }

    /// <summary>
    /// Frame data must exist for the id and the first attack target must be non-null.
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
    /// Nothing happens without skill data or a monster. Otherwise a hit shows the truncated damage
    /// (variant 1 label for a critical), reduces blood by it and calls CalculateSkillBuff, while a
    /// miss shows an empty variant 2 label.
    /// </summary>
    public override void CalculateHarmValue(TFMonster monster)
    {
        TFTCMasterHarmMonster masterHarm = new TFTCMasterHarmMonster(hero, monster);
        if (hero.heroSkillData == null || null == monster)
        {
            return;
        }

        if (masterHarm.IsHitTarget())
        {
            if (masterHarm.IsCritical())
            {
                TFTCManager.instance.InstantiateBloodLabel2(monster.topPoint.position, ((int)masterHarm.HarmValue).ToString(), 1);
            }
            else
            {
                TFTCManager.instance.InstantiateBloodLabel1(monster.topPoint.position, ((int)masterHarm.HarmValue).ToString());
            }

            monster.ReduceBlood((int)masterHarm.HarmValue);
            masterHarm.CalculateSkillBuff();
        }
        else
        {
            TFTCManager.instance.InstantiateBloodLabel2(monster.topPoint.position, string.Empty, 2);
        }
    }

    /// <summary>
    /// 在触碰的地方持续掉血
    /// </summary>
    /// <param name="pos"></param>
    public void CreateCheckAreaHarn(Vector3 pos)
    {
        // A check_time of 0, or no skill data, means no lingering area is created.
        if (hero.heroSkillData == null || hero.heroSkillData.check_time == 0)
        {
            return;
        }

        GameObject areaObj = TFGlobal.NewGameObject("checkAreaHarm", pos, TFTCManager.instance.EffectParent);
        // For check_time seconds the area calls back into this launcher's CalculateHarmValue once
        // for each monster entering check_range.
        TFAreaHarm areaHarm = areaObj.AddComponent<TFAreaHarm>();
        areaHarm.baseLaunch = this;
        areaHarm.lifeTime = hero.heroSkillData.check_time;
        areaHarm.radius = hero.heroSkillData.check_range;
    }

    /// <summary>
    /// 取得周围攻击的目标
    /// </summary>
    /// <returns>The around target.</returns>
    private List<TFMonster> GetAroundTarget(Vector3 centerPos, int atkNum, float atkRange)
    {
        // No target is excluded here: the first atkNum monsters in manager order that lie strictly
        // within atkRange of centerPos are taken. For example atkNum 2 with five in range hits the
        // first two listed.
        List<TFMonster> lsTarget = new List<TFMonster>();
        foreach (TFMonster monster in TFTCManager.instance.lsMonster)
        {
            if (null != monster && lsTarget.Count < atkNum && Vector3.Distance(monster.transform.position, centerPos) < atkRange)
            {
                lsTarget.Add(monster);
            }
        }
        return lsTarget;
    }

    protected override void CreateDamageEffect(Vector3 atkPos, FrameData frameData)
    {
        GameObject target = TFTCManager.instance.dicPfbEffect[frameData.hurtId] as GameObject;
        SetDamageEffectData(frameData, target, atkPos);
    }

    public void HarmMonster(Vector3 pos, int atkNum, float atkRange)
    {
        List<TFMonster> lsOther = GetAroundTarget(pos, atkNum, atkRange);

        foreach (TFMonster other in lsOther)
        {
            CalculateHarmValue(other);
        }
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
        // The effect plays even without a valid target, in which case its position given to
        // SetPlayEffectData stays Vector3.zero.
        FrameData frameData = hero.GetCurrentFrameData(id);

        if (!TFTCManager.instance.dicPfbEffect.ContainsKey(frameData.id))
        {
            Debug.LogWarning(frameData.id + "/" + frameData.functionName);
            return;
        }
        GameObject effect = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect[frameData.id], effectParent);
        Vector3 pos = Vector3.zero;
        if (isCanLaunch(id))
        {
            pos = hero.lsAtkTarget[0].bottomPoint.position;
        }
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
        // Skill data is refreshed first because atkNum and atkRange come from it. The frame id and
        // the current targets are not used.
        hero.SetSkillData();
        HarmMonster(touchPos, hero.heroSkillData.atkNum, hero.heroSkillData.atkRange);
    }

    protected override void LaunchSingleWeapon(int id)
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
        // On arrival the projectile damages only this monster, with no splash.
        MoveCompleteCallback cb = delegate ()
        {
            CalculateHarmValue(tempMonster);
        };
        SetLaunchSingleWeaponData(frameData, firePerfab, enemyPos, cb);
        CheckMasterBuff();
    }

    public override void ExecuteMasterEvnet1(int id)
    {
        if (ChangeHeroSizeEvent != null)
        {
            ChangeHeroSizeEvent();
        }
        CheckMasterBuff();
    }

    protected override void ExecuteMasterEvnet2(int id)
    {
        FrameData frameData = hero.GetCurrentFrameData(id);
        if (frameData == null)
        {
            return;
        }
        // The frame's effect is spawned at touchPos.
        GameObject pfbPerfab = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect[frameData.id], effectParent);
        pfbPerfab.transform.position = touchPos;
        SetEffectDirection(pfbPerfab, frameData);
        CheckMasterBuff();
    }

    protected override void ExecuteMasterEvnet3(int id)
    {
        TFDebug.Log("播放大招");
        if (MaxSkillEvent != null)
        {
            MaxSkillEvent();
        }
    }

    /// <summary>
    /// Refreshes skill data, then returns unless a master-buff entry exists for extra_id. skillType
    /// is one number or numbers separated by '|'; for example "2|4" applies the extra_id buff to
    /// targets 2 and 4. int.Parse throws on a non-numeric part.
    /// </summary>
    public void CheckMasterBuff()
    {
        hero.SetSkillData();
        if (null == hero.heroSkillData || !TFGameManager.instance.masterBuff.dicMasterBuffData.ContainsKey(hero.heroSkillData.extra_id))
        {
            return;
        }

        List<int> lsId = new List<int>();
        if (hero.heroSkillData.skillType.Contains("|"))
        {
            string[] temp = hero.heroSkillData.skillType.Split(new char[] { '|' });
            foreach (string t in temp)
            {
                lsId.Add(int.Parse(t));
            }
        }
        else
        {
            lsId.Add(int.Parse(hero.heroSkillData.skillType));
        }

        for (int i = 0; i < lsId.Count; i++)
        {
            SetHeroBuff(lsId[i], hero.heroSkillData.extra_id);
        }
    }

    private void AddHeroBuff(int extra_id, TCHeroData tcpHeroData, GameObject target, int type)
    {
        TFDebug.Log("加入英雄buff/extra_id:" + extra_id);
        // Each call adds another component, so repeated buffs stack and each one reverts its own
        // amounts when it expires.
        TFHeroBuff heroBuff = target.AddComponent<TFHeroBuff>();
        // The buff scales with the master's current skill level, even when it goes to another
        // hero.
        heroBuff.level = hero.CurrentSkillLevel;
        heroBuff.heroBuffData = TFGameManager.instance.masterBuff.dicMasterBuffData[extra_id];
        heroBuff.tcpHeroData = tcpHeroData;
        // Type 2 buffs show their effect on the master. Other types use the receiving hero's
        // anchor, found through its TFBaseHero component.
        if (type == 2)
        {
            heroBuff.effectParent = GetPart(hero, heroBuff.heroBuffData.part);
        }
        else
        {
            heroBuff.effectParent = GetPart(target.GetComponent<TFBaseHero>(), heroBuff.heroBuffData.part);
        }
    }

    /// <summary>
    /// part 1, 2 and 3 map to the top, center and bottom anchor; any other value returns null.
    /// </summary>
    private Transform GetPart(TFBaseHero hero, int part)
    {
        if (part == 1)
        {
            return hero.topPoint;
        }
        else if (part == 2)
        {
            return hero.centerPoint;
        }
        else if (part == 3)
        {
            return hero.bottomPoint;
        }
        return null;
    }

    /// <summary>
    /// Type 1 targets the hero selected in the combat panel and type 2 this master. Any other value
    /// targets heroes whose occupation equals type - 2; for example type 4 means occupation 2.
    /// </summary>
    private void SetHeroBuff(int type, int extra_id)
    {
        if (type == 1)//有buff 找到选中的英雄
        {
            AddHeroBuff(extra_id, TFTCCombatPanel.instance.clickSelectHero.tcpHeroData, TFTCCombatPanel.instance.clickSelectHero.gameObject, type);
        }
        else if (type == 2)//自身
        {
            AddHeroBuff(extra_id, hero.tcpHeroData, gameObject, type);
        }
        else
        {
            foreach (TFTCHero tfHero in FindHeroByOccupation(type - 2))//职业
            {
                AddHeroBuff(extra_id, tfHero.tcpHeroData, tfHero.gameObject, type);
            }
        }
    }

    private List<TFTCHero> FindHeroByOccupation(int id)
    {
        List<TFTCHero> lsHeroId = new List<TFTCHero>();
        // Every registered hero point is scanned, and each match gets its own buff.
        foreach (TFTCManager.HeroPointData data in TFTCManager.instance.dicHeroData.Values)
        {
            if (data.hero.tcpHeroData.occur == id)
            {
                lsHeroId.Add(data.hero);
            }
        }

        return lsHeroId;
    }
}
