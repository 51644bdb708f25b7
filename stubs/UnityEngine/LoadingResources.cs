// Stand-in for Unity's Resources and TextAsset: Load reads the game's Resources folder; a view file becomes a GameObject through View, a PNG (blank art) a Texture2D, a text file a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", "" };

		// Loaded assets by file, so a second Load gives the same object, as in Unity.
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// path is relative to the Resources folder and has no extension; null when nothing is there.
		public static Object Load(string path)
		{
			string basePath = Path.Combine(Application.dataPath, "Resources", path);
			string viewFile = basePath + ".view";
			if (File.Exists(viewFile))
			{
				return Cached(viewFile, () => View.LoadAsset(viewFile));
			}
			string image = basePath + ".png";
			if (File.Exists(image))
			{
				return Cached(image, () => AssetBundle.PngTexture(image));
			}
			foreach (string extension in textExtensions)
			{
				string file = basePath + extension;
				if (File.Exists(file))
				{
					return Cached(file, () => TextAsset.FromFile(file));
				}
			}
			return null;
		}

		// Forgets the loaded assets; later loads read the files again.
		public static void UnloadUnusedAssets()
		{
			lock (loaded)
			{
				loaded.Clear();
			}
		}

		private static Object Cached(string file, Func<Object> load)
		{
			lock (loaded)
			{
				Object asset;
				if (loaded.TryGetValue(file, out asset) && asset != null)
				{
					return asset;
				}
				asset = load();
				if (asset != null)
				{
					loaded[file] = asset;
				}
				return asset;
			}
		}
	}

	public class TextAsset : Object
	{
		private string content;

		public string text
		{
			get { return content; }
		}

		// A text file as a TextAsset named after the file, without its extension.
		internal static TextAsset FromFile(string file)
		{
			TextAsset asset = new TextAsset();
			asset.content = File.ReadAllText(file);
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}
	}
}
