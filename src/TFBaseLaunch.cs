/*
 * Base behaviour for skill launchers that turns per-frame FrameData into effects, camera shakes,
 * sounds and projectile launches. Spawned effects are anchored at the caster or at p0, turned
 * toward the weapon or a target, mirrored for facing, scaled, and recorded so ClearEffect can
 * destroy them together. Each launch helper builds a launcher object, picks the origin and orbit,
 * chains the hit callbacks and calls LaunchWeapon only once every field is set. p0 and p1 are
 * looked up on first use and cached for all helpers. The per-id virtual hooks are empty here and
 * are meant to be overridden.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFBaseLaunch : MonoBehaviour {

    /// <summary>
    /// Distance in world units that the direction-curve control point is pushed beyond p0, along
    /// the line from p0's parent to p0.
    /// </summary>
    protected const float launchDis = 0.8f;
    /// <summary>
    /// Effects spawned by SetPlayEffectData, kept for ClearEffect; entries whose objects were
    /// destroyed elsewhere compare equal to null and are pruned in SaveEffect.
    /// </summary>
    private List<GameObject> lsEffect = new List<GameObject>();
    protected Transform effectParent;
    /// <summary>
    /// Child transforms named p0 and p1 under this object, cached after the first lookup by any
    /// helper; p0 anchors effects and launch origins, and p1 with p0 gives the weapon direction.
    /// </summary>
    protected Transform p0;
    protected Transform p1;
    /// <summary>
    /// Multiplier applied in SetEffectDirection to effect scale, particle scale and the position
    /// offset.
    /// </summary>
    protected float scale;

    /// <summary>
    /// Hurt effects spawned by SetDamageEffectData are instantiated under this parent.
    /// </summary>
    protected void SetEffectParent(Transform parent)
    {
        effectParent = parent;
    }

    /// <summary>
    /// Destroys every tracked effect and empties the list, so a skill's remaining effects can be
    /// removed together.
    /// </summary>
    public void ClearEffect()
    {
        if (lsEffect.Count < 0)
            return;
        for (int i = 0; i < lsEffect.Count; i++)
        {
            Destroy(lsEffect[i]);
        }
        lsEffect.Clear();
    }

    protected void SaveEffect(GameObject effect)
    {
        // Walks backwards so RemoveAt does not shift entries not yet checked; Unity's overloaded
        // equality makes destroyed objects match null here.
        for (int i = lsEffect.Count - 1; i >= 0; i--)
        {
            if(null == lsEffect[i])
                lsEffect.RemoveAt(i);
        }
        // Keeps each effect in the list at most once even if it is saved twice.
        if(!lsEffect.Contains(effect))
            lsEffect.Add(effect);
    }

    /// <summary>
    /// Base answer is false; subclasses override this to decide whether the step with this id can
    /// launch.
    /// </summary>
    protected virtual bool isCanLaunch(int id)
    {
        return false;
    }

    protected void SetEffectDirection(GameObject effect, FrameData framedata)
    {
        if (null == framedata)
            return;

        // Facing comes from the local Y rotation: exactly 0 means facing right (1), and any other
        // value is treated as mirrored (-1).
        int isRightX = base.transform.localEulerAngles.y == 0 ? 1 : -1;
        // Only X of the offset is mirrored, e.g. offsetPos (0.5, 0.2, 0) facing left becomes
        // (-0.5, 0.2, 0), and with scale 2 the effect moves by (-1, 0.4, 0).
        Vector3 newoffsetPos = new Vector3(isRightX*framedata.offsetPos.x, framedata.offsetPos.y, framedata.offsetPos.z);
        ParticleSystem[] partSystems = effect.GetComponentsInChildren<ParticleSystem>(true);
        if (isRightX == -1)
        {
            // Mirroring turns the effect 180 degrees about Y while keeping its Z angle, flips each
            // particle texture horizontally (scale -1 with offset 1 keeps UVs in 0 to 1) and
            // negates the start rotation; inactive child systems are included.
            effect.transform.eulerAngles = new Vector3(0, 180, effect.transform.eulerAngles.z);
            foreach (ParticleSystem partSys in partSystems)
            {
                partSys.GetComponent<Renderer>().material.mainTextureScale = new Vector2(-1, 1);
                partSys.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(1, 0);
                partSys.startRotation *= -1;
            }
        }

        TFParticleScale pscale = effect.GetComponent<TFParticleScale>();

        if (null != pscale)
        {
            // Particle scale is multiplied by scale.x times scale, whereas localScale below is
            // assigned outright.
            pscale.particleScale *= framedata.scale.x*scale;
        }
        effect.transform.localScale = framedata.scale * scale;

        // The offset is added after the caller set the anchor, so it is relative to the caster or
        // p0, in world space.
        effect.transform.position += newoffsetPos * scale;
        // offsetAngle is added on top of any weapon-direction or look-at angle and the mirroring.
        effect.transform.localEulerAngles += framedata.offsetAngle;
    }

    /// <summary>
    /// Spawns the hurt prefab at the hit point plus hurtOffsetPos with Z scale fixed at 1; it is
    /// not added to the tracked list, so ClearEffect leaves it.
    /// </summary>
    protected void SetDamageEffectData(FrameData frameData, GameObject pfbTarget, Vector3 atkPos)
    {
        if (null == frameData)
            return;

        GameObject hurtEffect = TFGlobal.InstantiateTarget(pfbTarget, effectParent);
        hurtEffect.transform.position = atkPos + frameData.hurtOffsetPos;
        hurtEffect.transform.localScale = new Vector3(frameData.hurtScale.x, frameData.hurtScale.y, 1);
    }

    protected void SetPlayEffectData(FrameData frameData, GameObject effect, Vector3 targetPos)
    {
        if (null == frameData)
            return;

        // relativePos 0 anchors at the caster, 1 at p0; any other value leaves the effect where it
        // was instantiated.
        if (frameData.relativePos == 0)
            effect.transform.position = base.transform.position;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            effect.transform.position = p0.position;
            if (frameData.isFollowWeapon)
            {
                // With isFollowWeapon the effect becomes a child of p0 and moves with it;
                // SetEffectDirection still adds the offset afterwards.
                effect.transform.parent = p0.transform;
                effect.transform.localPosition = Vector3.zero;
            }
        }
        // A nonzero timeLife overrides the effect's lifetime, which needs a TFEffectAttribute
        // component on the prefab.
        if(frameData.timeLife != 0)
            effect.GetComponent<TFEffectAttribute>().lifeTime = frameData.timeLife;

        if (frameData.isWeaponDir)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            if (null == p1)
                p1 = TFGlobal.FindTransformInTargetChild(base.transform, "p1");
            Vector3 rot = effect.transform.eulerAngles;
            // Z angle comes from p1 and p0; when facing left it becomes 180 - z, e.g. 30 becomes
            // 150, and SetEffectDirection keeps this Z when it turns the effect about Y.
            rot.z = TFGlobal.GetTowardsAngle(p1.position, p0.position);
            rot.z = base.transform.localEulerAngles.y == 0 ? rot.z : 180 - rot.z;
            effect.transform.eulerAngles = rot;
        }

        if (frameData.isLookAt)
        {
            Vector3 tpos = targetPos;
            // Effects with a TFEffectMadCut component receive the target position instead of being
            // rotated toward it here.
            TFEffectMadCut frontforge = effect.GetComponent<TFEffectMadCut>();
            if(null == frontforge)
            {
                Vector3 rot = effect.transform.eulerAngles;
                rot.z = TFGlobal.GetTowardsAngle(effect.transform.position, tpos);
                rot.z = base.transform.localEulerAngles.y == 0 ? rot.z : 180 - rot.z;
                effect.transform.eulerAngles = rot;
            }else
            {
                frontforge.monsterPos = tpos;
            }
        }

        // Direction, scale and offset run after anchoring and rotation, and the effect is then
        // recorded for ClearEffect.
        SetEffectDirection(effect, frameData);

        SaveEffect(effect);
    }

    protected void SetShakeCameraData(FrameData frameData)
    {
        if (null == frameData)
            return;
        // offsetPos is reused as the shake parameters, with X truncated to an integer.
        TFShake.ShakeCamera(TFShake.ShakeDirection.Free, (int)frameData.offsetPos.x, frameData.offsetPos.y,frameData.offsetPos.z);
    }

    protected void SetPlayMusicData(FrameData frameData)
    {
        if (null == frameData)
            return;
        TFAudio.PlayAudio(ChannelType.Skill, frameData.effectAudioId);
    }

    protected void SetLaunchSingleWeaponData(FrameData frameData, GameObject pfbTarget, Vector3 atkPos, MoveCompleteCallback callback)
    {
        if (null == frameData)
            return;

        // Fields are filled first and LaunchWeapon is called last, once origin, orbit, callbacks
        // and speed are set.
        TFLaunchSingleWeapon launch = new TFLaunchSingleWeapon();
        launch.pfbWeapon = pfbTarget;
        // Origin is the caster or p0 plus offsetPos; for other relativePos values originPoint is
        // left unset.
        if (frameData.relativePos == 0)
            launch.originPoint = base.transform.position + frameData.offsetPos;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            launch.originPoint = p0.position + frameData.offsetPos;
        }

        // orbitIndex 0, 1 and 2 choose straight, free curve or direction curve; other values keep
        // the launcher's default orbit.
        if (frameData.orbitIndex == 0)
            launch.orbitType = TFMoveOrbit.OrbitType.Straight;
        else if (frameData.orbitIndex == 1)
            launch.orbitType = TFMoveOrbit.OrbitType.FreeCurve;
        else if (frameData.orbitIndex == 2)
        {
            // The direction curve bends outward along the parent-to-p0 direction, launchDis units
            // past p0. p0 is looked up here if it is not cached yet.
            launch.orbitType = TFMoveOrbit.OrbitType.DirectionCurve;
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            // E.g. p0's parent at (0,0,0) and p0 at (1,0,0) give direction (1,0,0) and control
            // point (1.8,0,0).
            Vector3 offsetdir = (p0.position - p0.parent.position).normalized;
            launch.controlPoint = p0.position + offsetdir * launchDis;
        }

        // Hit callbacks are chained as damage effect, hurt audio, then the caller's callback; a
        // multicast delegate runs them in the order added.
        if (frameData.isAddHurtEffect)
            launch.moveCallback += () => { CreateDamageEffect(atkPos, frameData); };

        if (frameData.isAddHurtAudio)
            launch.moveCallback += () => { TFAudio.PlayAudio(ChannelType.Skill, frameData.hurtAudioId); };

        if (callback != null)
            launch.moveCallback += callback;

        launch.atkPos = atkPos;
        launch.moveSpeed = frameData.moveSpeed;
        launch.isLookAt = frameData.isLookAt;
        launch.LaunchWeapon();
    }

    protected void SetLaunchMultiWeaponData(FrameData frameData, GameObject pfbTarget, Vector3[] atkPos, MoveCompleteCallback[] callback)
    {
        if (null == frameData)
            return;

        TFLaunchMultiWeapon launch = new TFLaunchMultiWeapon();
        launch.pfbWeapon = pfbTarget;
        if (frameData.relativePos == 0)
            launch.originPoint = base.transform.position + frameData.offsetPos;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            launch.originPoint = p0.position + frameData.offsetPos;
        }

        if (frameData.orbitIndex == 0)
            launch.orbitType = TFMoveOrbit.OrbitType.Straight;
        else if (frameData.orbitIndex == 1)
            launch.orbitType = TFMoveOrbit.OrbitType.FreeCurve;
        else if (frameData.orbitIndex == 2)
        {
            launch.orbitType = TFMoveOrbit.OrbitType.DirectionCurve;
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            Vector3 offsetdir = (p0.position - p0.parent.position).normalized;
            launch.controlPoint = p0.position + offsetdir * launchDis;
        }

        // One combined callback per entry of callback; atkPos needs at least as many entries, and
        // a slot stays null when no flag is set and the caller's entry is null.
        MoveCompleteCallback[] finnalcallback = new MoveCompleteCallback[callback.Length];
        for (int i = 0; i < finnalcallback.Length; i++)
        {
            if (frameData.isAddHurtEffect)
            {
                // Copying atkPos[i] into a local gives each lambda its own hit point; capturing i
                // would make every lambda read the value i holds after the loop.
                var atkpos = atkPos[i];
                finnalcallback[i] += () => CreateDamageEffect(atkpos, frameData);
            }

            if (frameData.isAddHurtAudio)
                finnalcallback[i] += () => TFAudio.PlayAudio(ChannelType.Skill, frameData.hurtAudioId);

            if (callback[i] != null)
                finnalcallback[i] += callback[i];
        }

        launch.atkPos = atkPos;
        launch.moveCallbacks = finnalcallback;
        launch.moveSpeed = frameData.moveSpeed;
        launch.isLookAt = frameData.isLookAt;
        launch.LaunchWeapon();
    }

    protected void SetLaunchFlowWeaponData(FrameData frameData, GameObject pfbTarget, Vector3 atkPos, MoveCompleteCallback callback)
    {
        if (null == frameData)
            return;

        TFLaunchFlowWeapon launch = new TFLaunchFlowWeapon();
        launch.pfbWeapon = pfbTarget;
        // Flow launches always use a straight orbit and ignore orbitIndex.
        launch.orbitType = TFMoveOrbit.OrbitType.Straight;

        if (frameData.relativePos == 0)
            launch.originPoint = base.transform.position + frameData.offsetPos;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            launch.originPoint = p0.position + frameData.offsetPos;
        }

        if (frameData.isAddHurtEffect)
            launch.moveCallback += () => { CreateDamageEffect(atkPos, frameData); };

        if (frameData.isAddHurtAudio)
            launch.moveCallback += () => { TFAudio.PlayAudio(ChannelType.Skill, frameData.hurtAudioId); };

        if (callback != null)
            launch.moveCallback += callback;

        launch.atkPos = atkPos;
        launch.moveSpeed = frameData.moveSpeed;
        launch.isLookAt = frameData.isLookAt;
        launch.LaunchWeapon();

        // Runs after LaunchWeapon because it reads launch.weapon; the weapon's Z angle is set from
        // atkPos and the origin point.
        float angle = TFGlobal.GetTowardsAngle(atkPos, launch.originPoint);
        launch.weapon.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    protected void SetLaunchSingleLineWeaponData(FrameData frameData, GameObject pfbTarget, Transform atkTrarget, MoveCompleteCallback callback)
    {
        if (null == frameData)
            return;

        TFLaunchSingleLineWeapon launch = new TFLaunchSingleLineWeapon();
        launch.pfbWeapon = pfbTarget;

        if (frameData.relativePos == 0)
            launch.originPoint = base.transform.position + frameData.offsetPos;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            launch.originPoint = p0.position + frameData.offsetPos;
        }

        // The lambda captures the transform and reads its position when the hit fires, so the
        // effect appears where the target is then.
        if (frameData.isAddHurtEffect)
            launch.moveCallback += () => { CreateDamageEffect(atkTrarget.position, frameData); };

        if (frameData.isAddHurtAudio)
            launch.moveCallback += () => { TFAudio.PlayAudio(ChannelType.Skill, frameData.hurtAudioId); };

        if (callback != null)
            launch.moveCallback += callback;

        launch.atkTarget = atkTrarget;
        launch.LaunchWeapon();
    }

    protected void SetLaunchLightningWeaponData(FrameData frameData, GameObject pfbTarget, Transform[] atkTargets, MoveCompleteCallback[] callback)
    {
        if (null == frameData)
            return;

        TFLaunchLightningWeapon launch = new TFLaunchLightningWeapon();
        launch.pfbWeapon = pfbTarget;
        if (frameData.relativePos == 0)
            launch.originPoint = base.transform.position + frameData.offsetPos;
        else if (frameData.relativePos == 1)
        {
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            launch.originPoint = p0.position + frameData.offsetPos;
        }

        if (frameData.orbitIndex == 0)
            launch.orbitType = TFMoveOrbit.OrbitType.Straight;
        else if (frameData.orbitIndex == 1)
            launch.orbitType = TFMoveOrbit.OrbitType.FreeCurve;
        else if (frameData.orbitIndex == 2)
        {
            launch.orbitType = TFMoveOrbit.OrbitType.DirectionCurve;
            if (null == p0)
                p0 = TFGlobal.FindTransformInTargetChild(base.transform, "p0");
            Vector3 offsetdir = (p0.position - p0.parent.position).normalized;
            launch.controlPoint = p0.position + offsetdir * launchDis;
        }

        MoveCompleteCallback[] finnalcallback = new MoveCompleteCallback[callback.Length];
        for (int i = 0; i < finnalcallback.Length; i++)
        {
            if (frameData.isAddHurtEffect)
            {
                // Each target's position is copied now, so the damage effect appears where that
                // target was at launch time.
                var atkpos = atkTargets[i].position;
                finnalcallback[i] += () => { CreateDamageEffect(atkpos, frameData); };
            }

            if (frameData.isAddHurtAudio)
                finnalcallback[i] += () => { TFAudio.PlayAudio(ChannelType.Skill, frameData.hurtAudioId); };

            if (callback[i] != null)
                finnalcallback[i] += callback[i];
        }

        // atkPos is the first target's position, so atkTargets must not be empty.
        launch.atkPos = atkTargets[0].position;
        launch.atkTargets = atkTargets;
        launch.connectCallbacks = finnalcallback;
        launch.moveSpeed = frameData.moveSpeed;
        launch.isLookAt = frameData.isLookAt;
        launch.LaunchWeapon();
    }

    /// <summary>
    /// Called from hit callbacks when isAddHurtEffect is set; the base does nothing, so subclasses
    /// supply the effect.
    /// </summary>
    protected virtual void CreateDamageEffect(Vector3 atkPos, FrameData frameData) { }

    public virtual void CalculateHarmValue(TFMonster monster) { }

    /// <summary>
    /// Per-step hooks keyed by id, all empty here; subclasses override the ones they need.
    /// </summary>
    protected virtual void PlayEffect(int id) { }

    protected virtual void PlayRemoteEffect(int id) { }

    protected virtual void ShakeCamera(int id) { }

    protected virtual void DamageMonsters(int id) { }

    protected virtual void PlayMusic(int id) { }

    protected virtual void LaunchSingleWeapon(int id) { }

    protected virtual void LaunchMultiWeapon(int id) { }

    protected virtual void LaunchFlowWeapon(int id) { }

    public virtual void ExecuteMasterEvnet1(int id) { }

    protected virtual void ExecuteMasterEvnet2(int id) { }

    protected virtual void ExecuteMasterEvnet3(int id) { }

    protected virtual void LaunchSingleLineWeapon(int id) { }

    protected virtual void LaunchLightningWeapon(int id) { }
}
