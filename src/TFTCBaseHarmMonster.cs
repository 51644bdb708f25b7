/*
 * Works out the outcome of one strike on a monster from the hero's stats, its change ratios, the
 * current tower skill, and global tuning values in TFGameManager.instance.baseData. Intermediate
 * results live in fields: Y is the hit chance, Z the damage, W the extra term of the critical
 * multiplier, X the critical chance, and HarmValue the final damage. IsHitTarget computes Y and,
 * on a hit, Z and W. IsCritical computes X and sets HarmValue from Z and W, so it gives current
 * damage only after a successful hit roll. CalculateSkillBuff rolls the skill's buffs, which copy
 * HarmValue, so it needs IsCritical to have run first.
 */
using System.Collections.Generic;
using UnityEngine;
#region 基础 怪物受击
public class TFTCBaseHarmMonster
{
    protected TFMonster monster;

    protected float harmValue;
    public float HarmValue { get { return harmValue; } }

    protected float X;                          //暴击率
    protected float Y;                          //命中率
    protected float Z;                          //伤害值
    protected float W;                          //一击必杀

    /// <summary>
    /// 计算怪物所受伤害
    /// </summary>
    /// <param name="tcpHeroData">玩家的属性</param>
    protected void MonsterHramValue(TCHeroData tcpHeroData, HeroChangeRatio heroChangeRatio, XHTowerSkill heroSkillData, int CurrentSkillLevel)
    {
        //计算DH基础伤害
        float DH1 = tcpHeroData.attack * heroChangeRatio.attack_arg;
        string[] temp = heroSkillData.skill_attack.Split(':');
        // Skill strings hold base:perLevel, and the value is base plus (level - 1) times perLevel;
        // for example, 10:2 at level 3 gives 14. Every such string must hold both parts.
        float DH2 = float.Parse(temp[0]) + (CurrentSkillLevel - 1) * float.Parse(temp[1]);
        // DH3 is the monster's scaled defense. Within a level gap of 2, damage is DH1*DH2-DH3.
        // When the hero is more than 2 levels higher, the attack part is multiplied by 1 + (gap -
        // 2) * D; when the monster is higher, the defense part is multiplied instead. Hero level
        // 10 against monster level 6 gives gap 4 and a factor of 1 + 2D.
        float DH3 = monster.tcpMonsterData.defense *monster.monsterChangeRatio.defense_arg;

        // DC = DH1*DH2-DH3
        if (GetAbsValue(tcpHeroData.lv, monster.tcpMonsterData.lv) <= 2)
            Z = DH1 * DH2 - DH3;
        else if (tcpHeroData.lv - monster.tcpMonsterData.lv > 2)
            Z = DH1 * DH2 * (1 + (tcpHeroData.lv - monster.tcpMonsterData.lv - 2) * TFGameManager.instance.baseData.D) - DH3;
        else if (monster.tcpMonsterData.lv - tcpHeroData.lv > 2)
            Z = DH1 * DH2 - DH3 * (1 + (monster.tcpMonsterData.lv - tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D);
        // Clamp raises any result under 1 to 1 and leaves larger values as they are, so damage is
        // at least 1 before the additive bonus TJ.
        Z = Mathf.Clamp(Z, 1, Z);

        //计算附加伤害
        string[] temps = heroSkillData.add_attack.Split(':');
        float TJ = float.Parse(temps[0]) + (CurrentSkillLevel - 1) * float.Parse(temps[1]);
        Z = Z + TJ;
        // Occupations 1 to 3 scale damage by the monster's physics_def and occupations 4 to 6 by
        // magic_def. Any other occur value leaves the damage unscaled.
        if (tcpHeroData.occur == 1 || tcpHeroData.occur == 2 || tcpHeroData.occur == 3)
            Z = Z * monster.tcpMonsterData.physics_def;
        else if (tcpHeroData.occur == 4 || tcpHeroData.occur == 5 || tcpHeroData.occur == 6)
            Z = Z * monster.tcpMonsterData.magic_def;
    }

    private float GetAbsValue(int a, int b)
    {
        return Mathf.Abs(a - b);
    }

    /// <summary>
    /// 命中率
    /// </summary>
    protected void MonsterHitTarget(TCHeroData tcpHeroData, HeroChangeRatio heroChangeRatio, XHTowerSkill heroSkillData, int CurrentSkillLevel)
    {
        // Without skill data, a monster or its change ratio, Y keeps the value from the previous
        // call.
        if (heroSkillData == null || null == monster || null == monster.monsterChangeRatio)
            return;

        float XL1 = tcpHeroData.hit * heroChangeRatio.hit_arg;
        float XL2 = monster.tcpMonsterData.evade * monster.monsterChangeRatio.eva_arg;
        
        string[] temps = heroSkillData.add_hit.Split(':');
        float TJ = float.Parse(temps[0]) + (CurrentSkillLevel - 1) * float.Parse(temps[1]);

        //XL=XL1/RM1-XL2/RM2
        if (GetAbsValue(tcpHeroData.lv, monster.tcpMonsterData.lv) <= 2)
            Y = XL1 / TFGameManager.instance.baseData.E - XL2 / TFGameManager.instance.baseData.F;
        else if (tcpHeroData.lv - monster.tcpMonsterData.lv > 2)
            Y = XL1 / TFGameManager.instance.baseData.E - XL2 / TFGameManager.instance.baseData.F + (tcpHeroData.lv - monster.tcpMonsterData.lv - 2) * TFGameManager.instance.baseData.G;
        else if (monster.tcpMonsterData.lv - tcpHeroData.lv > 2)
            Y = XL1 / TFGameManager.instance.baseData.E - XL2 / TFGameManager.instance.baseData.F - (monster.tcpMonsterData.lv - tcpHeroData.lv - 2) * TFGameManager.instance.baseData.H;
        // Level gaps beyond 2 add (gap - 2) * G for a higher hero or subtract (gap - 2) * H for a
        // higher monster. The clamp then floors the chance at 0.5, so the skill bonus TJ is added
        // on top of at least 0.5.
        Y = Mathf.Clamp(Y, 0.5f, Y);

        Y = Y + TJ;
    }

    /// <summary>
    /// 暴击率
    /// </summary>
    protected void MonsterCriticalChance(TCHeroData tcpHeroData, HeroChangeRatio heroChangeRatio, XHTowerSkill heroSkillData, int CurrentSkillLevel)
    {
        float BJ1 = tcpHeroData.crit * heroChangeRatio.crit_arg;
        float BJ2 = monster.tcpMonsterData.tenacity * monster.monsterChangeRatio.toughness_arg;

        string[] temps = heroSkillData.add_crit.Split(':');
        float TJ = float.Parse(temps[0]) + (CurrentSkillLevel - 1) * float.Parse(temps[1]);

        X = BJ1 / TFGameManager.instance.baseData.I - BJ2 / TFGameManager.instance.baseData.J;
        // With Clamp(X, X, 0.5) the lower bound is X itself, so this only caps the base critical
        // chance at 0.5. The skill bonus added next can push it higher.
        X = Mathf.Clamp(X, X, 0.5f);
        X = X + TJ;
    }

    /// <summary>
    /// 一击必杀
    /// </summary>
    protected void MonsterOneKill(TCHeroData tcpHeroData, HeroChangeRatio heroChangeRatio, XHTowerSkill heroSkillData, int CurrentSkillLevel)
    {
        float YJ1 = tcpHeroData.kill * heroChangeRatio.kill_arg;
        float YJ2 = monster.tcpMonsterData.guard * monster.monsterChangeRatio.guard_arg;
        string[] temps = heroSkillData.add_kill.Split(':');
        float TJ = float.Parse(temps[0]) + (CurrentSkillLevel - 1) * float.Parse(temps[1]);

        W = YJ1 / TFGameManager.instance.baseData.K - YJ2 / TFGameManager.instance.baseData.L;
        // Floors the base value at 0, so a strong guard cannot shrink the critical multiplier 1 +
        // W below 1 before the bonus is added.
        W = Mathf.Clamp(W, 0f, W);
        W = W + TJ;
    }

    /// <summary>
    /// 技能
    /// </summary>
    /// <param name="heroSkillData"></param>
    protected void MonsterSkillBuff(XHTowerSkill heroSkillData)
    {
        // The literal string 0 marks a skill with no buffs.
        if (heroSkillData.add_buff_id == "0")
            return;
        // Each listed id is rolled against its buff_chance. An id already on the monster is
        // removed and added again as a fresh component. An id with no buff of its type present is
        // simply added. An id whose type is already present goes through GetBestMonsterBuff.
        foreach (int addBuffId in TFDataHelper.BuffId(heroSkillData.add_buff_id))
        {
            if (!isAddBuff(addBuffId))
                continue;
            if (monster.dicBuff.ContainsKey(addBuffId))
            {
                RemoveBuff(addBuffId);
                AddBuff(addBuffId);
            }
            else
            {
                //判断是否符合buff的条件限制
                if (monster.dicBuff.Count == 0)
                    AddBuff(addBuffId);
                else
                {
                    List<TFNormalBuff> temp = GetSameMonsterBuff(TFGameManager.instance.skillBuff.dicSKillBuff[addBuffId].buff_type);
                    if (temp.Count <= 0)
                        AddBuff(addBuffId);
                    else
                    {
                        //相似buff中如果该buff的各种global数据优于此前buff
                        GetBestMonsterBuff(TFGameManager.instance.skillBuff.dicSKillBuff[addBuffId]);
                    }
                }
            }
        }
    }

    private bool isAddBuff(int buffId)
    {
        // Reads dicSKillBuff by indexer, so every id rolled must be present in it.
        return TFGlobal.IsInRandomProbability(TFGameManager.instance.skillBuff.dicSKillBuff[buffId].buff_chance);
    }

    public void AddBuff(int buffId)
    {
        // Type 4 becomes a separate TFCheckBuff object at the monster's position under the effect
        // parent. It is not recorded in dicBuff, so the same-type checks and RemoveBuff never see
        // it. Other types become a TFNormalBuff component on the monster, keyed by id.
        if (TFGameManager.instance.skillBuff.dicSKillBuff[buffId].buff_type == 4)
        {
            GameObject obj = TFGlobal.NewGameObject("checkBuff", monster.transform.position, TFTCManager.instance.EffectParent);
            TFCheckBuff buff = obj.AddComponent<TFCheckBuff>();
            buff.skillBuff = TFGameManager.instance.skillBuff.dicSKillBuff[buffId];
            // The cast truncates: a HarmValue of 37.9 gives 37.
            buff.reduceHp = (int)HarmValue;
        }
        else
        {
            TFNormalBuff _buff = monster.gameObject.AddComponent<TFNormalBuff>();
            _buff.monster = monster;
            _buff.skillBuff = TFGameManager.instance.skillBuff.dicSKillBuff[buffId];
            _buff.reduceHp = (int)HarmValue;
            // Dictionary.Add throws on a duplicate id, which is why the callers remove an existing
            // entry first.
            monster.dicBuff.Add(buffId, _buff);
        }
    }

    private void RemoveBuff(int buffId)
    {
        if (monster.dicBuff.ContainsKey(buffId))
        {
            // Destroys only the buff component, not the monster, then drops the id.
            Object.Destroy(monster.dicBuff[buffId]);
            monster.dicBuff.Remove(buffId);
        }
    }

    /// <summary>
    /// 获取和此前Buff相同类型的Buff（相同类型代表相同效果相同作用范围）
    /// </summary>
    /// <param name="buffType"></param>
    /// <returns></returns>
    private List<TFNormalBuff> GetSameMonsterBuff(int buffType)
    {
        // Only entries held in dicBuff are compared, so type 4 check buffs never count as the same
        // type.
        List<TFNormalBuff> temp = new List<TFNormalBuff>();
        foreach (TFNormalBuff item in monster.dicBuff.Values)
        {
            if (buffType == item.skillBuff.buff_type)
                temp.Add(item);
        }
        return temp;
    }

    /// <summary>
    /// 判断是否是最优的Buff
    /// </summary>
    /// <param name="skillbuff"></param>
    private void GetBestMonsterBuff(SkillBuff skillbuff)
    {
        // Compares buffs of the same type in order: lower speed_para first, then higher att_para,
        // then lower time. Every path keeps only the incoming buff or the best buff of that type.
        List<TFNormalBuff> temp = GetSameMonsterBuff(skillbuff.buff_type);
        // MonsterSkillBuff calls this only after finding at least one buff of this type, so
        // temp[0] exists.
        TFNormalBuff tempbuff = temp[0];
        bool IsTempBuff = false;
        // Each loop keeps a running pick and swaps it for any later entry that beats it, so it
        // ends on the most extreme value in the list.
        for (int i = 0; i < temp.Count - 1; i++)
        {
            if (tempbuff.skillBuff.speed_para > temp[i + 1].skillBuff.speed_para)
            {
                tempbuff = temp[i + 1];
                IsTempBuff = true;
            }
        }
        if (IsTempBuff)
        {
            KeepBestMonsterBuff(temp, tempbuff, skillbuff);
            return;
        }
        bool IsTempAttBuff = false;
        // Starts from the unchanged first buff, because a changed pick would already have
        // returned.
        for (int i = 0; i < temp.Count - 1; i++)
        {
            if (tempbuff.skillBuff.att_para < temp[i + 1].skillBuff.att_para)
            {
                tempbuff = temp[i + 1];
                IsTempAttBuff = true;
            }
        }
        if (IsTempAttBuff)
        {
            KeepBestMonsterBuff(temp, tempbuff, skillbuff);
            return;
        }
        bool IsTempTimeBuff = false;
        for (int i = 0; i < temp.Count - 1; i++)
        {
            if (tempbuff.time > temp[i + 1].time)
            {
                tempbuff = temp[i + 1];
                IsTempTimeBuff = true;
            }
        }
        if (IsTempTimeBuff)
        {
            KeepBestMonsterBuff(temp, tempbuff, skillbuff);
            return;
        }
        // When no criterion found a better existing buff, the first one found is the one compared
        // against.
        KeepBestMonsterBuff(temp, tempbuff, skillbuff);
    }

    private void KeepBestMonsterBuff(List<TFNormalBuff> temp, TFNormalBuff best, SkillBuff skillbuff)
    {
        // The incoming buff wins with a lower speed_para, or with an equal speed_para and an
        // att_para at least as high. For example, 0.6 against an existing 0.8 replaces it, while
        // 0.9 leaves everything as it is.
        bool isBetter = skillbuff.speed_para < best.skillBuff.speed_para
            || (skillbuff.speed_para == best.skillBuff.speed_para && skillbuff.att_para >= best.skillBuff.att_para);
        if (!isBetter)
            return;
        // On a win every buff of that type is removed, plus any entry already stored under the
        // incoming id, so AddBuff finds no duplicate key.
        foreach (TFNormalBuff item in temp)
            RemoveBuff(item.skillBuff.buff_id);
        RemoveBuff(skillbuff.buff_id);
        AddBuff(skillbuff.buff_id);
    }

    public virtual bool IsHitTarget()
    {
        // The base defaults report no hit and no critical and add no buffs; both subclasses
        // override all three.
        return false;
    }

    public virtual bool IsCritical()
    {
        return false;
    }

    public virtual void CalculateSkillBuff()
    {

    }
}
#endregion

#region 英雄怪物受击
public class TFTCHeroHarmMonster : TFTCBaseHarmMonster
{
    private TFTCHero hero;

    public TFTCHeroHarmMonster(TFTCHero hero, TFMonster monster)
    {
        // SetSkillData runs here so the skill data and level match the clip playing now. When no
        // attack clip is playing, the previous skill is kept.
        this.hero = hero;
        this.monster = monster;
        hero.SetSkillData();
    }

    public override bool IsHitTarget()
    {
        XHTowerSkill heroSkillData = hero.heroSkillData;
        MonsterHitTarget(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
        // Damage and the multiplier term are computed only on a hit, so after a miss Z and W keep
        // their values from an earlier strike.
        if (TFGlobal.IsInRandomProbability(Y))
        {
            MonsterHramValue(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
            MonsterOneKill(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
            return true;
        }
        return false;
    }

    public override bool IsCritical()
    {
        XHTowerSkill heroSkillData = hero.heroSkillData;
        MonsterCriticalChance(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
        if (TFGlobal.IsInRandomProbability(X))
        {
            // A critical multiplies damage by 1 + W; with Z at 40 and W at 0.5 the result is 60.
            harmValue = Z * (1 + W);
            return true;
        }
        else
        {
            harmValue = Z;
            return false;
        }
    }

    public override void CalculateSkillBuff()
    {
        MonsterSkillBuff(hero.heroSkillData);
    }
}
#endregion

#region 大师怪物受击
/// <summary>
/// Same sequence as TFTCHeroHarmMonster, reading stats, ratios and skill data from a TFTCMaster.
/// </summary>
public class TFTCMasterHarmMonster : TFTCBaseHarmMonster
{
    private TFTCMaster hero;

    public TFTCMasterHarmMonster(TFTCMaster hero, TFMonster monster)
    {
        this.hero = hero;
        this.monster = monster;
        hero.SetSkillData();
    }

    public override bool IsHitTarget()
    {
        XHTowerSkill heroSkillData = hero.heroSkillData;
        MonsterHitTarget(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
        if (TFGlobal.IsInRandomProbability(Y))
        {
            MonsterHramValue(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
            MonsterOneKill(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
            return true;
        }
        return false;
    }

    public override bool IsCritical()
    {
        XHTowerSkill heroSkillData = hero.heroSkillData;
        MonsterCriticalChance(hero.tcpHeroData, hero.heroChangeRatio, heroSkillData, hero.CurrentSkillLevel);
        if (TFGlobal.IsInRandomProbability(X))
        {
            harmValue = Z * (1 + W);
            return true;
        }
        else
        {
            harmValue = Z;
            return false;
        }
    }

    public override void CalculateSkillBuff()
    {
        MonsterSkillBuff(hero.heroSkillData);
    }
}
#endregion
