/*
 * Plays a looping frame animation on a UISprite or UITexture, advancing one frame each time
 * interTimee seconds have passed in Update. Frames run from startNumber up to endNumber - 1, then
 * wrap back to startNumber.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHPictureAnimation : MonoBehaviour {
//	/// <summary>
//	/// 当类型为texture时，添加texture
//	/// </summary>
	public PictureType pictureType;
	public List<Texture> texture_List;
//	/// <summary>
//	/// 切换图片间隔
//	/// </summary>
	public float interTimee;
//	/// <summary>
//	/// 起始图片名称
//	/// </summary>
	public int startNumber;
//	/// <summary>
//	/// 结束图片名称
//	/// </summary>
	public int endNumber;
//	/// <summary>
//	/// 设定图片大小
//	/// </summary>
	public Vector2 pictureSize;
//	/// <summary>
//	/// 名称长度
//	/// </summary>
	public int nameLength;

	private float timee;
	private int exchangeNumber;
	private string piceName;
	private UISprite spriteTarget;
	private UITexture textureTarget;


	// Use this for initialization
	void Start () {
		if(pictureType == PictureType.Sprite)
		{
			spriteTarget = gameObject.GetComponent<UISprite>();
			// The first nameLength characters of the sprite name form the base; for example, base
			// "fire" and frame 3 give sprite "fire3".
			piceName = spriteTarget.spriteName.Substring(0, nameLength);
		}
		else
		{
			textureTarget = gameObject.GetComponent<UITexture>();
			// In texture mode the inspector's endNumber is replaced by the list size, so every
			// texture from startNumber on is shown.
			endNumber = texture_List.Count;
		}

		exchangeNumber = startNumber;
		timee = Time.time;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - timee >= interTimee)
		{
			SetPictureElement();
			
			timee = Time.time;
		}

	}


	/// <summary>
	/// 设置设计图片的元素
	/// </summary>
	public void SetPictureElement()
	{
		if(pictureType == PictureType.Sprite)
		{
			spriteTarget.spriteName = piceName + exchangeNumber;

			// A zero width means the size comes from the image itself; otherwise pictureSize sets
			// both dimensions.
			if(pictureSize.x == 0)
				spriteTarget.MakePixelPerfect();
			else
			{ 
				spriteTarget.SetDimensions((int)pictureSize.x, (int)pictureSize.y);
			}
		}
		else
		{
			textureTarget.mainTexture = texture_List[ exchangeNumber];

			if(pictureSize.x == 0)
				textureTarget.MakePixelPerfect();
			else
				textureTarget.SetDimensions((int)pictureSize.x, (int)pictureSize.y);
		}

		exchangeNumber ++;
		
		if(exchangeNumber >= endNumber)
		{
			exchangeNumber = startNumber;
		}
	}
}
