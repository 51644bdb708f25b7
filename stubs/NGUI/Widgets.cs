// Stand-in for NGUI's UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel and UIDrawCall: data holders that keep what is set on them.
using UnityEngine;

public partial class UIRect
{
	float mAlpha = 1f;

	// Widgets keep it in their colour, panels in a plain value.
	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}

public partial class UIWidget
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Nothing is drawn, so the size stays as set.
	public virtual void MakePixelPerfect() { }
}

public partial class UILabel
{
	public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }

	string mText = "";
	public int fontSize = 16;
	public int spacingX;
	public int spacingY;
	public Color effectColor = new Color(0f, 0f, 0f, 1f);
	public Overflow overflowMethod = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public partial class UISprite
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public partial class UITexture
{
	public Texture mainTexture;
}

public partial class UIPanel
{
	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	// Size of the clip region.
	public float width { get { return baseClipRegion.z; } }
	public float height { get { return baseClipRegion.w; } }
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
}
