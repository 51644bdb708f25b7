// Stand-in for the Unity engine's renderers, materials, textures and sprites: plain holders of what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Renderer
	{
		Material ownMaterial;

		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }

		/// <summary>This renderer's own material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (ownMaterial == null)
					ownMaterial = new Material();
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}
	}

	public partial class SpriteRenderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public partial class LineRenderer
	{
		readonly List<Vector3> points = new List<Vector3>();
		float startWidth = 1f;
		float endWidth = 1f;

		public void SetVertexCount(int count)
		{
			while (points.Count < count)
				points.Add(Vector3.zero);
			if (points.Count > count)
				points.RemoveRange(count, points.Count - count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			points[index] = position;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public partial class Material
	{
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Vector2 mainTextureOffset { get; set; }
	}

	public partial class Texture
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public partial class Texture2D
	{
		readonly Color[] pixels;

		// For blank placeholders made by reflection.
		Texture2D() : this(1, 1)
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		/// <summary>Sends the pixels to the graphics card; there is none here.</summary>
		public void Apply()
		{
		}
	}

	public partial class RenderTexture
	{
		public RenderTextureFormat format { get; set; }

		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public partial class Sprite
	{
		Texture2D spriteTexture;
		Rect spriteRect;
		Vector2 spritePivot;

		/// <summary>A sprite showing the rect of the texture, pivot in fractions of it.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { spriteTexture = texture, spriteRect = rect, spritePivot = pivot };
		}
	}
}
