/*
 * Tower hero that attacks monsters entering its circular trigger. Start derives the attack radius,
 * adds the launch component and the trigger collider, and binds clip frame events once per hero
 * id. It then builds a TFMeleeComboCtrl whose normal-attack callback adds energy and turns the
 * hero, and whose max-attack callback clears energy. Trigger events keep lsAtkTarget in step with
 * the monsters in range, filtered by monster type and occupation. LateUpdate starts or stops
 * attacking based on that list.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class TFTCHero : TFBaseHero, IHeroAnimtor
{
    public TCHeroData tcpHeroData;
    protected TFTCHeroLaunch atkLaunch;
    public HeroChangeRatio heroChangeRatio;
    protected XHHeroXMLAttribute heroXmlData;
    public XHTowerSkill heroSkillData;
    public List<TFMonster> lsAtkTarget = new List<TFMonster>();
    int currentSkillLevel;
    public int CurrentSkillLevel { get { return currentSkillLevel; } }

    protected override void Start()
    {
        // Set before base.Start, which applies scaleSize to the transform.
        scaleSize = 0.72f;
        base.Start();
        heroChangeRatio = new HeroChangeRatio();
        heroXmlData = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(aniData.heroId);
        // The radius grows with rang and the table's int_rang, is clamped to 250..700, and is then
        // divided by 200, giving 1.25 to 3.5 world units; an unclamped 300 gives 1.5.
        atkRadius = (1f + tcpHeroData.rang * TFGameManager.instance.baseData.range_xi / TFGameManager.instance.baseData.rang_para) * heroXmlData.int_rang;
        atkRadius = Mathf.Clamp(atkRadius,250f,700f);
        atkRadius = atkRadius / 100f / 2f;

        atkLaunch = gameObject.AddComponent<TFTCHeroLaunch>();
        SetTCBoxCollider();
        SetHeroDepth(this.self.position);

        // The isBinding flag lives in the shared manager entry, so clip events are bound once per
        // hero id no matter how many instances start.
        if (TFTCManager.instance.dicHeroClipEvent.ContainsKey(aniData.heroId) && !TFTCManager.instance.dicHeroClipEvent[aniData.heroId].isBinding)
        {
            TFCharacter.SetHeroClipEvent(aniData.heroId, TFTCManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent, aniData.lsAnimationClip);
            TFTCManager.instance.dicHeroClipEvent[aniData.heroId].isBinding = true;
        }

        SetAnimatorControl();
    }

    void LateUpdate()
    {
        // Attacks run only in combat while the hero is active, attack is enabled and the
        // controller still exists.
        if (TFTCManager.instance.isCombatState && isAction && isEnableAttack && null != heroCtrl)
        {
            heroCtrl.CheckAnimation();
            if (lsAtkTarget.Count > 0)
            {
                CheckNullTarget();
                heroCtrl.StartAttack();
            }
            else
            {
                heroCtrl.StopAttack();
            }
        }
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            if (!lsAtkTarget.Contains(monster))
            {
                // Type 2 monsters are targeted only by occupations 2 and 5, and type 3 only by
                // occupations 3 and 4. Every other type is targeted by all occupations.
                if (monster.tcpMonsterData.monster_type == 2)//妖兽
                {
                    if (tcpHeroData.occur == 2 || tcpHeroData.occur == 5)  //物理克制妖兽
                    {
                        lsAtkTarget.Add(monster);
                    }
                }
                else if (monster.tcpMonsterData.monster_type == 3)   //魔族
                {
                    if (tcpHeroData.occur == 3 || tcpHeroData.occur == 4)//魔法克制魔族
                    {
                        lsAtkTarget.Add(monster);
                    }
                }
                else
                {
                    lsAtkTarget.Add(monster);
                }
            }
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if(other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            if (lsAtkTarget.Contains(monster))
                lsAtkTarget.Remove(monster);
        }
    }

    #region Animator
    /// <summary>
    /// 设置动画控制器
    /// </summary>
    public void SetAnimatorControl()
    {

        heroCtrl = new TFMeleeComboCtrl();

        heroCtrl.SetAnimator(gameObject.GetComponent<Animator>());

        heroCtrl.normalAttackCallback += new TFBaseHeroCtrl.TransitionAttackCallback(AttackTarget);
        heroCtrl.maxAttackCallback += new TFBaseHeroCtrl.TransitionAttackCallback(ClearAttackEnergy);
        // The max motion is the number of skill level entries minus one, so 6 entries give 5.
        int maxMotion = tcpHeroData.dicSkillLevel.Count -1;
        heroCtrl.SetMaxMotion(maxMotion);
        SetAttackInterval();
    }

    private void SetAttackInterval()
    {
        // Higher speed shortens the interval taken from the table's int_speed, and the result is
        // kept within 0 to 3.5.
        float attackinterval = (1 - tcpHeroData.speed * TFGameManager.instance.baseData.speed_xi / TFGameManager.instance.baseData.speed_para) * heroXmlData.int_speed;
        attackinterval = Mathf.Clamp(attackinterval, 0f, 3.5f);
        heroCtrl.SetAttackInterval(attackinterval);
    }
    #endregion

    public void SetSkillData()
    {
        // A hit id of 0 or -1 means no attack clip is playing, so the current skill, level and
        // interval are kept.
        if(CurrentHitId <= 0)
        {
            return;
        }
        currentSkillLevel = tcpHeroData.dicSkillLevel[CurrentHitId];
        // Skill levels are keyed by hit id while the tower skill list is zero-based, so hit id 1
        // reads index 0.
        int tempId = heroXmlData.heroTowerSkillList[CurrentHitId-1];
        XHTowerSkill originSkillData = XHHeroXMLDataManage.Instance.GetTowerSkillData(tempId);
        heroSkillData = originSkillData.Clone() as XHTowerSkill;
        SetAttackInterval();
    }

    public FrameData GetCurrentFrameData(int id)
    {
        if (null != heroCtrl)
        {
            string curClipName = heroCtrl.GetCurrentClipName();
            // Returns the frame event whose curFrameIndex equals id in the current clip's event
            // list. It returns null when the controller is gone, the clip has no events or no
            // frame matches. The manager must hold an entry for this hero id.
            if (TFTCManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent.ContainsKey(curClipName))
            {
                foreach (FrameData frame in TFTCManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent[curClipName])
                {
                    if (frame.curFrameIndex == id)
                        return frame;
                }
            }
        }
        return null;
    }

    public void CheckNullTarget()
    {
        for (int i = 0; i < lsAtkTarget.Count; i++)
        {
            if (null == lsAtkTarget[i])
                lsAtkTarget.RemoveAt(i);
        }
    }

    protected TFMonster FindBestAttackMonster()
    {
        TFMonster bestMonster = null;
        // Any angle up to 180 beats the starting 181, so the first non-null target always becomes
        // the pick. Null comes back only when the list holds no live target.
        float minAngle = 181f;
        for (int i = 0; i < lsAtkTarget.Count; i++)
        {
            if (null == lsAtkTarget[i])
                continue;

            float angle = TFGlobal.GetAngle(transform, lsAtkTarget[i].transform);

            // Targets to the left use 180 minus the angle, so the smallest value wins on either
            // side.
            angle = this.self.position.x > lsAtkTarget[i].transform.position.x ? 180 - angle : angle;
            if (angle < minAngle)
            {
                minAngle = angle;
                bestMonster = lsAtkTarget[i];
            }
        }
        return bestMonster;
    }

    private void AttackTarget()
    {
        // Energy is added on every normal-attack callback, even with no target in range. The hero
        // then turns to face the first live target in the list.
        AddAttackEnergy(heroXmlData.energy_arg);
        if (lsAtkTarget.Count < 0)
            return;
        for (int i = 0; i < lsAtkTarget.Count; i++)
        {
            if (null != lsAtkTarget[i])
            {
                TowardsAttackTarget(lsAtkTarget[i].transform);
                break;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
    }
}
