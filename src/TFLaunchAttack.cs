/*
 * Each launcher is a plain object: the caller fills its public fields, then calls LaunchWeapon
 * once. The base call creates the prefab instance at originPoint, and each subclass hands it to a
 * mover: TFMoveOrbit, TFPitfallAttack, TFRadarAttack, TFLineAttack or TFSpreadAttack. The multi
 * launchers fan out into one single launcher per target. The lightning and spread launchers append
 * their own handler to moveCallback before calling the base, so the mover receives the combined
 * delegate.
 */
using UnityEngine;

/// <summary>
/// The weapon field stays null until LaunchWeapon has run. Subclasses that read it must call the
/// base first.
/// </summary>
public abstract class TFBaseLaunchWeapon
{
    public GameObject pfbWeapon;
    public Vector3 originPoint;
    public GameObject weapon;
    /// <summary>
    /// This value is applied as the instance's localScale. The multi launchers do not copy it into
    /// their per-target launchers, so those projectiles keep the default of Vector3.one.
    /// </summary>
    public Vector3 scale = Vector3.one;

    public virtual void LaunchWeapon()
    {
        // Creates the instance at originPoint; subclasses call this first and then drive the
        // weapon.
        weapon = TFGlobal.InstantiateTarget(pfbWeapon, originPoint);
        weapon.transform.localScale = scale;
    }
}

/// <summary>
/// Every setting is passed to TFMoveOrbit.Move at launch time. Vectors are copied and delegates are
/// immutable, so changing these fields after LaunchWeapon does not affect the flight already
/// started.
/// </summary>
public class TFLaunchSingleWeapon : TFBaseLaunchWeapon
{
    public Vector3 atkPos;
    public TFMoveOrbit.OrbitType orbitType;
    public Vector3 controlPoint;
    public MoveCompleteCallback moveCallback;
    public float moveSpeed = 5f;
    public bool isLookAt = true;
    public bool isDestroySelf = true;

    public override void LaunchWeapon()
    {
        base.LaunchWeapon();
        TFMoveOrbit.Move(weapon, atkPos, orbitType, moveCallback, controlPoint, moveSpeed, isLookAt, isDestroySelf);
    }
}

public class TFLaunchFlowWeapon : TFBaseLaunchWeapon
{
    public Vector3 atkPos;
    public TFMoveOrbit.OrbitType orbitType;
    public Vector3 controlPoint;
    public MoveCompleteCallback moveCallback;
    public float moveSpeed = 5f;
    public bool isLookAt = true;
    public bool isDestroySelf = true;

    public override void LaunchWeapon()
    {
        base.LaunchWeapon();
        // The instance itself is not moved. Each direct child is driven to atkPos on its own, and
        // each child's mover receives the same moveCallback.
        int childCnt = weapon.transform.childCount;
        for (int i = 0; i < childCnt; i++)
        {
            GameObject child = weapon.transform.GetChild(i).gameObject;
            TFMoveOrbit.Move(child, atkPos, orbitType, moveCallback, controlPoint,moveSpeed, isLookAt,isDestroySelf);
        }
    }
}

public class TFLaunchPitfallWeapon : TFLaunchSingleWeapon
{
    public float pitfallRadius;
    public float duration;

    public override void LaunchWeapon()
    {
        // Must be set before base.LaunchWeapon, since that call passes isDestroySelf to the mover.
        isDestroySelf = false;
        base.LaunchWeapon();
        // By this point, base.LaunchWeapon has already passed the weapon to TFMoveOrbit.Move.
        // PitMove is then given the same instance, with isDestroySelf false.
        TFPitfallAttack.PitMove(weapon, atkPos, orbitType, moveCallback, controlPoint, pitfallRadius, duration, moveSpeed,isLookAt,isDestroySelf);
    }
}

public class TFLaunchMultiWeapon : TFBaseLaunchWeapon
{
    public Vector3[] atkPos;
    public TFMoveOrbit.OrbitType orbitType;
    public Vector3 controlPoint;
    public MoveCompleteCallback[] moveCallbacks;
    public float moveSpeed = 5f;
    public bool isLookAt = true;
    public bool isDestroySelf = true;

    /// <summary>
    /// base.LaunchWeapon is not called here, so this launcher's weapon field stays null. Each
    /// target gets its own instance through a separate single launcher.
    /// </summary>
    public override void LaunchWeapon()
    {
        // One projectile per target; moveCallbacks needs at least as many entries as atkPos.
        int arrCnt = atkPos.Length;
        for (int i = 0; i < arrCnt; i++)
        {
            TFLaunchSingleWeapon sigleWeapon = new TFLaunchSingleWeapon();
            sigleWeapon.pfbWeapon = pfbWeapon;
            sigleWeapon.originPoint = originPoint;
            sigleWeapon.atkPos = atkPos[i];
            sigleWeapon.orbitType = orbitType;
            sigleWeapon.controlPoint = controlPoint;
            sigleWeapon.moveCallback = moveCallbacks[i];
            sigleWeapon.moveSpeed = moveSpeed;
            sigleWeapon.isLookAt = isLookAt;
            sigleWeapon.isDestroySelf = isDestroySelf;
            sigleWeapon.LaunchWeapon();
        }
    }
}

public class TFLaunchRadarWeapon : TFBaseLaunchWeapon
{
    public float radarRadius = 2f;
    public float rotateSpeed = 100f;

    public override void LaunchWeapon()
    {
        base.LaunchWeapon();
        TFRadarAttack.Move(weapon, radarRadius, rotateSpeed);
    }
}

public class TFLaunchSingleLineWeapon : TFBaseLaunchWeapon
{
    public Transform atkTarget;
    public MoveCompleteCallback moveCallback;

    public override void LaunchWeapon()
    {
        base.LaunchWeapon();
        TFLineAttack.Move(weapon, atkTarget, moveCallback);
    }
}

public class TFLaunchMultiLineWeapon : TFBaseLaunchWeapon
{
    public Transform[] atkTarget;
    public MoveCompleteCallback[] moveCallbacks;
    
    /// <summary>
    /// Only the origin, target and callback are copied. The line mover takes no speed or orbit
    /// settings.
    /// </summary>
    public override void LaunchWeapon()
    {
        int arrCnt = atkTarget.Length;
        for (int i = 0; i < arrCnt; i++)
        {
            TFLaunchSingleLineWeapon sigleWeapon = new TFLaunchSingleLineWeapon();
            sigleWeapon.pfbWeapon = pfbWeapon;
            sigleWeapon.originPoint = originPoint;
            sigleWeapon.atkTarget = atkTarget[i];
            sigleWeapon.moveCallback = moveCallbacks[i];
            sigleWeapon.LaunchWeapon();
        }
    }
}

public class TFLaunchLightningWeapon : TFLaunchSingleWeapon
{
    public Transform[] atkTargets;
    public GameObject pfbWeaponLine;
    public MoveCompleteCallback[] connectCallbacks;
    /// <summary>
    /// This array is allocated only in ConnectLine and holds one segment fewer than there are
    /// targets.
    /// </summary>
    private Transform[] lineWeapon;
    private Vector3[] tempPos;
    public override void LaunchWeapon()
    {
        // Chain drawing is hooked onto the first hit, followed by the first target's callback.
        moveCallback += ConnectLine;
        if(connectCallbacks.Length > 0)
            moveCallback += connectCallbacks[0];
        base.LaunchWeapon();

        int arrCnt = atkTargets.Length;
        // Target positions are recorded after launch and become the chain's start points.
        tempPos = new Vector3[arrCnt];
        for (int i = 0; i < arrCnt; i++)
        {
            tempPos[i] = atkTargets[i].position;
        }
    }

    /// <summary>
    /// ConnectLine runs through moveCallback and reads tempPos, which LaunchWeapon fills after the
    /// launch call. For example, three targets give two segments, starting at tempPos[0] and
    /// tempPos[1].
    /// </summary>
    public void ConnectLine()
    {
        int arrCnt = atkTargets.Length;
        // A single target needs no connecting segments.
        if (arrCnt <= 1)
            return;
        lineWeapon = new Transform[arrCnt-1];
        for (int i = 0; i < arrCnt - 1; i++)
        {
            GameObject line = null;
            if (null != pfbWeaponLine)
            {
                line = TFGlobal.InstantiateTarget(pfbWeaponLine, tempPos[i]);
            }else
            {
                // With no line prefab, the segment is an empty object. TFLightningAttack moves it
                // onto its start point every frame.
                line = new GameObject();
            }
            // Segments start at zero length and are grown by TFLightningAttack.
            line.transform.localScale = new Vector3(0,1,1);
            lineWeapon[i] = line.transform;
        }

        // The driver component sits on the first segment; segments are destroyed when the chain
        // ends.
        TFLightningAttack.Move(lineWeapon[0].gameObject, atkTargets, lineWeapon, tempPos, connectCallbacks);
    }
}

/// <summary>
/// The area is created when the projectile's moveCallback runs, which happens after the base launch
/// has started the flight.
/// </summary>
public class TFLaunchSpreadWeapon : TFLaunchSingleWeapon
{
    public GameObject pfbWeaponSpread;
    public float spreadRadius;

    private Vector3 spreadPos;

    public override void LaunchWeapon()
    {
        moveCallback += SpreadArea;
        base.LaunchWeapon();
    }

    public void SpreadArea()
    {
        // atkPos is copied at callback time, so the area appears at the launch target, not at
        // wherever the projectile's instance ended up.
        spreadPos = atkPos;
        GameObject singleWeaon = TFGlobal.InstantiateTarget(pfbWeaponSpread, spreadPos);
        // Starts at zero size and grows to spreadRadius.
        singleWeaon.transform.localScale = new Vector3(0, 0, 0);
        TFSpreadAttack.Move(singleWeaon, spreadRadius);
    }
}
