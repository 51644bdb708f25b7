/*
 * Shows short floating text from the Common/Toast prefab; the text rises 120 units, fades out and
 * then destroys itself. Show stores its arguments in static fields for the load callback
 * InstantiateToast, which caches the prefab and sets nextTimes. A Show call made before nextTimes
 * is dropped, not queued.
 */
using UnityEngine;

public class TFToast
{
	private static GameObject pfbToast = null;
	private static string ttext;
	private static float tdelay;
	private static float tduration;
	
	private static float nextTimes;

	public static void Show(string text, float delay = 0.6f, float duration = 0.6f)
	{
		//让toast效果看上去顺序显示，后调用的效果是前面的后面一个时间间隔
		if(Time.time > nextTimes)
		{
			//临时保存 输出文本 延迟 持续时间参数
			ttext = text;
			tdelay = delay;
			tduration = duration;
			
			if(null == pfbToast)
			{
				TFResources.Load("Common/Toast", InstantiateToast, true);
			}
			else
			{
				InstantiateToast(pfbToast);
			}
		}
	}
	
	private static void InstantiateToast(Object target)
	{
		if(null == pfbToast)
		{
			pfbToast = target as GameObject;
		}
		
		GameObject toast = TFGlobal.InstantiateUIObject (pfbToast, TFGameManager.instance.UIRootParent,1f);
		
		//获取
		UILabel toastLabel = toast.GetComponentInChildren<UILabel> ();
		//设置输出文本
		toastLabel.text = ttext;
		
		//上移
		TweenPosition toastTween = toast.AddComponent<TweenPosition> ();
		Vector3 localPosition = toast.transform.localPosition;
		toastTween.from = localPosition;
		toastTween.to = localPosition + new Vector3(0, 120, 0);
		toastTween.duration = tduration;
		toastTween.delay = tdelay;
		toastTween.method = UITweener.Method.EaseOut;
		
		//消失
		TweenAlpha alphaToast = toast.AddComponent<TweenAlpha> ();
		alphaToast.from = 1;
		alphaToast.to = 0;
		alphaToast.duration = tduration * 0.5f;
		// With the defaults (delay 0.6, duration 0.6), the rise runs from 0.6s to 1.2s and the
		// fade from 1.08s to 1.38s, after which onFinished destroys the toast.
		alphaToast.delay = tdelay + tduration * 0.8f;
		
		EventDelegate.Add (alphaToast.onFinished, delegate() {
			//消失之后销毁
			Object.Destroy (toast);
		});
		
		//背景
		UISprite toastBg = toast.GetComponentInChildren<UISprite> ();
		//计算输出的文本需要的长度 包括提示和文本
		int toastWidth = ttext.Length * toastLabel.fontSize;
		
		//进行判断文本长度可以使用，长度是在250和500， 否者使用 默认的长度
		int setWidth = toastWidth > 500 ? 500 : toastWidth;
		// Mathf.Clamp with a min of 250 above the max only raises short widths. For example, 5
		// characters at font size 30 give 150, which is raised to 250; 12 characters give 360,
		// which is kept; 30 characters give 900, which the line above cuts to 500.
		setWidth = Mathf.Clamp(setWidth, 250, setWidth);//把之间的值真返回
		//做判断
		int toastHeigth = toastLabel.height;
		toastHeigth = Mathf.Clamp (toastHeigth, 44 , toastHeigth);
		//设置长度
		toastBg.SetDimensions (setWidth + 20, toastHeigth + 5);
		
		//设置显示间隔
		nextTimes = Time.time + tdelay + tduration * 0.3f;
	}
}
