/*
 * Applies one skill buff to one monster: an optional visual placed at a configured anchor and
 * scaled to monster size, a movement speed multiplier, and a damage tick once per second. Callers
 * set monster, skillBuff and reduceHp, then call AddBuffEffect. RemoveBuffEffect destroys the
 * visual, calls SetOriginMoveSpeed and drops the buff id from the monster's buff dictionary.
 */
using System.Collections;
using UnityEngine;

public class TFBaseBuff : MonoBehaviour
{
    public TFMonster monster;

    //技能配置数据
    public SkillBuff skillBuff;

    public int reduceHp;

    GameObject buffEffect;

    public void AddBuffEffect()
    {
        if (TFTCManager.instance.dicPfbBuff.ContainsKey(skillBuff.hit_effectid))
        {
            buffEffect = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbBuff[skillBuff.hit_effectid], monster.transform);
            TFEffectAttribute effectAttribute = buffEffect.AddComponent<TFEffectAttribute>();
            effectAttribute.lifeTime = skillBuff.buff_time;
            // part 1, 2 and 3 select the top, center and bottom anchor; any other value keeps the
            // position the effect was instantiated at.
            if (skillBuff.part == 1)
            {
                buffEffect.transform.localPosition = monster.topPoint.localPosition;
            }
            else if (skillBuff.part == 2)
            {
                buffEffect.transform.localPosition = monster.centerPoint.localPosition;
            }
            if (skillBuff.part == 3)
            {
                buffEffect.transform.localPosition = monster.bottomPoint.localPosition;
            }

            // Effects that have TFParticleScale are scaled through it; otherwise the transform is
            // scaled in x and y only.
            float size = monster.tcpMonsterData.size;
            TFParticleScale scaleValue = buffEffect.GetComponent<TFParticleScale>();
            if (null != scaleValue)
            {
                scaleValue.particleScale = size;
            }
            else
            {
                buffEffect.transform.localScale = new Vector3(size, size, 1);
            }
        }
        // speed_para 1 leaves speed alone; for example move_speed 2 with speed_para 0.5 gives 1.
        if (skillBuff.speed_para != 1)
        {
            monster.MoveSpeed = monster.tcpMonsterData.move_speed * skillBuff.speed_para;
        }
        if (skillBuff.att_para != 0)
        {
            StartCoroutine(ReduceMonsterHp(monster));
        }
    }

    /// <summary>
    /// Loops until this component is destroyed, which stops its coroutines; for example reduceHp
    /// 100 and att_para 0.3 remove 30 per second, with the cast truncating and the first tick
    /// coming immediately.
    /// </summary>
    IEnumerator ReduceMonsterHp(TFMonster monster)
    {
        while (true)
        {
            int value = (int)(reduceHp * skillBuff.att_para);
            monster.ReduceBlood(value);
            yield return new WaitForSeconds(1);
        }
    }

    public void RemoveBuffEffect()
    {
        if (null != buffEffect)
        {
            Destroy(buffEffect);
        }
        // The speed reset and dictionary cleanup need both references, so the visual is destroyed
        // first either way.
        if (skillBuff == null || null == monster)
        {
            return;
        }
        monster.SetOriginMoveSpeed();
        if (monster.dicBuff.ContainsKey(skillBuff.buff_id))
        {
            monster.dicBuff.Remove(skillBuff.buff_id);
        }
    }
}
