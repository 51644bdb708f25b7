/*
 * Fades the screen by drawing a full-screen black texture in OnGUI whose alpha LateUpdate moves
 * toward a target each frame. FadeCameraIn and FadeCameraOut create one hidden instance, set its
 * colors, delay and speed, and disable two UICameras found by scene path. Start copies the start
 * alpha and waits out the delay before the fade runs; a fade to clear re-enables the cameras, sets
 * isValid and destroys the instance.
 */
using UnityEngine;
using System.Collections;

public class TFFadeCamera : MonoBehaviour
{
	private Texture2D fadeTexture;
	 public bool isStarting = false;		
	private float colorA = 0;
	private Color curColor ;

	static UICamera uiCamera;
	static UICamera rootCamera;
	 static public bool isValid = false;       

	private Color startColor;
	private Color endColor;
	[HideInInspector]
	public float
	delay = 0;
	[HideInInspector]
	public float
	fadeSpeed;

	private static TFFadeCamera instance;

	void Start()
	{
		fadeTexture = new Texture2D(1, 1);
		fadeTexture.SetPixel(0, 0, Color.black);
		fadeTexture.Apply();
		
		// Start runs after the static fade method has set startColor, so the first drawn frame
		// uses that color.
		curColor = startColor;
		colorA = curColor.a;
		StartCoroutine(SetStart());
	}
	void OnGUI()
	{
		curColor.a = colorA;
		GUI.color = curColor;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),fadeTexture);
	}
    IEnumerator SetStart () {
	    yield return new WaitForSeconds(delay);
		isStarting = true;
	    }

	void LateUpdate()
	{
		if (this.isStarting)
		{
			// For example, FadeCameraOut at speed 1 takes alpha from 1 to 0.05 in about 0.95
			// seconds; FadeCameraIn at 20 reaches full black in 0.05 seconds.
			colorA = Mathf.MoveTowards(colorA, endColor.a, fadeSpeed * Time.deltaTime);
			// curColor.a is copied from colorA in OnGUI, so this check uses the last drawn alpha.
			if (endColor == Color.clear&&Mathf.Abs(curColor.a-endColor.a)<=0.05f)
			{
				curColor.a = endColor.a;
				uiCamera.enabled = true;
				rootCamera.enabled = true;
			    isValid = true;
				Destroy(gameObject);
			}
		}
	}

	public static void FadeCameraIn(float fadeDelay = 0, float fadeSpeed = 20f)
	{
		CreateUITexture();
		instance.startColor = Color.clear;
		instance.endColor = Color.black;
		instance.delay = fadeDelay;
		instance.fadeSpeed = fadeSpeed;

		uiCamera.enabled = false;
		rootCamera.enabled = false;
	    isValid = false;
	}

	public static void FadeCameraOut(float fadeDelay = 0, float fadeSpeed = 1)
	{
		CreateUITexture();
		instance.startColor = Color.black;
		instance.endColor = Color.clear;
		instance.delay = fadeDelay;
		instance.fadeSpeed = fadeSpeed;
		uiCamera.enabled = false;
		rootCamera.enabled = false;
        isValid = false;
	}

	static void CreateUITexture()
	{
		// The cameras are looked up once and kept in static fields for later fades.
		if(null == uiCamera)
		{
			rootCamera = GameObject.Find("UILogding/Camera").GetComponent<UICamera>();
			uiCamera = GameObject.Find("UIRoot/Camera").GetComponent<UICamera>();
		}
		if(null == instance)
		{
			GameObject obj = new GameObject("FadeCamera");
			obj.hideFlags = HideFlags.HideInHierarchy;
			instance = obj.AddComponent<TFFadeCamera>();
		}
	}
}
