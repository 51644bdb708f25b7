/*
 * Adjusts an orthographic camera once, in Awake, so that its visible width is never less than
 * manualWidth world units. Narrow screens get a larger orthographic size; wide screens keep the
 * size set on the camera.
 */
using UnityEngine;
/// <summary>
/// 用于2D屏幕自适应
/// </summary>
public class TFSprite2DCamera : MonoBehaviour {
	
	Camera curCamera;
	
	public float manualWidth = 9.6f;
	
	void Awake()
	{
		SetCamera ();
	}
	
	void SetCamera()
	{
		curCamera = gameObject.GetComponent<Camera> ();
		float orthographicSize = curCamera.orthographicSize;
		float aspectRatio = (float)Screen.width / (float)Screen.height;
		float  cameraWidth = orthographicSize * 2 * aspectRatio;
		// Visible width is 2 × size × aspect. For example, size 3.2 at 4:3 gives 8.53, which is
		// below 9.6, so the size becomes 9.6 / 2.667 = 3.6; at 16:9 the width is 11.38 and the
		// size is left alone.
		if(cameraWidth < manualWidth)
		{
			orthographicSize = manualWidth / (2 * aspectRatio);
			curCamera.orthographicSize = orthographicSize;
		}
	}
}
