/*
 * Runs a hero's big skill. Start freezes the game by setting Time.timeScale to 0 and spawns the
 * skill's intro effect, and Update, timing with unscaled time, restores the saved scale once that
 * effect's lifetime has passed. The cooldown phase then begins: presses on the box object spawn
 * the skill effect and area check at the touch point, while a sprite tween on the cd child runs
 * from 1 to 0 over the cooldown and then destroys this object and returns the master to idle. A
 * pointer is added when the guide is at wave 6.
 */
using UnityEngine;
using System.Collections;

public class TFBigSkill : MonoBehaviour 
{	
	public TFTCMaster master;
	
	public LoadCompleteCallback callback;

    public MasterMaxSkill maxSkill;

    public string skillName;

    private float skillTime;

    private GameObject Panel1;

    private float originTScale;

    private bool isStartLaunch = false;

    private GameObject box;

    private float originTime;

    private GameObject clickSign;

    /// <summary>
    /// Earliest unscaled time a press is accepted. It starts at 1, so presses in the first second
    /// of play are ignored, and each accepted press pushes it 0.5 seconds ahead.
    /// </summary>
    private float preClickTime = 1;
    
    void Start()
    {
        maxSkill = TFGameManager.instance.masterMaxSkill.dicSKill[master.tcpHeroData.heroId];
        originTScale = Time.timeScale;
		Panel1 = transform.Find ("panel1").gameObject;
        box = transform.Find("box").gameObject;
        CreateMaxAttackEffect();
        UIEventListener.Get(box).onPress = ReleaseBigSkill;
        // Unscaled time is used because the scaled clock stops once timeScale is set to 0 on the
        // next line.
        originTime = Time.unscaledTime;
        Time.timeScale = 0;
    }

    void CreateMaxAttackEffect()
    {        
        GameObject gbEffect = TFGlobal.InstantiateTarget(
            TFTCManager.instance.dicPfbEffect["master_Max" + master.tcpHeroData.heroId],
			TFTCManager.instance.EffectParent);
        skillTime = gbEffect.GetComponent<TFEffectAttribute>().lifeTime;
    }

    void Update()
    {
        if (!isStartLaunch)
        {
            if (Time.unscaledTime - originTime > skillTime)
            {
                Time.timeScale = originTScale;
                StartPlayCDTime();
                isStartLaunch = true;
            }
        }
    }

    void StartPlayCDTime()
    {
        Destroy(Panel1.gameObject);
		if (callback != null)
		{
			callback();
		}
        TFUITweenSprite tUitween = transform.Find("cd").gameObject.AddComponent<TFUITweenSprite>();
        tUitween.from = 1;
        tUitween.to = 0;
        tUitween.duration = maxSkill.big_cd_time;
        tUitween.SetOnFinished(delegate()
        {
            Destroy(gameObject);
            master.PlayIdle();
            if (null != clickSign)
            {
                Destroy(clickSign);
            }
        });
        master.SetSkillData();
        if (null != TFGuideManager.instance && TFGuideManager.guideWave == 6)
        {
            StartCoroutine(GuidePlayBigSkill6());
        }
    }

    void ReleaseBigSkill(GameObject target, bool isPress)
    {
        // Presses count only after Update has ended the intro and set isStartLaunch.
        if (isPress && isStartLaunch)
        {
            if (Time.unscaledTime > preClickTime)
            {
                Vector3 touchPos = TFGlobal.TouchPosToWorldPos();
                if (TFTCManager.instance.dicPfbEffect.ContainsKey(maxSkill.effect_name))
                {
                    GameObject gEffect = TFGlobal.InstantiateTarget(TFTCManager.instance.dicPfbEffect[maxSkill.effect_name],
                        TFTCManager.instance.EffectParent);

                    gEffect.transform.position = touchPos;
                    gEffect.GetComponent<TFEffectAttribute>().lifeTime = maxSkill.effect_time;
                }
                preClickTime = Time.unscaledTime + 0.5f;
                master.atkLaunch.CreateCheckAreaHarn(touchPos);
            }
        }
    }

    IEnumerator GuidePlayBigSkill6()
    {
        TFResources.Load("Guide/ClickSign", delegate(UnityEngine.Object target)
        {
            clickSign = TFGlobal.InstantiateUIObject(target, new Vector3(-230, 50), 1);
        }, true);
        // This line needs clickSign to have been assigned by the load callback before Load
        // returns.
        clickSign.transform.localPosition = new Vector3(-230, -70);
        yield return new WaitForSeconds(2);
        clickSign.transform.localPosition = new Vector3(-260, -150);
        yield return new WaitForSeconds(2);
        clickSign.transform.localPosition = new Vector3(-390, -210);
    }
}
