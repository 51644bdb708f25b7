// Stand-in for Unity's WWW and AssetBundle: WWW reads a local file at once (file:// or a plain path; http(s) gives an error); a bundle file holds its one asset as a plain file (a PNG, a WAV sound, a view or a text).
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		private readonly string file;
		private AssetBundle bundle;

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				error = "No network here: " + url;
				return;
			}
			file = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			// "file:///" + an absolute path leaves extra leading slashes.
			while (file.StartsWith("//"))
			{
				file = file.Substring(1);
			}
			if (!File.Exists(file))
			{
				error = "File not found: " + file;
			}
		}

		// Reading is immediate, so a coroutine waiting on this goes on at its next step.
		public bool isDone
		{
			get { return true; }
		}

		// null when the file was read.
		public string error { get; private set; }

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && error == null)
				{
					bundle = AssetBundle.FromFile(file);
				}
				return bundle;
			}
		}
	}

	public class AssetBundle : Object
	{
		private Object asset;

		// The bundle's one asset: a view (built by View) or else its text as a TextAsset.
		public Object mainAsset
		{
			get { return asset; }
		}

		internal static AssetBundle FromFile(string file)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.asset = PngTexture(file) ?? WavClip(file) ?? View.LoadAsset(file);
			if (bundle.asset == null)
			{
				bundle.asset = TextAsset.FromFile(file);
			}
			bundle.name = Path.GetFileNameWithoutExtension(file);
			return bundle;
		}

		// A PNG image (a blank placeholder for the art) as a texture of its size; null for other files.
		internal static Texture2D PngTexture(string file)
		{
			byte[] head = new byte[24];
			using (FileStream stream = File.OpenRead(file))
			{
				if (stream.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
				{
					return null;
				}
			}
			return new Texture2D(head[18] << 8 | head[19], head[22] << 8 | head[23]);
		}

		// A WAV sound (a silent placeholder) as a clip named after the file, of the length its header gives; null for other files.
		internal static AudioClip WavClip(string file)
		{
			byte[] head = new byte[44];
			using (FileStream stream = File.OpenRead(file))
			{
				if (stream.Read(head, 0, 44) < 44 || System.Text.Encoding.ASCII.GetString(head, 8, 4) != "WAVE")
				{
					return null;
				}
			}
			// The byte rate (bytes a second) and the data's size, from the canonical 44-byte header.
			AudioClip clip = new AudioClip();
			clip.length = (float)System.BitConverter.ToInt32(head, 40) / System.BitConverter.ToInt32(head, 28);
			clip.name = Path.GetFileNameWithoutExtension(file);
			return clip;
		}

		// The asset stays usable after Unload(false); Unload(true) drops it.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				asset = null;
			}
		}
	}
}
