// Stand-in for NGUI's UIButton: runs its onClick list on the OnClick message, with UIButton.current set meanwhile.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;

	bool mIsEnabled = true;
	string mNormalSprite;
	GameObject mTweenTarget;

	// A disabled button takes no clicks: as in NGUI, its collider is switched off (a button with none keeps a flag).
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			if (col != null) return col.enabled;
			Collider2D col2D = GetComponent<Collider2D>();
			return col2D != null ? col2D.enabled : mIsEnabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			Collider2D col2D = GetComponent<Collider2D>();
			if (col != null) col.enabled = value;
			else if (col2D != null) col2D.enabled = value;
			else mIsEnabled = value;
		}
	}

	// The object whose sprite shows the button's state; the button's own object unless set.
	public GameObject tweenTarget
	{
		get { return mTweenTarget != null ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; }
	}

	// Setting it shows it on the target's sprite at once.
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = tweenTarget.GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	protected void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}
