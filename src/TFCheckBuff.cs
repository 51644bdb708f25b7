/*
 * Builds a circular trigger sized by the skill data that attaches a TFBaseBuff to each
 * Monster-tagged collider entering it and calls RemoveBuffEffect when it leaves. The area lives
 * for buff_time seconds. When it is destroyed, it removes the effect and the component of every
 * buff it created. lsBaseBuff records those buffs so the area touches only buffs it added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 区域性buff
/// 
/// 主要用作英雄技能放出时在一定区域内产生buff效果，若有多个，必须数据里面配置的是不同buff
/// 
/// 使用时间：英雄放技能时
/// </summary>
public class TFCheckBuff : MonoBehaviour
{
    /// <summary>
    /// 技能配置数据
    /// </summary>
    public SkillBuff skillBuff;
    //区域buff自身则会掉血（一般掉血技能放出的时候配置在此量不为0，连接其他方式则无此量)
    public int reduceHp = 0;
    private List<TFBaseBuff> lsBaseBuff = new List<TFBaseBuff>();

    void Start()
    {
        CircleCollider2D mCircleCollider = gameObject.AddComponent<CircleCollider2D>();
        mCircleCollider.radius = skillBuff.effect_range;
        mCircleCollider.isTrigger = true;

        Rigidbody2D rig = gameObject.AddComponent<Rigidbody2D>();
        rig.gravityScale = 0;

        Destroy(gameObject, skillBuff.buff_time);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            AddBuff(monster);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            RemoveBuff(monster);
        }
    }

    /// <summary>
    /// 加入buff
    /// </summary>
    /// <param name="monster"></param>
    private void AddBuff(TFMonster monster)
    {
        // GetComponent also finds subclasses such as TFNormalBuff, so a monster already carrying
        // any buff gets none from this area.
        TFBaseBuff baseBuff = monster.gameObject.GetComponent<TFBaseBuff>();
        if (null != baseBuff)
        {
            return;
        }

        baseBuff = monster.gameObject.AddComponent<TFBaseBuff>();
        baseBuff.monster = monster;
        baseBuff.skillBuff = skillBuff;
        baseBuff.reduceHp = reduceHp;
        // Fields are assigned first because AddBuffEffect reads monster, skillBuff and reduceHp.
        baseBuff.AddBuffEffect();
        lsBaseBuff.Add(baseBuff);
    }

    private void RemoveBuff(TFMonster monster)
    {
        TFBaseBuff baseBuff = monster.gameObject.GetComponent<TFBaseBuff>();
        // The list check keeps this area from removing a buff that another area or source added.
        if (null != baseBuff && lsBaseBuff.Contains(baseBuff))
        {
            baseBuff.RemoveBuffEffect();
        }
    }

    private void OnDestroy()
    {
        foreach (TFBaseBuff baseBuff in lsBaseBuff)
        {
            // Entries compare as null once their component has been destroyed elsewhere, and those
            // are skipped.
            if (null != baseBuff)
            {
                baseBuff.RemoveBuffEffect();
                Destroy(baseBuff);
            }
        }
    }
}
