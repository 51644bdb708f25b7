/*
 * Tweens a UISprite's fillAmount linearly from from to to; at factor 0.4 with from 1 and to 0.25,
 * the fill is 0.6 + 0.1 = 0.7. Begin starts from value, which is the last fill this component
 * wrote, not the sprite's own fillAmount.
 */
using UnityEngine;

public class TFUITweenSprite : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;
	UISprite uiSprite;
	float mvalue;

	public float value { get {return mvalue;} set { mvalue = value; if(null == uiSprite) uiSprite = GetComponent<UISprite>(); uiSprite.fillAmount = mvalue;} }

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Tween the value.
	/// </summary>
	
	static public TFUITweenSprite Begin (GameObject go, float duration, float targetValue)
	{
		TFUITweenSprite comp = UITweener.Begin<TFUITweenSprite>(go, duration);
		comp.from = comp.value;
		comp.to = targetValue;
		return comp;
	}

	public override void SetStartToCurrentValue () { from = value; }
	public override void SetEndToCurrentValue () { to = value; }
}
