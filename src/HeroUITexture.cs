/*
 * Plain holder grouping a camera, render texture, UI objects and a numeric hero id.
 */
using UnityEngine;

public class HeroUITexture {

    public Camera camera;
    public GameObject uiHero;
    public RenderTexture renderTexture;
    /// <summary>
    /// 翅膀
    /// </summary>
    public GameObject uiWing;

    public int heroId;
}
