/*
 * Deals one hit of the owning launcher's damage to each Monster-tagged collider that enters a
 * circular trigger, then destroys its object after lifeTime seconds; baseLaunch, lifeTime and
 * radius must be set before Start runs.
 */
using UnityEngine;

/// <summary>
/// 区域性持续伤害
/// </summary>
public class TFAreaHarm : MonoBehaviour
{
    public TFBaseLaunch baseLaunch;
    public float lifeTime;
    public float radius;

    void Start()
    {
        CircleCollider2D mCircleCollider = gameObject.AddComponent<CircleCollider2D>();
        mCircleCollider.radius = radius;
        mCircleCollider.isTrigger = true;

        // A Rigidbody2D is added so the trigger raises enter events, and zero gravity keeps the
        // area from falling.
        Rigidbody2D rig = gameObject.AddComponent<Rigidbody2D>();
        rig.gravityScale = 0;

        Destroy(gameObject, lifeTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Monster"))
        {
            TFMonster monster = other.GetComponent<TFMonster>();
            baseLaunch.CalculateHarmValue(monster);
        }
    }
}
