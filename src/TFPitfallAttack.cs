/*
 * Moves like TFMoveOrbit, but on arrival it adds a trigger circle of pitfallRadius, waits duration
 * seconds and then destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class TFPitfallAttack : TFMoveOrbit {

    [HideInInspector]
    public float pitfallRadius;

    [HideInInspector]
    public float duration;

    /// <summary>
    /// No base call here; the base's isArrive flag stops repeat arrivals while this component stays
    /// attached.
    /// </summary>
    protected override void ArrivePoint() {
        StartCoroutine(OpenPitfall());
    }

    /// <summary>
    /// Same setup as TFMoveOrbit.Move plus the pit radius and lifetime; isDestroySelf defaults to
    /// false here.
    /// </summary>
    public static void PitMove(GameObject target, Vector3 toPOs, OrbitType orbitType, 
        MoveCompleteCallback callback, Vector3 dirPoint, float pitfallRadius, 
        float duration, float moveSpeed = 4, bool isLookAt = true, bool isDestroySelf = false) {

        TFPitfallAttack myPit = target.AddComponent<TFPitfallAttack>();
        myPit.toPos = toPOs;
        myPit.orbitType = orbitType;
        myPit.moveCallback = callback;
        myPit.dirPoint = dirPoint;
        myPit.moveSpeed = moveSpeed;
        myPit.isLookAt = isLookAt;
        myPit.isDestroySelf = isDestroySelf;
        myPit.pitfallRadius = pitfallRadius;
        myPit.duration = duration;
    }

    IEnumerator OpenPitfall() {
        CircleCollider2D box2d = gameObject.AddComponent<CircleCollider2D>();
        box2d.radius = pitfallRadius;
        box2d.isTrigger = true;
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
}
