using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
/// <summary>
/// Static helpers for coordinate conversion, UI object creation, geometry, input checks and
/// sorting; all members are static and hold no per-instance state.
/// </summary>
public class TFGlobal
{
	static Transform uiParent;
	static string macAddress;

	public static Transform UIParent
	{
		get
		{
			// Looked up once and cached; if the cached Transform is destroyed, Unity's null check
			// makes this search again on the next read.
			if(null == uiParent){
				uiParent = GameObject.Find("UIRoot/Camera").transform;
			}
			return uiParent;
		}
		set{uiParent = value;}
	}

	/// <summary>
	/// 获得Mac地址
	/// </summary>
	/// <value>The mac address.</value>
	public static string MacAddress
	{
		get{
			// Cached after the first read, so the device identifier is queried only once per run.
			if (string.IsNullOrEmpty (macAddress)) {
				macAddress = SystemInfo.deviceUniqueIdentifier;
			}
			return macAddress;
		}
	}

	/// <summary>
	/// 触摸位置转世界坐标.
	/// </summary>
	/// <returns>The position to world position.</returns>
	public static Vector3 TouchPosToWorldPos()
	{
		// Z is forced to 0 before conversion, so with a perspective main camera every point maps
		// to the camera position; the result is only meaningful for an orthographic camera.
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
		Vector3 pos = Camera.main.ScreenToWorldPoint(mousePos);
		// The returned point always lies on the z = 0 plane, whatever depth the camera produced.
		return new Vector3(pos.x, pos.y, 0);
	}
	
	/// <summary>
	/// 将物体坐标转换为屏幕坐标
	/// </summary>
	/// <param name="worldpos"></param>
	/// <returns></returns>
	public static Vector3 WorldToScreenPos(Vector3 worldpos)
	{
		return Camera.main.WorldToScreenPoint(worldpos);
	}
	
	/// <summary>
	/// UI坐标转世界坐标.
	/// </summary>
	/// <param name="uiPos">Ui position.</param>
	public static Vector3 NGUIToWorldPostion(Vector3 uiPos)
	{
		// Goes through screen space: UI world point to screen pixels with the NGUI camera, then
		// back into the world with the main camera.
		var pos = UICamera.currentCamera.WorldToScreenPoint(uiPos);
		var worldPos = Camera.main.ScreenToWorldPoint(pos);
		// Flattened onto z = 0 so the point sits on the 2D scene plane rather than at the camera's
		// depth.
		worldPos.z = 0;
		return worldPos;
	}
	
	/// <summary>
	/// 世界坐标转UI坐标
	/// </summary>
	/// <param name="worldPos">World position.</param>
	public static Vector3 WorldToUIPostion(Vector3 worldPos)
	{
		var pos = Camera.main.WorldToScreenPoint(worldPos);
		var uiPos = UICamera.currentCamera.ScreenToWorldPoint(pos);
		uiPos.z = 0;
		return uiPos;
	}

	/// <summary>
	/// UI坐标转换到场景中的特效坐标上.
	/// </summary>
	/// <returns>The effect postion.</returns>
	/// <param name="pos">Position.</param>
	public static Vector3 UIToEffectPostion(Vector3 pos)
	{
		// Both cameras are found by name on every call, so this fails if "UIRoot/Camera" or
		// "EffectCamera" is renamed or inactive.
		var uiCamera = GameObject.Find ("UIRoot/Camera").GetComponent<Camera> ();
		var screenPos = uiCamera.WorldToScreenPoint (pos);
		var effectCamera = GameObject.Find ("EffectCamera").GetComponent<Camera> ();
		var effectPos = effectCamera.ScreenToWorldPoint (screenPos);
		return effectPos;
	}

	/// <summary>
	/// 创建一个UI层级下的物体.
	/// </summary>
	/// <returns>The UIGame object.</returns>
	/// <param name="name">Name.</param>
	/// <param name="parent">Parent.</param>
	public static GameObject CreateUIGameObject(string name,Transform parent)
	{
		// The object initializer sets parent before the local values, so scale, position and
		// rotation are applied relative to the new parent.
		return new GameObject(name){
			transform = {
				parent = parent,
				localScale = Vector3.one,
				localPosition = Vector3.zero,
				localEulerAngles = Vector3.zero
			},layer = LayerMask.NameToLayer("UI")
		}; 
	}
	
	/// <summary>
	/// 对初始预设进行一次复制到UIRoot
	/// </summary>
	/// <param name="target">Target.</param>
	public static GameObject InstantiateUIObject(UnityEngine.Object target,float scale = 1)
	{
		// The "as" cast gives null when target is not a GameObject, and the next line then throws.
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		// SetParent keeps the world position by default, so localScale and localPosition are reset
		// afterwards to place the copy at the parent's origin.
		newObj.transform.SetParent (UIParent);
		// Renamed to the prefab name to drop the "(Clone)" suffix, so lookups by name keep
		// working.
		newObj.name = target.name;
		newObj.transform.localScale = Vector3.one * scale;
		newObj.transform.localPosition = Vector3.zero;
		return newObj;
	}
	
	public static GameObject InstantiateUIObject(UnityEngine.Object target, Vector3 pos, float scale = 1)
	{
		var newObj = InstantiateUIObject (target, scale);
		newObj.transform.localPosition = pos;
		return newObj;
	}
	
	/// <summary>
	/// 对初始预设进行一次复制到指定UI节点下
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="parent">Parent.</param>
	public static GameObject InstantiateUIObject(UnityEngine.Object target, Transform parent, float scale = 1)
	{
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		newObj.transform.SetParent (parent);
		newObj.name = target.name;
		newObj.transform.localScale = Vector3.one * scale;
		newObj.transform.localPosition = Vector3.zero;
		return newObj;
	}
	
	public static GameObject InstantiateUIObject(UnityEngine.Object target, Transform parent, Vector3 pos, float scale = 1)
	{
		var newObj = InstantiateUIObject (target, parent, scale);
		newObj.transform.localPosition = pos;
		return newObj;
	}
	
	/// <summary>
	/// 根据alpha属性来显示UIPanel
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="delay">Delay.</param>
	public static GameObject InstantiateUIPanelByAlpha(UnityEngine.Object target, int from = 0, int to = 1, float duration = 0.3f, float delay = 0)
	{
		// The copy is placed under UIParent; a fade is only added when the prefab has a UIPanel at
		// its root.
		var newObj = InstantiateUIObject (target);
		UIPanel uipanel = newObj.GetComponent<UIPanel> ();
		if(null != uipanel)
		{
			TweenAlpha ta = uipanel.GetComponent<TweenAlpha> ();
			// Any existing TweenAlpha is removed first, so two tweens never fight over the same
			// alpha.
			if(null != ta){Component.Destroy(ta);}
			ta = newObj.AddComponent<TweenAlpha> ();
			ta.from = from;
			ta.to = to;
			ta.duration = duration;
			ta.delay = delay;
			// Ease-in-out curve: flat at both ends, so the fade starts and finishes smoothly over
			// the duration.
			ta.animationCurve = new AnimationCurve(new Keyframe[2]{new Keyframe(0,0,0,1),new Keyframe(1,1,1,0)}); 
		}
		return newObj;
	}
	
	/// <summary>
	/// 实例化一个目标.
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="target">Target.</param>
	public static GameObject InstantiateTarget(UnityEngine.Object target)
	{
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		newObj.name = target.name;
		newObj.transform.localScale = Vector3.one;
		newObj.transform.localPosition = Vector3.zero;
		return newObj;
	}
	
	public static GameObject InstantiateTarget(UnityEngine.Object target, Vector3 pos)
	{
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		newObj.name = target.name;
		newObj.transform.localScale = Vector3.one;
		newObj.transform.localPosition = pos;
		newObj.transform.localEulerAngles = Vector3.zero;
		return newObj;
	}
	
	public static GameObject InstantiateTarget(UnityEngine.Object target, Transform parent)
	{
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		newObj.name = target.name;
		newObj.transform.parent = parent;
		newObj.transform.localScale = Vector3.one;
		newObj.transform.localPosition = Vector3.zero;
		newObj.transform.localEulerAngles = Vector3.zero;
		return newObj;
	}
	
	public static GameObject InstantiateTarget(UnityEngine.Object target, Transform parent, Vector3 pos)
	{
		var newObj = UnityEngine.Object.Instantiate (target) as GameObject;
		newObj.name = target.name;
		newObj.transform.parent = parent;
		newObj.transform.localScale = Vector3.one;
		// Unlike the other overloads, pos is a world position here, applied after parenting.
		newObj.transform.position = pos;
		newObj.transform.localEulerAngles = Vector3.zero;
		return newObj;
	}
	
	/// <summary>
	/// 清空父UI节点下的所有子物体
	/// </summary>
	/// <param name="parent">Parent.</param>
	public static void ClearChildObject(Transform parent)
	{
		if(null == parent){return;}
		// Destroy is deferred to the end of the frame, so childCount stays the same during the
		// loop and indexing by i reaches every child.
		int total = parent.childCount;
		for (int i = 0; i < total; i++) {
			UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// 获得2个物体之间的距离
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetDistance(Vector3 t1,Vector3 t2)
	{
		float distance = Vector3.Distance(t2, t1);
		return distance;
	}
	
	/// <summary>
	/// 获得2个物体之间的距离
	/// </summary>
	/// <returns>The distance.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetDistance(Transform t1,Transform t2)
	{
		float distance = GetDistance(t1.position,t2.position);
		return distance;
	}
	
	/// <summary>
	/// 获得2个物体之间的夹角
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetAngle(Vector3 t1,Vector3 t2)
	{
		Vector3 v = t2 - t1;
		Vector3 right = Vector3.right;
		// Vector3.Angle is unsigned, 0 to 180 degrees from +X; this overload does not tell above
		// from below.
		float angle = Vector3.Angle (v, right);
		return angle;
	}
	
	/// <summary>
	/// 获得2个物体之间的夹角
	/// </summary>
	/// <returns>The angle.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetAngle(Transform t1,Transform t2)
	{
		float angle = GetAngle(t1.position,t2.position);
		return angle;
	}
	
	/// <summary>
	/// T12是否朝着T2的方向
	/// </summary>
	/// <returns>The towards angle.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetTowardsAngle(Vector3 t1,Vector3 t2)
	{
		float angle = GetAngle (t1, t2);
		// The sign comes from the y order, which gives a range of -180 to 180. Example: t1 (0,0),
		// t2 (1,-1) gives -45.
		angle = t2.y >= t1.y ? angle : -angle;
		return angle;
	}
	
	/// <summary>
	/// T12是否朝着T2的方向
	/// </summary>
	/// <returns>The towards angle.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public static float GetTowardsAngle(Transform t1,Transform t2)
	{
		return GetTowardsAngle (t1.position, t2.position);
	}
	
	/// <summary>
	/// 根据2点确定x距离的坐标
	/// </summary>
	/// <returns>The direction distance.</returns>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	/// <param name="distance">Distance.</param>
	public static Vector3 GetDirectionDistance(Transform p1,Transform p2,float distance)
	{
		Vector3 v = (p2.position - p1.position).normalized;
		// Extends past p2, away from p1, by distance; when the points coincide the direction is
		// zero and p2 is returned.
		return p2.position + (v * distance);
	}
	
	/// <summary>
	/// 2个物体距离是否满足范围内
	/// </summary>
	/// <returns><c>true</c>, if in side was ised, <c>false</c> otherwise.</returns>
	/// <param name="center">Center.</param>
	/// <param name="target">Target.</param>
	/// <param name="radius">Radius.</param>
	public static bool IsInSide(Transform center,Transform target,float radius)
	{
		float dis = Vector3.Distance(center.position, target.position);
		// Strict comparison: a target exactly at radius counts as outside.
		if(dis < radius) return true;
		return false;
	}
	
	/// <summary>
	/// 判断几个浮点数是否在偏差值之内相等
	/// </summary>
	/// <returns><c>true</c>, if equal ignore deviation was ised, <c>false</c> otherwise.</returns>
	/// <param name="f1">F1.</param>
	/// <param name="f2">F2.</param>
	/// <param name="deviation">Deviation.</param>
	public static bool IsEqualIgnoreDeviation(float f1,float f2,float deviation)
	{	
		float result = f1 - f2;
		// Strict comparison, so a deviation of 0 never reports equal.
		if(Mathf.Abs(result) < deviation)
			return true;
		return false;
	}
	
	/// <summary>
	/// 设置物体的Layer
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="layer">Layer.</param>
	public static void SetGameObjectLayer(GameObject target,string layer)
	{
		target.layer = LayerMask.NameToLayer (layer);
	}
	
	public static void SetGameObjectLayer(GameObject target,int layer)
	{
		// Round-trips through the layer name; an unnamed layer index gives an empty name, and
		// NameToLayer then returns -1.
		string layerName = LayerMask.LayerToName (layer);
		SetGameObjectLayer (target, layerName);
	}
	
	/// <summary>
	/// 批量修改多个物体的layer层级
	/// </summary>
	/// <param name="targets">Targets.</param>
	/// <param name="layer">Layer.</param>
	public static void SetGameObjectLayer(GameObject[] targets,int layer)
	{
		int total = targets.Length;
		for (int i = 0; i < total; i++) {
			SetGameObjectLayer(targets[i],layer);
		}
	}
	
	public static void SetGameObjectLayer(GameObject[] targets,string layer)
	{
		int total = targets.Length;
		for (int i = 0; i < total; i++) {
			SetGameObjectLayer(targets[i],layer);
		}
	}
	
	/// <summary>
	/// 判断一个字符串是否合法Email
	/// </summary>
	/// <returns><c>true</c>, if valid email was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsValidEmail(string str)
	{
		// Accepts a dotted host ending in 2-4 letters or 1-3 digits, or a bracketed IPv4 address.
		// A null str throws.
		string pattern = "^([\\w-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([\\w-]+\\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\\]?)$";
		Regex reg = new Regex(pattern);
		return reg.IsMatch(str);
	}
	
	/// <summary>
	/// 是否全是汉字
	/// </summary>
	/// <returns><c>true</c>, if chinese was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsChinese(string str)
	{
		// Matches only the basic CJK Unified Ideographs block; an empty string returns false.
		return System.Text.RegularExpressions.Regex.IsMatch(str, @"^[\u4e00-\u9fa5]+$");
	}
	
	/// <summary>
	/// 是否合法密码
	/// </summary>
	/// <returns><c>true</c>, if valid password was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsValidPassword(string str)
	{
		int total = str.Length;
		// Valid lengths are 6 to 13 characters; 14 is rejected.
		return total >= 6  && total < 14;
	}
	
	/// <summary>
	/// 获得组件里面的所有Sprite
	/// </summary>
	/// <returns>The all sprite.</returns>
	/// <param name="target">Target.</param>
	public static List<SpriteRenderer> GetAllSprite(GameObject target)
	{
		SpriteRenderer[] sprites = target.GetComponentsInChildren<SpriteRenderer> (true);
		List<SpriteRenderer> lsTarget = new List<SpriteRenderer> ();
		foreach (var r in sprites) {
			// Renderers with no sprite assigned are left out; inactive children are included.
			if(null != r.sprite){
				lsTarget.Add(r);
			}
		}
		return lsTarget;
	}
	
	/// <summary>
	/// 获得所有特效Sprite
	/// </summary>
	/// <returns>The all particle sprite.</returns>
	/// <param name="target">Target.</param>
	public static List<TFParticleOrder> GetAllParticleSprite(GameObject target)
	{
		TFParticleOrder[] sprites = target.GetComponentsInChildren<TFParticleOrder> (true);
		List<TFParticleOrder> lsTarget = new List<TFParticleOrder> ();
		foreach (var r in sprites) {
			if(null != r){
				lsTarget.Add(r);
			}
		}
		return lsTarget;
	}
	
	/// <summary>
	/// 排序方法:按照从大到小排序:[-1],从小到大排序:[1]
	/// </summary>
	/// <param name="array">Array.</param>
	/// <param name="order">Order.</param>
	public static void BubbleSort<T>(T[] array,int order) where T : IComparable
	{
		int total = array.Length;
		for(int i = 0;i < total - 1;i++){
			for(int j = 0;j < total - 1 - i;j++){
				if(-1 == order){
					if(array[j].CompareTo(array[j+1]) < 0){
						T temp = array[j];
						array[j] = array[j+1];
						array[j+1] = temp;
					}
				}else if(1 == order){
					if(array[j].CompareTo(array[j+1]) > 0){
						T temp = array[j];
						array[j] = array[j+1];
						array[j+1] = temp;
					}
				}
			}
		}
	}
	
	public static void BubbleSort<T>(List<T> array,int order = -1) where T : IComparable
	{
		int total = array.Count;
		for(int i = 0;i < total - 1;i++){
			for(int j = 0;j < total - 1 - i;j++){
				if(-1 == order){
					if(array[j].CompareTo(array[j+1]) < 0){
						T temp = array[j];
						array[j] = array[j+1];
						array[j+1] = temp;
					}
				}else if(1 == order){
					if(array[j].CompareTo(array[j+1]) > 0){
						T temp = array[j];
						array[j] = array[j+1];
						array[j+1] = temp;
					}
				}
			}
		}
	}

	/// <summary>
	/// 通过名称查找目标的Transform
	/// </summary>
	/// <returns>The transform in target child.</returns>
	/// <param name="target">Target.</param>
	/// <param name="name">Name.</param>
	public static Transform FindTransformInTargetChild(Transform target,string name)
	{
		// GetComponentsInChildren includes the target itself and inactive objects, in depth-first
		// order, so the first match in that order wins.
		var trans = target.GetComponentsInChildren<Transform> (true);
		foreach(var t in trans)
		{
			if(t.name == name){return t.transform;}
			if(null != t.parent)
			{
				// This inner search visits subtrees that the outer loop already covers; it cannot
				// find anything the outer loop would miss.
				var nextTrans = t.GetComponentsInChildren<Transform>(true);
				foreach(var nt in nextTrans)
				{
					if(nt.name == name)
					{
						return nt;
					} 
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns getcount distinct values from 0 to length-1 with a partial Fisher-Yates shuffle.
	/// Each chosen value is swapped to the end and excluded. getcount must not exceed length.
	/// </summary>
	public static List<int> GetDontRepeatRandomNumbers(int length,int getcount)
	{
		List<int> resultArray = new List<int> ();
		List<int> array = new List<int> ();
		for (int i = 0; i < length; i++) {
			array.Add (i);
		}
		int ran = 0;
		int total = length;
		int temp = 0;
		for (int i = 0; i < getcount; i++) {
			// Random.Range with int bounds excludes the maximum, so ran stays inside the shrinking
			// unused prefix.
			ran = UnityEngine.Random.Range (0, total);
			resultArray.Add (array [ran]);
			if (ran != total - 1) {
				temp = array [ran];
				array [ran] = array [total - 1];
				array [total - 1] = temp;
			}
			total -= 1;
		}
		return resultArray;
	}
	
	/// <summary>
	/// 给UI面板上所有的空间统一绑定Click事件
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="callback">Callback.</param>
	public static void SetPanelButtonClickEvent(GameObject target, EventDelegate.Callback callback)
	{
		var uiButtons = target.GetComponentsInChildren<UIButton> (true);
		foreach (var btn in uiButtons) {
			// EventDelegate.Add skips a callback that is already registered, so calling this again
			// does not fire it twice.
			EventDelegate.Add(btn.onClick,callback);
		}
	}
	
	public static GameObject NewGameObject(string name, Transform parent=null)
	{
		GameObject go = new GameObject(name);
		if(null != parent){go.transform.parent = parent;}
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		return go;
	}
	
	public static GameObject NewGameObject(string name, Vector3 pos, Transform parent=null)
	{
		var go = NewGameObject (name, parent);
		// World position, applied after the local position has been reset under the parent.
		go.transform.position = pos;
		return go;
	}
	
	/// <summary>
	/// 获得屏幕宽度和相机正交宽度1.6f的限制换算比例
	/// </summary>
	/// <returns>The screen limit orthographic x.</returns>
	public static float GetScreenLimitOrthographicX()
	{
		// Returns a negative x limit. At 1.5 aspect or narrower it is -4.8; wider screens move it
		// right by the extra width. Example: at 16:9 (about 1.778), 1.778/1.5*4.8 = 5.689, giving
		// -4.8+0.889 = -3.911.
		float changeScale = 0;
		float normalX = 4.8f;
		float screenScale = (float)Screen.width / (float)Screen.height;
		float scale = 1.5f;
		if(screenScale > scale)
		{
			changeScale = screenScale / scale * normalX;
		}
		else
		{
			changeScale = normalX;
		}
		changeScale = changeScale > normalX ? -normalX + (changeScale - normalX) : -changeScale;
		return changeScale;
	}
	
	/// <summary>
	/// 解析时间戳
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="time">Time.</param>
	public static string ParseTimeString(int time)
	{
		// 5999 seconds is 99:59, the largest value that fits two minute digits; anything longer
		// gives an empty string. Example: 125 gives "02:05".
		if(time > 5999){return string.Empty;}
		int minute = time / 60;
		int second = time % 60;
		string minuteStr = minute < 10 ? "0" + minute : minute.ToString();
		string secondStr = second < 10 ? "0" + second : second.ToString();
		return minuteStr + ":" + secondStr;
	}
	
	/// <summary>
	/// 触摸点是否在屏幕宽高范围内
	/// </summary>
	/// <returns><c>true</c>, if touch in was ised, <c>false</c> otherwise.</returns>
	/// <param name="width">Width.</param>
	/// <param name="heigh">Heigh.</param>
	public static bool IsTouchInScreenInside(int width=0,int heigh=0)
	{
		// Strict bounds with width and heigh as a margin on each side; a touch exactly on the
		// margin counts as outside.
		if(Input.mousePosition.x > 0 + width){
			if(Input.mousePosition.x < Screen.width - width){
				if(Input.mousePosition.y > 0 + heigh){
					if(Input.mousePosition.y < Screen.height - heigh){
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 判断是否是概率值函数
	/// </summary>
	/// <returns><c>true</c>, if in random probability was ised, <c>false</c> otherwise.</returns>
	/// <param name="value">Value.</param>
	public static bool IsInRandomProbability(float value)
	{
		// The roll is an integer from 1 to 100, so value is compared in steps of 0.01. 0.3 passes
		// 30 times in 100, 0 never passes, and 1 or more always passes.
		int ranvalue = UnityEngine.Random.Range (0, 100) + 1;
		if (ranvalue / 100f <= value) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 设置UI物体目标的Enabled状态
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="isEnable">If set to <c>true</c> is enable.</param>
	/// <param name="colorValue">Color value.</param>
	/// <param name="isAddButton">If set to <c>true</c> is add button.</param>
	public static void SetUIItemDisabledState(Transform target, bool isEnable, float colorValue = 0.5f, bool isAddButton = false)
	{
		UIWidget[] widgets = target.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget w in widgets) {
			if(isEnable)
			{
				// Only RGB is changed; each widget's alpha is kept, so faded widgets stay faded.
				w.color = new Color(1, 1, 1, w.color.a);
			}else
			{
				w.color = new Color(colorValue, colorValue, colorValue, w.color.a);
			}
		}
		
		if(isAddButton)
		{
			UIButton[] uiBtns = target.GetComponentsInChildren<UIButton>(true);
			foreach (var b in uiBtns) 
			{
				if(isEnable){
					b.isEnabled = true;
				}else{
					b.isEnabled = false;
				}
			}
		}
	}
}
