/*
 * Destroys an effect object once a lifetime has passed, measured in unscaled time so it still runs
 * out while the time scale is slowed or paused. Two private helpers move the effect's sprite and
 * particle parts onto the Character sorting layer and then set their depth from its position. The
 * depth step needs the part lists that the first helper builds.
 */
using UnityEngine;
using System.Collections.Generic;

public class TFEffectAttribute : MonoBehaviour
{
    [HeaderAttribute("生命时长")]
    public float lifeTime;

    private float startTime;

    private List<CharaPartSprite> lsCharaSpriteData;

    private List<CharaPartParticle> lsCharaParticleData;

    void Awake()
    {
    }

	// Use this for initialization
	void Start ()
    {
        // A zero lifeTime counts as unset and falls back to 5 seconds.
        if (lifeTime == 0)
        {
            lifeTime = 5;
        }

        startTime = Time.unscaledTime;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.unscaledTime - startTime > lifeTime)
        {
            Destroy(gameObject);
        }
	}

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData()
    {
        lsCharaSpriteData = TFCharacter.GetCharaPartSpriteData(gameObject);
        lsCharaParticleData = TFCharacter.GetCharaPartParticleData(gameObject);

        foreach (CharaPartSprite charaSprite in lsCharaSpriteData)
        {
            charaSprite.charaSprite.sortingLayerName = "Character";
        }

        foreach (CharaPartParticle charaParticle in lsCharaParticleData)
        {
            charaParticle.charaParticle.sortingLayerName = "Character";
        }
    }

    /// <summary>
    /// 设置特效的深度
    /// </summary>
    void SetEffectDepth()
    {
        TFCharacter.SetSpriteDepth(lsCharaSpriteData, transform.position);
        TFCharacter.SetParticleDepth(lsCharaParticleData, transform.position);
    }
}
