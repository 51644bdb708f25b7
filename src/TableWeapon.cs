/*
 * Cuts a weapon texture atlas into named sprites for each master id, using a JSON "frames" table
 * that gives x, y, w and h for each frame name. Results are cached in dicMasterWeaponSprite, so a
 * second call with the same master id is ignored even if the texture or data differ.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableWeapon : Singleton<TableWeapon>
{
	public struct PngData
	{
		public float x;
		public float y;
		public float w;
		public float h;
		public float offx;
		public float offy;
	}

	public Dictionary<int,Dictionary<string,Sprite>> dicMasterWeaponSprite = new Dictionary<int, Dictionary<string, Sprite>>();
	public void ExplainData(int masterId,Texture2D weaponTexture,string data )
	{
		if(!dicMasterWeaponSprite.ContainsKey(masterId))
		{
			dicMasterWeaponSprite.Add(masterId,GetAllWeaponSprite(weaponTexture,data));
		}
	}

	private Dictionary<string,Sprite> GetAllWeaponSprite(Texture2D weaponTexture,string data)
	{
		Dictionary<string, Sprite> dicWeaponSprite = new Dictionary<string, Sprite>();
		// Frames are read into this first, and sprites are then built from it in a second pass
		// over the same keys.
		Dictionary<string,PngData> dicPngData = new Dictionary<string, PngData>();
		var weaponDic = Json.Deserialize(data) as Dictionary<string,object>;
		var framesData = weaponDic["frames"] as Dictionary<string,object>;
		foreach(var item in framesData)
		{
			var itemDic = item.Value as Dictionary<string,object>;
			PngData pngData = new PngData();
			pngData.x = System.Convert.ToSingle(itemDic["x"]);
			pngData.y = System.Convert.ToSingle(itemDic["y"]);
			pngData.w = System.Convert.ToSingle(itemDic["w"]);
			pngData.h = System.Convert.ToSingle(itemDic["h"]);
			pngData.offx = 0.5f;
			pngData.offy = 0.5f;
			dicPngData.Add(item.Key,pngData);
		}

		int _textureHeight = weaponTexture.height;
		foreach(var item in dicPngData)
		{
			float x = item.Value.x;
			// The frame y counts from the top of the image, but Unity's Rect counts from the
			// bottom, so y is flipped. With texture height 512, y 100 and h 50, the rect starts at
			// 512 - 100 - 50 = 362.
			float y = _textureHeight - item.Value.y - item.Value.h;
	
			float w = item.Value.w;
			float h = item.Value.h;
			Rect rect = new Rect(x,y,w,h);
			// The pivot (0.5, 0.5) places each sprite's origin at the center of its frame.
			Sprite weaponSprite = Sprite.Create(weaponTexture,rect,new Vector2(0.5f,0.5f));
			dicWeaponSprite.Add(item.Key,weaponSprite);
		}
		return dicWeaponSprite;
	}
}
