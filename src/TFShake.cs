/*
 * Shakes a transform for a short, randomised number of steps by nudging its world position in x
 * and y and tilting its z rotation. At the end it restores the starting pose and removes itself.
 * Shake attaches the component and sets its fields; ShakeCamera does the same for the main camera.
 * Start runs later, before the first Update, so it sees the values Shake assigned. It records the
 * starting pose and the step count, and Update then spends one step each time shakeInterval has
 * passed.
 */
using UnityEngine;
using DG.Tweening;
public class TFShake : MonoBehaviour {
	
	public enum ShakeDirection{
		Free,				//自由方向
		Horizontal,			//水平震动
		Vertical			//垂直震动
	}
	
	/// <summary>
	/// 震动方向.
	/// </summary>
	[HideInInspector]
	public ShakeDirection shakeDir = ShakeDirection.Free;

	/// <summary>
	/// 震动对象.
	/// </summary>
	[HideInInspector]
	public Transform target;

	/// <summary>
	/// 震动次数.
	/// </summary>
	public int shakeTimes = 20;

	/// <summary>
	/// 震动幅度.
	/// </summary>
	public float shakeOffset = 0.1f;

	/// <summary>
	/// 震动间隔.
	/// </summary>
	public float shakeInterval = 0.03f;

	/// <summary>
	/// 震动对象原始坐标.
	/// </summary>
	private Vector3 originPos;
	/// <summary>
	/// Local Euler angles captured in Start; each step adds a z tilt to this value rather than to
	/// the current angle, so tilts do not accumulate.
	/// </summary>
	private Vector3 originAngle;

	private float offsetValueX;
	private float offsetValueY;
	private float shakeTime;
	/// <summary>
	/// 实际震动剩余次数.
	/// </summary>
	private float shakeValue;
	
	void Start()
	{
		if(null == target){target = this.transform;}
		originPos = target.position;
		originAngle = target.localEulerAngles;
		// The int overload of Random.Range excludes the upper bound, so 20 gives between 15 and 24
		// steps inclusive.
		shakeValue = UnityEngine.Random.Range(shakeTimes - 5,shakeTimes + 5);
		shakeTime = 0;
		offsetValueX = offsetValueY = 0;
	}

	void Update()
	{
		// An interval shorter than a frame, such as the default 0.003 s at 60 fps, simply yields
		// one step per frame.
		if (Time.time > shakeTime && shakeValue > 0)
		{
			shakeValue -= 1;
			
			//设置偏移量
			if (ShakeDirection.Free == shakeDir) {
				offsetValueX = UnityEngine.Random.Range (-shakeOffset, shakeOffset);
				offsetValueY = UnityEngine.Random.Range (-shakeOffset, shakeOffset);
			} else if (ShakeDirection.Horizontal == shakeDir) {
				// Only x changes here; y keeps the 0 set in Start, so the motion stays on one
				// axis. The vertical branch below does the same for x.
				offsetValueX = UnityEngine.Random.Range (-shakeOffset, shakeOffset);
			} else if (ShakeDirection.Vertical == shakeDir) {
				offsetValueY = UnityEngine.Random.Range (-shakeOffset, shakeOffset);
			}
			target.position = originPos + 
				new Vector3(offsetValueX, 
					            offsetValueY, 
					            0);
			// The tilt in degrees is twice the summed offsets. For example, x 0.05 and y -0.02
			// tilt by 0.06°.
			target.localEulerAngles = originAngle + 
				new Vector3(0, 
					            0, 
					            (offsetValueX + offsetValueY) * 2);
			// On the last step the exact original pose is restored before the component destroys
			// itself, so no leftover offset remains.
			if (0 == shakeValue) {
				target.position = originPos;
				target.localEulerAngles = originAngle;
				UnityEngine.GameObject.Destroy (this);
			}
			shakeTime = Time.time + shakeInterval;
		}
	}
	
	/// <summary>
	/// 震动函数
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="shakeDir">Shake dir.</param>
	/// <param name="shakeTimes">Shake times.</param>
	/// <param name="shakeOffset">Shake offset.</param>
	/// <param name="shakeInterval">Shake interval.</param>
	public static void Shake(GameObject target, 
		                         ShakeDirection shakeDir = ShakeDirection.Free, 
		                         int shakeTimes = 20, 
		                         float shakeOffset = 0.1f, 
		                         float shakeInterval = 0.003f)
	{
		TFShake shake = target.GetComponent<TFShake>();
		// If the object is already shaking, the call is ignored: the new parameters are not
		// applied and the running shake is not restarted.
		if(null != shake){return;}
		shake = target.AddComponent<TFShake>();
		shake.target = target.transform;
		shake.shakeTimes = shakeTimes;
		shake.shakeOffset = shakeOffset;
		shake.shakeInterval = shakeInterval;
		shake.shakeDir = shakeDir;
	}
	
	/// <summary>
	/// 相机镜头震动函数
	/// </summary>
	/// <param name="shakeDir">Shake dir.</param>
	/// <param name="shakeTimes">Shake times.</param>
	/// <param name="shakeOffset">Shake offset.</param>
	/// <param name="shakeInterval">Shake interval.</param>
	public static void ShakeCamera(ShakeDirection shakeDir = ShakeDirection.Free, 
		                                    int shakeTimes = 10, 
		                                    float shakeOffset = 0.1f, 
		                                    float shakeInterval = 0.006f)
	{
		Shake (Camera.main.gameObject, shakeDir, shakeTimes, shakeOffset, shakeInterval);
	}
}
