/*
 * Player-controlled master that walks to where the player presses and attacks monsters inside its
 * trigger circle. Start repeats the tower hero setup with a smaller radius range, attaches wing
 * and weapon visuals when equipped, and builds a TFMasterCtrl. It also subscribes CheckPressEvent
 * to UICamera.onPress, and OnDestroy removes that handler. Presses set touchPos and isMove. Each
 * LateUpdate first moves toward touchPos, then attacks in combat only while not moving.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class TFTCMaster : TFBaseHero,IHeroAnimtor
{
    public TCHeroData tcpHeroData;
    public TFTCMasterLaunch atkLaunch;
    public HeroChangeRatio heroChangeRatio;
    public XHHeroXMLAttribute heroXmlData;
    public XHTowerSkill heroSkillData;
    public List<TFMonster> lsAtkTarget = new List<TFMonster>();
    int currentSkillLevel;
    public int CurrentSkillLevel { get { return currentSkillLevel; } }

    private Vector3 touchPos;
    private bool isMove;
    private float moveSpeed = 1.5f;

    protected override void Start()
    {
        // Set before base.Start so the transform is scaled by it.
        scaleSize = 0.92f;
        base.Start();
        heroChangeRatio = new HeroChangeRatio();
        heroXmlData = XHMasterXmlDataManage.Instance.GetMasterDataById(aniData.heroId);
        // The radius is clamped to 150..320 and divided by 200, so the master reaches 0.75 to 1.6
        // world units. Unlike the tower hero, the formula has no range_xi factor.
        atkRadius = (1f+(float)tcpHeroData.rang/(float)TFGameManager.instance.baseData.rang_para) * heroXmlData.int_rang;
        atkRadius = Mathf.Clamp(atkRadius, 150f,320f);
        atkRadius = atkRadius / 100f / 2f;

        atkLaunch = gameObject.AddComponent<TFTCMasterLaunch>();


        SetTCBoxCollider();

        // A zero id skips the wing, and the weapon below follows the same rule.
        if(tcpHeroData.wingAttr.id != 0)
        {
            XHMasterWingInfo masterWingInfo = XHMasterXmlDataManage.Instance.GetMasterWingData(tcpHeroData.wingAttr.id, tcpHeroData.wingAttr.color);
            TFCharacter.SetMasterWing(gameObject, masterWingInfo.iconId);
        }
        if (tcpHeroData.weaponAttr.id != 0)
        {
            XHArtifact artifact = XHMasterXmlDataManage.Instance.GetArtifactByColorID(tcpHeroData.weaponAttr.color, tcpHeroData.weaponAttr.id);
            TFCharacter.SetMasterWeapon(tcpHeroData.heroId, gameObject, artifact.iconId);
        }

        if (TFTCManager.instance.dicHeroClipEvent.ContainsKey(aniData.heroId) && !TFTCManager.instance.dicHeroClipEvent[aniData.heroId].isBinding)
        {
            TFCharacter.SetHeroClipEvent(aniData.heroId, TFTCManager.instance.dicHeroClipEvent[aniData.heroId].dicMotionEvent, aniData.lsAnimationClip);
            TFTCManager.instance.dicHeroClipEvent[aniData.heroId].isBinding = true;
        }

        SetAnimatorControl();

        // Disables multi-touch for the whole app, not only for this object.
        Input.multiTouchEnabled = false;
        UICamera.onPress += CheckPressEvent;
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static UICamera event from calling into a destroyed master.
        UICamera.onPress -= CheckPressEvent;
    }

    void LateUpdate()
    {
        // Movement runs every frame, in or out of combat, before the attack checks.
        MoveToTarget();
        if (TFTCManager.instance.isCombatState && null != heroCtrl)
        {
            heroCtrl.CheckAnimation();
            if (!isMove)
            {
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
            else
            {
                // Walking always stops attacks, even with targets in range.
                heroCtrl.StopAttack();
            }
        }
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            // Unlike the tower hero, every monster is accepted regardless of type.
            if (!lsAtkTarget.Contains(monster))
            {
                lsAtkTarget.Add(monster);
            }
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Monster"))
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
        heroCtrl = new TFMasterCtrl();
        heroCtrl.SetAnimator(gameObject.GetComponent<Animator>());
        heroCtrl.normalAttackCallback += new TFBaseHeroCtrl.TransitionAttackCallback(AttackTarget);
        // The master gets a fixed max motion of 1 and no max-attack callback, so its controller
        // never calls ClearAttackEnergy.
        heroCtrl.SetMaxMotion(1);
        SetAttackInterval();
    }

    private void SetAttackInterval()
    {
        // There is no speed_xi factor here, and the interval is kept within 1 to 3.5.
        float attackinterval = (1 - tcpHeroData.speed / TFGameManager.instance.baseData.speed_para) * heroXmlData.int_speed;
        attackinterval = Mathf.Clamp(attackinterval, 1f, 3.5f);
        heroCtrl.SetAttackInterval(attackinterval);
    }
    #endregion

    public void SetSkillData()
    {
        if (CurrentHitId <= 0)
        {
            return;
        }
        currentSkillLevel = tcpHeroData.dicSkillLevel[CurrentHitId];
        int tempId = heroXmlData.heroTowerSkillList[CurrentHitId - 1];
        XHTowerSkill originSkillData = XHMasterXmlDataManage.Instance.GetMasterTowerSkillData(tempId);
        heroSkillData = originSkillData.Clone() as XHTowerSkill;
        SetAttackInterval();
    }

    public FrameData GetCurrentFrameData(int id)
    {
        if (null != heroCtrl)
        {
            string curClipName = heroCtrl.GetCurrentClipName();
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

    private void AttackTarget()
    {
        // Only the first entry is faced; a null first entry leaves the facing unchanged.
        if(lsAtkTarget.Count > 0)
        {
            if (null != lsAtkTarget[0])
            {
                TowardsAttackTarget(lsAtkTarget[0].transform);
            }
        }
    }

    private void CheckPressEvent(GameObject target, bool isPress)
    {
        // Presses within 0.5 units of the master are ignored. Over UI, a press counts only in
        // combat, on an object tagged Embattle, and while no skill is being selected. Any other
        // press starts a walk.
        if(isPress && Vector3.Distance(self.position, TFGlobal.TouchPosToWorldPos()) > 0.5f)
        {
            if (UICamera.isOverUI)
            {
                if (TFTCManager.instance.isCombatState 
                    && target.CompareTag("Embattle")
                    && !TFTCCombatPanel.instance.isSelectSkill)
                {
                    touchPos = TFGlobal.TouchPosToWorldPos();
                    isMove = true;
                }
            }
            else
            {
                touchPos = TFGlobal.TouchPosToWorldPos();
                isMove = true;
            }
        }
    }

    private void MoveToTarget()
    {
        // Walking advances only while the playing clip maps to hit id 0. Attack clips, maxAttack,
        // and a missing clip pause movement without clearing isMove.
        if (isMove && CurrentHitId == 0)
        {
            if (Vector3.Distance(self.position, touchPos) > 0.2f)
            {

                // Moves at most moveSpeed units per second, 1.5 by default, and faces the
                // direction of travel.
                self.position = Vector3.MoveTowards(self.position, touchPos, Time.deltaTime * moveSpeed);

                if (touchPos.x > self.position.x)
                {
                    self.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                }
                else
                {
                    self.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                }

                // Trigger 101 is set on every frame of the walk, and trigger 102 once on arrival
                // within 0.2 units.
                heroCtrl.SetTrigger(101);
            }
            else
            {
                isMove = false;
                heroCtrl.SetTrigger(102);
            }
            // Depth is refreshed from the new position so the sprites sort by Y while walking.
            SetHeroDepth(this.self.position);
        }
    }

    public void PlaySkill2()
    {
        // PlaySkill2 plays attack3 and PlaySkill3 plays attack2. Each skill method clears isMove
        // so the walk does not resume after the clip.
        heroCtrl.PlayAnimation("attack3");
        isMove = false;
    }

    public void PlaySkill3()
    {
        heroCtrl.PlayAnimation("attack2");
        isMove = false;
    }

    public void PlayMaxSkill()
    {
        heroCtrl.PlayAnimation("maxAttack");
        isMove = false;
    }

    public void PlayIdle()
    {
        // Unlike the skill methods, this leaves isMove as it is, so a pending walk resumes once
        // the clip maps to hit id 0.
        heroCtrl.PlayAnimation("idle");
    }

    void OnDrawGizmosSelected()
    {
    }
}
