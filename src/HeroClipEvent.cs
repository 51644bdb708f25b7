/*
 * Plain data holders: FrameData carries the settings for one frame event (positions, angles,
 * scales, ids, audio ids, attack and hurt options), and HeroClipEvent groups lists of them under
 * string keys, with an isBinding flag that starts false.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameData {
    public int frameIndex = 1;
    public int curFrameIndex;
    public string functionName;
    /// <summary>
    /// functionName里面设置的东东
    /// </summary>
    public int funcIndex;
    public string id;
    public Vector3 offsetPos = Vector3.zero;
    public Vector3 offsetAngle = Vector3.zero;
    public Vector2 scale = Vector2.one;
    public int orbitIndex;
    public bool isLookAt;
    public float moveSpeed = 5;
    public bool isWeaponDir;
    public float timeLife;
    public int atkPoint;
    public bool isAddHurtEffect;
    public Vector2 hurtScale = Vector2.one;
    public string hurtId;
    public Vector3 hurtOffsetPos;
    public string effectAudioId = string.Empty;
    public string hurtAudioId = string.Empty;
    public int relativePos;
    public bool isFollowWeapon;
    public string lineWeaponId;
    public bool isAddHurtAudio;
}

public class HeroClipEvent {

    public bool isBinding = false;

    /// <summary>
    /// Each key maps to an ordered list of FrameData; the dictionary starts empty and nothing in
    /// these classes fills it.
    /// </summary>
    public Dictionary<string, List<FrameData>> dicMotionEvent = new Dictionary<string, List<FrameData>>();
}
