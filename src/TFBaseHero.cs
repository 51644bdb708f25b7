/*
 * Shared base for battle characters. On Start it caches the transform and TFCharaData, scales the
 * object by scaleSize, and builds top, bottom and center anchor points that the collider setup
 * reads later. Subclasses set scaleSize before calling base Start, then add a trigger collider and
 * assign heroCtrl. heroCtrl is the animation controller that IsAction, CurrentHitId, the energy
 * logic and the win and idle methods all go through. Sprite parts are gathered lazily by
 * SetHeroDepth and reused for coloring.
 */
using System.Collections.Generic;
using UnityEngine;

public class TFBaseHero : MonoBehaviour
{
    protected Transform self;
    public Transform topPoint;
    public Transform centerPoint;
    public Transform bottomPoint;
    [HideInInspector]
    public float atkRadius;

    protected TFCharaData aniData;
    public TFBaseHeroCtrl heroCtrl;
    int maxAttackEnergy;
    public int MaxAttackEnergy { get { return maxAttackEnergy; } set { maxAttackEnergy = value; } }

    public float scaleSize = 1f;

    public int CurrentHitId { get { return GetCurrentHitId(); } }
    protected List<CharaPartSprite> lsCharaSpriteData = new List<CharaPartSprite>();
    protected bool isAction = true;
    public bool IsAction
    {
        get
        {
            return isAction;
        }
        set
        {
            isAction = value;
            // Pausing sets the controller speed to 0 and resuming sets it back to 1, so heroCtrl
            // must be assigned before this setter runs.
            if (isAction)
            {
                heroCtrl.SetSpeed(1f);
            }
            else
            {
                heroCtrl.SetSpeed(0f);
            }
        }
    }
    protected bool isEnableAttack = true;
    protected virtual void Start()
    {
        self = transform;
        aniData = gameObject.GetComponent<TFCharaData>();
        // Multiplies the existing scale, so a prefab at scale 1 with scaleSize 0.72 ends at 0.72.
        self.localScale *= scaleSize;
        GetPoint();
    }

    void GetPoint()
    {
        // Needs child objects named Top and Bottom. The center point is a new child placed at half
        // the Top-minus-Bottom offset; for example, Top y 2 and Bottom y 0 give y 1.
        topPoint = self.Find("Top").transform;
        bottomPoint = self.Find("Bottom").transform;
        centerPoint = TFGlobal.NewGameObject("centerPoint", transform).transform;
        centerPoint.localPosition = (topPoint.localPosition - bottomPoint.localPosition) * 0.5f;
    }

    private int GetCurrentHitId()
    {
        if (null == heroCtrl)
        {
            return -1;
        }
        string curClipName = heroCtrl.GetCurrentClipName();
        if (string.IsNullOrEmpty(curClipName))
        {
            return -1;
        }
        // Maps the playing clip to a hit id: attack1 to attack5 give 1 to 5, maxAttack gives 6,
        // and any other clip gives 0. A missing controller or an empty clip name gives -1.
        // Subclasses treat values above 0 as skill hits and 0 as the non-attack state.
        int curHitId = 0;
        switch (curClipName)
        {
            case "attack1":
                curHitId = 1;
                break;
            case "attack2":
                curHitId = 2;
                break;
            case "attack3":
                curHitId = 3;
                break;
            case "attack4":
                curHitId = 4;
                break;
            case "attack5":
                curHitId = 5;
                break;
            case "maxAttack":
                curHitId = 6;
                break;
        }
        return curHitId;

    }

    #region BoxCollider
    protected void SetTCBoxCollider()
    {
        // The collider sits on the scaled object, so the radius is divided by scaleSize to keep
        // atkRadius in world units: 2.5 at scale 0.72 becomes about 3.47 locally.
        float rate = 1f/scaleSize;
        CircleCollider2D cirloder = gameObject.AddComponent<CircleCollider2D>();
        cirloder.isTrigger = true;
        cirloder.radius = atkRadius * rate;
        cirloder.center = new Vector2(0, centerPoint.localPosition.y);

        // A Rigidbody2D with zero gravity lets the trigger raise OnTriggerEnter2D and
        // OnTriggerExit2D without the character falling.
        Rigidbody2D rig = cirloder.gameObject.AddComponent<Rigidbody2D>();
        rig.gravityScale = 0;
    }

    protected void SetPKBoxCollider()
    {
        BoxCollider2D boxloder = gameObject.AddComponent<BoxCollider2D>();
        boxloder.isTrigger = true;
        boxloder.size = aniData.charaArea;
        // Offsetting by half the height puts the box's bottom edge at the object's origin.
        boxloder.center = new Vector2(0, boxloder.size.y * 0.5f);
    }
    #endregion

    public void SetAttackActive(bool isEnable)
    {
        isEnableAttack = isEnable;
    }

    #region Depth
    static Dictionary<string, int> _dicPartSortOffset;
    /// <summary>
    /// 设置APCharacter中Sprite按Y轴行走的深度
    /// </summary>
    public void SetHeroDepth(Vector3 pos)
    {
        // Sprite parts are collected only on first use. SetCharacterColor works on this same
        // cached list, so it changes nothing until this method has run once.
        if (lsCharaSpriteData.Count <= 0)
        {
            lsCharaSpriteData = TFCharacter.GetCharaPartSpriteData(gameObject);

        }
        TFCharacter.SetSpriteDepth(lsCharaSpriteData, pos);
    }

    public void SetMaxHeroDepth()
    {
        SetHeroDepth(new Vector3(6, -6, 0));
    }
    #endregion

    #region Color
    public void SetCharacterColor(Color color)
    {
        foreach (CharaPartSprite charaSprite in lsCharaSpriteData)
        {
            charaSprite.charaSprite.color = color;
        }
    }
    #endregion

    protected void AddAttackEnergy(int value)
    {
        MaxAttackEnergy += value;
        // Once energy reaches 100, every further call asks for the max attack again until
        // ClearAttackEnergy sets it back to 0.
        if(maxAttackEnergy >= 100)
        {
            heroCtrl.PlayMaxAttack();
        }
    }

    public void ClearAttackEnergy()
    {
        MaxAttackEnergy = 0;
    }

    protected void TowardsAttackTarget(Transform target)
    {
        if(null == target)
        {
            return;
        }
        // Turns 180 degrees around Y when the target is to the left, and faces the default
        // direction otherwise.
        self.localEulerAngles = self.position.x > target.position.x ? new Vector3(0f, 180f, 0f) : new Vector3(0f, 0f, 0f);
    }
    
    public void PlayWinAnimation()
    {
        if (heroCtrl != null)
        {
            heroCtrl.PlayAnimation("win");
            // Dropping the controller after the final animation makes the subclass LateUpdate
            // checks skip further attacks and makes CurrentHitId return -1.
            heroCtrl = null;
        }
    }

    public void PlayIdleAnimation()
    {
        if (heroCtrl != null)
        {
            heroCtrl.PlayAnimation("idle");
            heroCtrl = null;
        }
    }
}
