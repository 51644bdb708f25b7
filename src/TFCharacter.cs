/*
 * Builds, layers and animates the 2D sprite characters, and parses their animation event data.
 * Characters are sorted by screen position: each renderer's own sortingOrder is recorded once as
 * its base, and later depth updates add a screen-derived offset scaled by depthInterval. Hero
 * previews for the UI are drawn by hidden orthographic cameras into render textures, all kept in
 * static fields. Wing prefabs load through TFResources callbacks, while weapon sprites are swapped
 * at once from the TableWeapon table. The file also holds a spline sampler for paths and a small
 * CSV splitter that drops the first and last lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TFCharacter
{
    /// <summary>
    /// 帧的时间
    /// </summary>
    public const float frameTime = 0.04f;  //25帧 帧率 具体需要通过帧率计算

    /// <summary>
    /// Multiplier on the screen depth, so one step of screen depth moves a whole character by 18
    /// sorting orders; a character's parts stay together only while their own base orders span less
    /// than this.
    /// </summary>
    public const int depthInterval = 18;

    /// <summary>
    /// The sortingOrder captured here becomes the fixed base that SetSpriteDepth adds to, so
    /// repeated depth updates never pile up offsets. Call it before any depth is applied.
    /// </summary>
    public static List<CharaPartSprite> GetCharaPartSpriteData(GameObject target)
    {
        List<CharaPartSprite> lsCharaSprite = new List<CharaPartSprite>();

        List<SpriteRenderer> lsSprites = TFGlobal.GetAllSprite(target);
        foreach (SpriteRenderer sprite in lsSprites)
        {
            CharaPartSprite charaSprite = new CharaPartSprite();
            charaSprite.charaSprite = sprite;
            charaSprite.originDepth = sprite.sortingOrder;

            lsCharaSprite.Add(charaSprite);
        }

        return lsCharaSprite;
    }

    /// <summary>
    /// Particle counterpart of GetCharaPartSpriteData, recording each TFParticleOrder's current
    /// sortingOrder as its base.
    /// </summary>
    public static List<CharaPartParticle> GetCharaPartParticleData(GameObject target)
    {
        List<CharaPartParticle> lsCharaEffect = new List<CharaPartParticle>();

        List<TFParticleOrder> lsSprites = TFGlobal.GetAllParticleSprite(target);
        foreach (TFParticleOrder sprite in lsSprites)
        {
            CharaPartParticle charaSprite = new CharaPartParticle();
            charaSprite.charaParticle = sprite;
            charaSprite.originDepth = sprite.sortingOrder;

            lsCharaEffect.Add(charaSprite);
        }

        return lsCharaEffect;
    }

    /// <summary>
    /// 根据屏幕坐标计算深度值
    /// </summary>
    public static int DepthByScreenPostion(Vector3 worldpos)
    {
        // The result grows to the right and toward the bottom of the screen, so lower characters
        // draw over higher ones.
        Vector3 screenpos = TFGlobal.WorldToScreenPos(worldpos);

        // x is truncated to an int and scaled by 0.2, and y is flipped against Screen.height. With
        // a screen position of (500, 300) on a 720-pixel-high screen, this gives 100 + 420 = 520.
        Vector2 verifiedPos = new Vector2((int)screenpos.x * 0.2f, (float)(Screen.height - (int)screenpos.y));
        return (int)(verifiedPos.x + verifiedPos.y);
    }

    /// <summary>
    /// Every part gets originDepth + depth * 18. A depth of 520 and a base of 3 give 9363, so part
    /// order within the character is kept.
    /// </summary>
    public static void SetSpriteDepth(List<CharaPartSprite> lsCharaSprite, Vector3 depthPos)
    {
        for (int i = 0; i < lsCharaSprite.Count; i++)
        {
            // Entries whose renderer has been destroyed since the snapshot are skipped rather than
            // throwing.
            if (null != lsCharaSprite[i].charaSprite)
            {
                lsCharaSprite[i].charaSprite.sortingOrder = lsCharaSprite[i].originDepth + DepthByScreenPostion(depthPos) * depthInterval;
            }
        }
    }

    public static void SetParticleDepth(List<CharaPartParticle> lsCharaEffect, Vector3 depthPos)
    {
        for (int i = 0; i < lsCharaEffect.Count; i++)
        {
            if (null != lsCharaEffect[i].charaParticle)
            {
                lsCharaEffect[i].charaParticle.sortingOrder = lsCharaEffect[i].originDepth + DepthByScreenPostion(depthPos) * depthInterval;
            }
        }
    }

    /// <summary>
    /// Only clips whose name is a key in dicMotionEvent get events; other clips are left as they
    /// are.
    /// </summary>
    public static void SetHeroClipEvent(int heroId, Dictionary<string, List<FrameData>> dicMotionEvent, List<AnimationClip> lsAnimationClip)
    {
        foreach (AnimationClip clip in lsAnimationClip)
        {
            if (dicMotionEvent.ContainsKey(clip.name))
            {
                SetClipEvent(clip, dicMotionEvent[clip.name]);
            }
        }
    }

    /// <summary>
    /// 设置动画剪辑的动画事件
    /// </summary>
    private static void SetClipEvent(AnimationClip clip, List<FrameData> lsFrameData)
    {
        // Each frame becomes one event at frameIndex * frameTime seconds, so frame 10 fires at 0.4
        // s. curFrameIndex reaches the handler as its int argument.
        foreach (FrameData data in lsFrameData)
        {
            AnimationEvent ae = new AnimationEvent();
            ae.time = data.frameIndex * frameTime;
            ae.functionName = data.functionName;
            ae.intParameter = data.curFrameIndex;

            clip.AddEvent(ae);
        }
    }

    /// <summary>
    /// Expects a JSON object whose "tcMotionEvent" entry maps each motion name to an array of frame
    /// objects. The result is keyed by that name, which SetHeroClipEvent matches against clip
    /// names.
    /// </summary>
    public static Dictionary<string, List<FrameData>> ExplainMotionEvent(string eventData)
    {
        Dictionary<string, List<FrameData>> dicMotionEvent = new Dictionary<string, List<FrameData>>();

        Dictionary<string, System.Object> dicData = Json.Deserialize(eventData) as Dictionary<string, System.Object>;

        // A missing "tcMotionEvent" key throws from the dictionary indexer, and a value that is
        // not an object leaves dicMotionName null.
        Dictionary<string, System.Object> dicMotionName = dicData["tcMotionEvent"] as Dictionary<string, System.Object>;
        foreach (string motionName in dicMotionName.Keys)
        {
            if (!dicMotionEvent.ContainsKey(motionName))
            {
                dicMotionEvent[motionName] = new List<FrameData>();
            }

            List<System.Object> lsFrameData = dicMotionName[motionName] as List<System.Object>;
            foreach (System.Object data in lsFrameData)
            {
                FrameData fData = ExplainFrameData(data);
                dicMotionEvent[motionName].Add(fData);
            }
        }

        return dicMotionEvent;
    }

    /// <summary>
    /// Every key read through the indexer without a ContainsKey check must be present, or a
    /// KeyNotFoundException is thrown. Only the audio group, offsetAngle and lineWeaponId are
    /// optional, and when absent those fields keep their defaults.
    /// </summary>
    public static FrameData ExplainFrameData(System.Object str)
    {
        FrameData data = new FrameData();
        Dictionary<string, System.Object> dicFrameData = str as Dictionary<string, System.Object>;

        data.curFrameIndex = System.Convert.ToInt32(dicFrameData["curFrameIndex"]);
        data.frameIndex = System.Convert.ToInt32(dicFrameData["frameIndex"]);
        data.functionName = System.Convert.ToString(dicFrameData["functionName"]);
        data.id = System.Convert.ToString(dicFrameData["id"]);
        // Vectors arrive as text. "(0.5, 1, 0)" loses its parentheses, splits on commas into
        // "0.5", " 1", " 0", and float.Parse accepts the leading spaces, giving (0.5, 1, 0).
        string tempstr = System.Convert.ToString(dicFrameData["offsetPos"]);
        tempstr = tempstr.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] nums = tempstr.Split(new char[] { ',' });
        data.offsetPos = new Vector3(float.Parse(nums[0]), float.Parse(nums[1]), float.Parse(nums[2]));
        data.orbitIndex = System.Convert.ToInt32(dicFrameData["orbitIndex"]);
        data.isLookAt = System.Convert.ToBoolean(dicFrameData["isLookAt"]);
        data.isWeaponDir = System.Convert.ToBoolean(dicFrameData["isWeaponDir"]);
        string tempstr1 = System.Convert.ToString(dicFrameData["scale"]);
        tempstr1 = tempstr1.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] nums1 = tempstr1.Split(new char[] { ',' });
        // Only the first two components are used for scale, so a three-part string still parses.
        data.scale = new Vector2(float.Parse(nums1[0]), float.Parse(nums1[1]));
        data.timeLife = System.Convert.ToSingle(dicFrameData["timeLife"]);
        data.moveSpeed = System.Convert.ToSingle(dicFrameData["moveSpeed"]);
        data.atkPoint = System.Convert.ToInt32(dicFrameData["atkPoint"]);
        data.isAddHurtEffect = System.Convert.ToBoolean(dicFrameData["isAddHurtEffect"]);
        data.hurtId = System.Convert.ToString(dicFrameData["hurtId"]);
        string tempstr3 = System.Convert.ToString(dicFrameData["hurtOffsetPos"]);
        tempstr3 = tempstr3.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] nums3 = tempstr3.Split(new char[] { ',' });
        data.hurtOffsetPos = new Vector3(float.Parse(nums3[0]), float.Parse(nums3[1]), float.Parse(nums3[2]));
        string tempstr2 = System.Convert.ToString(dicFrameData["hurtScale"]);
        tempstr2 = tempstr2.Replace("(", string.Empty).Replace(")", string.Empty);
        string[] nums2 = tempstr2.Split(new char[] { ',' });
        data.hurtScale = new Vector2(float.Parse(nums2[0]), float.Parse(nums2[1]));
        data.relativePos = System.Convert.ToInt32(dicFrameData["relativePos"]);
        data.isFollowWeapon = System.Convert.ToBoolean(dicFrameData["isFollowWeapon"]);
        // The presence of effectAudioId implies that isAddHurtAudio and hurtAudioId are present
        // too.
        if (dicFrameData.ContainsKey("effectAudioId"))
        {
            data.effectAudioId = System.Convert.ToString(dicFrameData["effectAudioId"]);
            data.isAddHurtAudio = System.Convert.ToBoolean(dicFrameData["isAddHurtAudio"]);
            data.hurtAudioId = System.Convert.ToString(dicFrameData["hurtAudioId"]);
        }
        if (dicFrameData.ContainsKey("offsetAngle"))
        {
            string tempstr4 = System.Convert.ToString(dicFrameData["offsetAngle"]);
            tempstr4 = tempstr4.Replace("(", string.Empty).Replace(")", string.Empty);
            string[] nums4 = tempstr4.Split(new char[] { ',' });
            data.offsetAngle = new Vector3(float.Parse(nums4[0]), float.Parse(nums4[1]), float.Parse(nums4[2]));
        }

        if (dicFrameData.ContainsKey("lineWeaponId"))
        {
            data.lineWeaponId = System.Convert.ToString(dicFrameData["lineWeaponId"]);
        }

        return data;
    }

    /// <summary>
    /// 创建可以被ui截图的objet
    /// </summary>
    public static TFTCHero CreateTCHero(UnityEngine.Object target, Transform parent, Vector3 pos)
    {
        // The instance is placed at pos under parent and given a TFTCHero component, which the
        // caller gets back.
        GameObject characterObj = TFGlobal.InstantiateTarget(target, parent, pos);
        TFTCHero tcTarget = characterObj.AddComponent<TFTCHero>();
        return tcTarget;
    }

    /// <summary>
    /// Single shared preview: one camera, render texture and hero reused by every SetHeroUITexture
    /// call.
    /// </summary>
    private static HeroUITexture heroUITexture = new HeroUITexture();
    public static void SetHeroUITexture(UITexture uiTexture, int heroId, int size = 218, bool isPlayAudio = true, string wingId = "", string weaponId = "")
    {
        LoaderInfo.CallBack loaderInfo = delegate(UnityEngine.Object target)
        {
            // The camera and texture are created only on the first load, so the size argument of
            // later calls is ignored until ClearHeroUITexture resets the camera.
            if (null == heroUITexture.camera)
            {
                heroUITexture.renderTexture = CreateRenderTexture(size);
                heroUITexture.camera = CreateRenderTextureCamera(new Vector3(5f, 5f, 0f), heroUITexture.renderTexture);
            }

            // The old hero is removed before the null check, so a failed load leaves the texture
            // showing no hero.
            if (null != heroUITexture.uiHero)
            {
                UnityEngine.Object.Destroy(heroUITexture.uiHero);
            }
            if (null == target)
            {
                return;
            }
            heroUITexture.uiHero = CreateHero(target, heroUITexture.camera.transform.parent);
            heroUITexture.camera.enabled = true;
            heroUITexture.heroId = heroId;
            uiTexture.mainTexture = heroUITexture.renderTexture;
            uiTexture.SetDimensions(heroUITexture.renderTexture.width, heroUITexture.renderTexture.height);

            // Only ids above 5000 get the wing and weapon setup; other heroes show their prefab as
            // loaded.
            if (heroId > 5000)
            {
                SetMasterWingUITexture(heroUITexture, wingId);
                SetMasterWeaponUITexture(heroUITexture, weaponId);
            }

            if (isPlayAudio)
            {
                TFAudio.PlayAudio(ChannelType.UI, "Hero/" + heroId, 1, false, false);
            }
        };

        // All setup happens in the callback handed to the loader, so the texture is filled only
        // once it runs.
        TFResources.LoadCharacter("Hero/" + heroId, loaderInfo, false);
    }

    private static void SetMasterWingUITexture(HeroUITexture heroUITexture, string wingId)
    {
        // "0_0" returns before any load, so the current wing, if any, stays in place.
        if (wingId == "0_0")
        {
            return;
        }

        LoaderInfo.CallBack callback = delegate(UnityEngine.Object target)
        {
            // Replaces any earlier wing on this preview before attaching the new one.
            if (null != heroUITexture.uiWing)
            {
                UnityEngine.Object.Destroy(heroUITexture.uiWing);
            }
            if (null == target)
            {
                return;
            }

            GameObject wing = UnityEngine.Object.Instantiate(target) as GameObject;
            wing.transform.parent = heroUITexture.uiHero.transform.Find("Hip/spine/body/wing").transform;
            wing.transform.localPosition = Vector3.zero;
            heroUITexture.uiWing = wing;

            // The wing's orders are derived from the head's first child sprite. The prefab must
            // have the Hip/spine/head and Hip/spine/body/wing paths, or Find returns null and this
            // throws.
            int headOriginValue = heroUITexture.uiHero.transform.Find("Hip/spine/head").GetChild(0).GetComponent<SpriteRenderer>().sortingOrder;
            SetMasterWingDepth(wing, headOriginValue);
        };

        TFResources.LoadCharacter("Wing/" + wingId, callback, false);
    }

    private static void SetMasterWeaponUITexture(HeroUITexture heroUITexture, string weaponId)
    {
        // An empty id defaults to "<heroId>_1", so variant 1 is used.
        if (string.IsNullOrEmpty(weaponId))
        {
            weaponId = (heroUITexture.heroId.ToString() + "_" + 1);
        }

        List<SpriteRenderer> weaponList0 = GetWeaponSprite(TFGlobal.FindTransformInTargetChild(heroUITexture.uiHero.transform, "weapon_empty"));
        List<SpriteRenderer> weaponList1 = GetWeaponSprite(TFGlobal.FindTransformInTargetChild(heroUITexture.uiHero.transform, "weapon_empty_B"));

        // Heroes with no table entry keep their prefab's weapon sprites untouched.
        if (Singleton<TableWeapon>.instance.dicMasterWeaponSprite.ContainsKey(heroUITexture.heroId))
        {
            for (int i = 0; i < weaponList0.Count; i++)
            {
                // The key is the part after the first underscore plus the renderer name without
                // its first character. For "50001_3" and renderer "1_weapon2" this gives
                // "3_weapon2".
                string temp = weaponId.Split('_')[1] + weaponList0[i].gameObject.name.Substring(1);
                if (Singleton<TableWeapon>.instance.dicMasterWeaponSprite[heroUITexture.heroId].ContainsKey(temp))
                {
                    weaponList0[i].sprite = Singleton<TableWeapon>.instance.dicMasterWeaponSprite[heroUITexture.heroId][temp];
                    weaponList1[i].sprite = Singleton<TableWeapon>.instance.dicMasterWeaponSprite[heroUITexture.heroId][temp];
                }
                else
                {
                    // A variant lacking this piece hides it on both weapon sets by clearing the
                    // sprite.
                    weaponList0[i].sprite = null;
                    weaponList1[i].sprite = null;
                }
            }
        }
    }

    /// <summary>
    /// 主公切换翅膀
    /// </summary>
    public void ChangeMasterWingUITexture(string wingId)
    {
        // These are instance methods but act on the shared static preview, so any TFCharacter
        // instance changes the same hero.
        if (heroUITexture == null)
        {
            return;
        }
        SetMasterWingUITexture(heroUITexture, wingId);
    }

    /// <summary>
    /// 主公切换武器
    /// </summary>
    public void ChangeMasterWeaponUITexture(string weponId)
    {
        if (heroUITexture == null)
        {
            return;
        }
        SetMasterWeaponUITexture(heroUITexture, weponId);
    }

    public static void ClearHeroUITexture()
    {
        // Destroying the camera's parent also removes the hero and its wing, because CreateHero
        // parents the hero under that same root.
        if (null != heroUITexture.camera)
        {
            UnityEngine.Object.Destroy(heroUITexture.camera.transform.parent.gameObject);
            heroUITexture.camera = null;
            heroUITexture.uiHero = null;
            heroUITexture.renderTexture = null;
        }
    }

    /// <summary>
    /// One entry per PK preview, each with its own camera and texture, released together by
    /// ClearPKMasterUITexture.
    /// </summary>
    private static List<HeroUITexture> lsPKMasterUITexture = new List<HeroUITexture>();
    public static void SetPKMasterUITexture(UITexture uiTexture, int heroId, string wingId = "", string weaponId = "", int size = 218)
    {
        LoaderInfo.CallBack loaderInfo = delegate(UnityEngine.Object target)
        {
            HeroUITexture heroUITexture = new HeroUITexture();
            lsPKMasterUITexture.Add(heroUITexture);

            heroUITexture.renderTexture = CreateRenderTexture(size);
            // The count is taken after the Add, so the first camera root sits at x = 40, the next
            // at 60, and so on. This keeps each camera's view apart from the others.
            heroUITexture.camera = CreateRenderTextureCamera(new Vector3(20 * (1 + lsPKMasterUITexture.Count), 20f, 0f), heroUITexture.renderTexture);

            // The entry and its camera are kept even when loading fails, so the clear call still
            // destroys them.
            if (null == target)
            {
                return;
            }
            heroUITexture.uiHero = CreateHero(target, heroUITexture.camera.transform.parent);
            heroUITexture.heroId = heroId;
            heroUITexture.camera.enabled = true;
            uiTexture.mainTexture = heroUITexture.renderTexture;
            uiTexture.SetDimensions(heroUITexture.renderTexture.width, heroUITexture.renderTexture.height);

            // Unlike the single preview, the wing and weapon are applied here whatever the hero
            // id.
            SetMasterWingUITexture(heroUITexture, wingId);
            SetMasterWeaponUITexture(heroUITexture, weaponId);
        };

        TFResources.LoadCharacter("Hero/" + heroId, loaderInfo, false);
    }

    public static void ClearPKMasterUITexture()
    {
        // Each root holds its camera and hero, so one Destroy per entry removes both before the
        // list is emptied.
        foreach (HeroUITexture heroUITexture in lsPKMasterUITexture)
        {
            if (null != heroUITexture.camera)
            {
                UnityEngine.Object.Destroy(heroUITexture.camera.transform.parent.gameObject);
                heroUITexture.camera = null;
                heroUITexture.uiHero = null;
                heroUITexture.renderTexture = null;
            }
        }

        lsPKMasterUITexture.Clear();
    }

    private static Camera CreateRenderTextureCamera(Vector3 pos, RenderTexture renderTexture)
    {
        // The root is hidden from the hierarchy. The camera and the preview hero both hang under
        // it, which lets a single Destroy remove everything.
        GameObject go = new GameObject("HeroTexture");
        go.hideFlags = HideFlags.HideInHierarchy;
        go.transform.position = pos;

        Camera heroCamera = new GameObject("Camera").AddComponent<Camera>();
        heroCamera.transform.parent = go.transform;
        // The camera sits 1 unit above the root and the hero sits at local z = 1. With clip planes
        // at -2 and 2 and an orthographic half-height of 1.4, a view 2.8 units tall frames the
        // figure.
        heroCamera.transform.localPosition = new Vector3(0, 1f, 0);
        // Clearing to a transparent colour on a texture with alpha lets the hero sit on the UI background.
        heroCamera.clearFlags = CameraClearFlags.SolidColor;
        heroCamera.cullingMask = 1 << LayerMask.NameToLayer("Default");
        heroCamera.backgroundColor = Color.clear;
        heroCamera.isOrthoGraphic = true;
        heroCamera.orthographicSize = 1.4f;
        heroCamera.nearClipPlane = -2f;
        heroCamera.farClipPlane = 2f;
        // The camera starts disabled; the load callbacks enable it only after a hero is attached.
        heroCamera.enabled = false;
        heroCamera.targetTexture = renderTexture;

        return heroCamera;
    }

    private static RenderTexture CreateRenderTexture(int size)
    {
        // A square ARGB32 texture keeps alpha, so the transparent clear colour shows through in
        // the UI.
        RenderTexture renderTexture = new RenderTexture(size, size, 1);
        renderTexture.format = RenderTextureFormat.ARGB32;

        return renderTexture;
    }

    private static GameObject CreateHero(UnityEngine.Object target, Transform parent)
    {
        // The prefab must instantiate as a GameObject; it is then placed at local z = 1 under the
        // camera root.
        GameObject uiHero = UnityEngine.Object.Instantiate(target) as GameObject;
        uiHero.transform.parent = parent;
        uiHero.transform.localPosition = new Vector3(0f, 0f, 1f);
        return uiHero;
    }

    /// <summary>
    /// 主公UI形象
    /// </summary>
    private static GameObject masterHero;
    /// <summary>
    /// Keeps one master figure in a static field, replacing the previous one on each completed
    /// load. Wing and weapon default to the given ids when the caller passes none.
    /// </summary>
    public static void CreateMasterHero(int heroId, Transform parent, Vector3 pos, string wingId = "70001_1", string weaponId = "50001_3")
    {
        LoaderInfo.CallBack callback = delegate(UnityEngine.Object target)
        {
            if (null != masterHero)
            {
                UnityEngine.Object.Destroy(masterHero);
            }
            if (null == target)
            {
                return;
            }
            masterHero = UnityEngine.Object.Instantiate(target) as GameObject;
            masterHero.transform.parent = parent;
            masterHero.transform.localPosition = pos;

            SetMasterWing(masterHero, wingId);
            SetMasterWeapon(heroId, masterHero, weaponId);
        };

        TFResources.LoadCharacter("Hero/" + heroId, callback, false);
    }

    public static void ClearMasterHero()
    {
        if (null != masterHero)
        {
            UnityEngine.Object.Destroy(masterHero);
        }
    }

    private static void SetMasterWingDepth(GameObject target, int originValue)
    {
        List<CharaPartSprite> lsWing = GetCharaPartSpriteData(target);
        for (int i = 0; i < lsWing.Count; i++)
        {
            // Each wing part is placed relative to the head. With a head order of 100 and a wing
            // part base of 5, the part gets 100 - 36 + 5 = 69 and draws behind the head.
            lsWing[i].charaSprite.sortingOrder = originValue - 36 + lsWing[i].originDepth;
        }
    }

    private static List<SpriteRenderer> GetWeaponSprite(Transform parent)
    {
        // The fixed order lets index i refer to the same piece in both the weapon_empty and
        // weapon_empty_B lists.
        List<string> weaponName = new List<string>() { "1_weapon", "1_weapon2", "1_weapon3" };
        List<SpriteRenderer> weaponList = new List<SpriteRenderer>();
        foreach (string name in weaponName)
        {
            SpriteRenderer spriteRenderer = TFGlobal.FindTransformInTargetChild(parent, name).GetComponent<SpriteRenderer>();
            weaponList.Add(spriteRenderer);
        }
        return weaponList;
    }

    /// <summary>
    /// 设置翅膀信息
    /// </summary>
    public static void SetMasterWing(GameObject master, string wingId)
    {
        if (wingId == "0_0")
        {
            return;
        }

        LoaderInfo.CallBack callback = delegate(UnityEngine.Object target)
        {
            if (null == target)
            {
                return;
            }

            GameObject wing = UnityEngine.Object.Instantiate(target) as GameObject;
            // Same attachment as the preview wing, but the wing is not tracked, so earlier wings
            // on this master are not removed.
            wing.transform.parent = master.transform.Find("Hip/spine/body/wing").transform;
            wing.transform.localPosition = Vector3.zero;

            int headOriginValue = master.transform.Find("Hip/spine/head").GetChild(0).GetComponent<SpriteRenderer>().sortingOrder;
            SetMasterWingDepth(wing, headOriginValue);

            // The wing controller receives the master's Animator, which ties the wing to the
            // hero's animation.
            TFWingCtrl wingCtrl = wing.AddComponent<TFWingCtrl>();
            wingCtrl.heroAnimator = master.GetComponent<Animator>();
        };

        TFResources.LoadCharacter("Wing/" + wingId, callback, false);
    }

    /// <summary>
    /// 设置武器信息
    /// </summary>
    public static void SetMasterWeapon(int masterId, GameObject master, string weponId)
    {
        if (string.IsNullOrEmpty(weponId))
        {
            weponId = (masterId.ToString() + "_" + 1);
        }

        // The weapon swap runs at once, while the wing arrives later through its load callback.
        List<SpriteRenderer> weaponList0 = GetWeaponSprite(TFGlobal.FindTransformInTargetChild(master.transform, "weapon_empty"));
        List<SpriteRenderer> weaponList1 = GetWeaponSprite(TFGlobal.FindTransformInTargetChild(master.transform, "weapon_empty_B"));

        if (Singleton<TableWeapon>.instance.dicMasterWeaponSprite.ContainsKey(masterId))
        {
            for (int i = 0; i < weaponList0.Count; i++)
            {
                string temp = weponId.Split('_')[1] + weaponList0[i].gameObject.name.Substring(1);
                if (Singleton<TableWeapon>.instance.dicMasterWeaponSprite[masterId].ContainsKey(temp))
                {
                    weaponList0[i].sprite = Singleton<TableWeapon>.instance.dicMasterWeaponSprite[masterId][temp];
                    weaponList1[i].sprite = Singleton<TableWeapon>.instance.dicMasterWeaponSprite[masterId][temp];
                }
                else
                {
                    weaponList0[i].sprite = null;
                    weaponList1[i].sprite = null;
                }
            }
        }
    }

    public static GameObject CreateHeroSign(GameObject hero, Texture2D texture)
    {
        GameObject sign = new GameObject("sign");
        sign.transform.parent = hero.transform.parent;
        // The sign takes the hero's parent and position but is not a child of the hero, so it
        // stays put when the hero moves.
        sign.transform.position = hero.transform.position;
        sign.transform.localScale = Vector3.one;

        SpriteRenderer signRenderer = sign.AddComponent<SpriteRenderer>();
        signRenderer.sortingLayerName = "Default";
        signRenderer.sortingOrder = DepthByScreenPostion(sign.transform.position);
        // The sprite covers the whole texture with a centred pivot.
        Sprite tempSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        signRenderer.sprite = tempSprite;
        // The final sortingOrder is -3, a fixed value, which puts the sign below characters sorted
        // by screen position.
        signRenderer.sortingOrder = -3;
        return sign;
    }

    /// <summary>
    /// 根据颜色id返回品质，1：白 2：绿 3：蓝 4：紫 5：橙，小于1返回0
    /// </summary>
    public static int GetSpriteColor(int color)
    {
        // Ranges map to tiers: 1 gives 1, 2–3 give 2, 4–6 give 3, 7–10 give 4, anything above 10
        // gives 5, and values below 1 give 0. For example, 8 gives 4 and 11 gives 5.
        if (color == 1)
        {
            return 1;
        }
        if (color >= 2 && color <= 3)
        {
            return 2;
        }
        if (color >= 4 && color <= 6)
        {
            return 3;
        }
        if (color >= 7 && color <= 10)
        {
            return 4;
        }
        if (color >= 1)
        {
            return 5;
        }
        return 0;
    }

    /// <summary>
    /// 创建pk英雄
    /// </summary>
    public static TFPKHero CreatePKHero(UnityEngine.Object pfbHero, Transform parent, PKHeroData heroData, int orient)
    {
        GameObject characterObj = TFGlobal.InstantiateTarget(pfbHero, parent);
        TFPKHero gameTarget = characterObj.AddComponent<TFPKHero>();
        gameTarget.tcpHeroData = heroData;
        gameTarget.orient = orient;
        // An orient of 1 keeps the prefab's facing; any other value turns it 180° around Y to face
        // the other way.
        gameTarget.transform.localEulerAngles = orient == 1 ? Vector3.zero : new Vector3(0f, 180f, 0f);

        return gameTarget;
    }

    /// <summary>
    /// 创建主公pk英雄
    /// </summary>
    public static TFPKMaster CreatePKMasterHero(UnityEngine.Object pfbHero, Transform parent, PKMasterData masterData, int orient)
    {
        GameObject characterObj = TFGlobal.InstantiateTarget(pfbHero, parent);
        TFPKMaster gameTarget = characterObj.AddComponent<TFPKMaster>();
        gameTarget.tcpHeroData = masterData;
        gameTarget.orient = orient;
        // Same facing rule as CreatePKHero.
        gameTarget.transform.localEulerAngles = orient == 1 ? Vector3.zero : new Vector3(0f, 180f, 0f);

        return gameTarget;
    }

    public static void SetCharacterAlpha(GameObject target, float alphaValue)
    {
        List<SpriteRenderer> lsSprite = TFGlobal.GetAllSprite(target);

        foreach (SpriteRenderer sprite in lsSprite)
        {
            // Only alpha changes; each renderer keeps its own RGB tint.
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alphaValue);
        }
    }
}

/// <summary>
/// 贝塞尔曲线 
/// </summary>
public class CurveBezier
{
    /// <summary>
    /// Samples per input point: a path of n points yields n * 4 samples after the start point.
    /// </summary>
    int bezierPoint = 4;    //每段路径分割的点数

    Vector3[] path;
    Vector3[] tempPoints;
    int pointCount;
    public Vector3[] pointPos;

    /// <summary>
    /// Sampling runs in the constructor. pointPos holds pointCount + 1 positions, starting exactly
    /// at the first path point; a 3-point path gives 13 positions.
    /// </summary>
    public CurveBezier(Vector3[] pathPoints)
    {
        path = pathPoints;
        pointCount = path.Length * bezierPoint;
        pointPos = new Vector3[pointCount + 1];
        pointPos[0] = path[0];
        PathAllPoint();
    }

    /// <summary>
    /// 计算整条路径的点
    /// </summary>
    public void PathAllPoint()
    {
        tempPoints = PathControlPoint(path);
        for (int i = 1; i <= pointCount; i++)
        {
            // t runs from 1/pointCount up to exactly 1, so the last sample lands on the last path
            // point.
            float t = i / (float)pointCount;
            pointPos[i] = Interp(tempPoints, t);
        }
    }

    /// <summary>
    /// 把起点和终点加到路径点列表里
    /// </summary>
    public Vector3[] PathControlPoint(Vector3[] path)
    {
        //拷贝数组path到pointList里
        Vector3[] pointList;
        // Pads the path with one phantom point at each end, because each segment needs a neighbour
        // on either side. The start pad mirrors point 2 through point 1: for (0,0,0) and (1,0,0)
        // it is (-1,0,0). At least two path points are needed.
        Vector3[] anotherPath = path;
        int arrayNum = 2;
        pointList = new Vector3[anotherPath.Length + arrayNum];
        Array.Copy(anotherPath, 0, pointList, 1, anotherPath.Length);
        //设置曲线起点
        pointList[0] = pointList[1] + (pointList[1] - pointList[2]);
        //设置曲线终点
        pointList[pointList.Length - 1] = pointList[pointList.Length - 2] + (pointList[pointList.Length - 2] - pointList[pointList.Length - 3]);

        //看第1位和倒数第2位是否相等,如相等就处理
        if (pointList[1] == pointList[pointList.Length - 2])
        {
            // For a closed path, whose first and last points are equal, the pads wrap instead. The
            // start pad takes the second-to-last real point and the end pad takes the second real
            // point, so the curve stays smooth across the join.
            Vector3[] last = new Vector3[pointList.Length];
            Array.Copy(pointList, last, pointList.Length);
            last[0] = last[last.Length - 3];
            last[last.Length - 1] = last[2];
            pointList = new Vector3[last.Length];
            Array.Copy(last, pointList, last.Length);
        }

        return pointList;
    }

    /// <summary>
    /// 插值
    /// </summary>
    public Vector3 Interp(Vector3[] pts, float t)
    {
        // The array has pts.Length - 3 segments. t picks a segment, clamped so that t = 1 uses the
        // last one with u = 1. For 3 path points and t = 0.75: 2 segments, currPt 1, u 0.5, using
        // pts[1..4].
        int lengthPath = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * lengthPath), lengthPath - 1);
        float u = t * lengthPath - currPt;

        Vector3 a = pts[currPt];
        Vector3 n = pts[currPt + 1];
        Vector3 r = pts[currPt + 2];
        Vector3 s = pts[currPt + 3];

        // This is the uniform Catmull-Rom form. It passes through n at u = 0 and r at u = 1, with
        // a and s shaping only the tangents.
        return 0.5f * ((-a + 3f * n - 3f * r + s) * (u * u * u) + (2f * a - 5f * n + 4f * r - s) * (u * u) + (-a + r) * u + 2f * n);
    }
}

public class Csv
{
    public Csv()
    {
    }

    // Deserializes CSV data to a 2 dimension array.
    public static string[][] Deserialize(string csvData)
    {
        // Null or empty input logs an error and returns null instead of an array.
        if (string.IsNullOrEmpty(csvData))
        {
            TFDebug.LogError("解析的 csv 数据为空");
            return null;
        }

        string[][] result;
        int totalLines = 0;

        string[] eachLine = null;

        // Lines break on '\r' and leftover '\n' are removed, so both "\r\n" and bare "\r" endings
        // work. Fields split on every comma, with no quote handling.
        eachLine = csvData.Split('\r');

        totalLines = eachLine.Length;
        result = new string[totalLines][];

        for (int i = 0; i < totalLines; i++)
        {
            eachLine[i] = eachLine[i].Replace("\n", string.Empty);
            result[i] = eachLine[i].Split(',');
        }

        // Drops the first line and the last split piece. For "h\r\na,b\r\n" the split gives "h",
        // "a,b" and "", so the result is the single row [a, b].
        string[][] resultTemp = new string[totalLines - 2][];
        for (int i = 1; i < totalLines - 1; i++)
        {
            resultTemp[i - 1] = result[i];
        }

        return resultTemp;
    }
}
