// Stand-in for Unity's WWW and AssetBundle (headless; see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// Reads "file://" URLs and plain paths from disk; there is no network. Done on the frame after it was made.
	public class WWW : IDisposable
	{
		private int createdFrame;
		private byte[] data;
		private string failure;
		private AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			createdFrame = Time.frameCount;
			AssetBundle registered = AssetBundle.Find(url);
			if (registered != null)
				bundle = new AssetBundle(registered);
			else if (AssetBundle.IsRemote(url))
				failure = "No network here: cannot download " + url;
			else if (File.Exists(AssetBundle.LocalPath(url)))
				data = File.ReadAllBytes(AssetBundle.LocalPath(url));
			else
				failure = "Couldn't open file " + AssetBundle.LocalPath(url);
		}

		// A bundle file can't be decoded here: only a bundle the host registered under this URL is found.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.frameCount > createdFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public AssetBundle assetBundle { get { return isDone ? bundle : null; } }

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		// Size from the PNG header (8 x 8 for data that is no PNG, like Unity's placeholder); named after the file.
		public Texture2D texture
		{
			get
			{
				byte[] png = bytes;
				bool isPng = png.Length >= 24 && png[0] == 0x89 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
				Texture2D texture = isPng ? new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) : new Texture2D(8, 8);
				texture.name = FileName();
				return texture;
			}
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			return GetAudioClip(threeD, false);
		}

		// Length from the WAV header (channels, rate, sample size, data size); data that is no WAV gives an empty clip.
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			byte[] wav = bytes;
			int channels = 0, frequency = 0, bitsPerSample = 0, samples = 0;
			if (wav.Length >= 12 && Encoding.ASCII.GetString(wav, 0, 4) == "RIFF" && Encoding.ASCII.GetString(wav, 8, 4) == "WAVE")
			{
				for (int chunk = 12; chunk + 8 <= wav.Length; chunk += 8 + LittleEndian(wav, chunk + 4, 4) + (LittleEndian(wav, chunk + 4, 4) & 1))
				{
					string id = Encoding.ASCII.GetString(wav, chunk, 4);
					if (id == "fmt " && chunk + 24 <= wav.Length)
					{
						channels = LittleEndian(wav, chunk + 10, 2);
						frequency = LittleEndian(wav, chunk + 12, 4);
						bitsPerSample = LittleEndian(wav, chunk + 22, 2);
					}
					else if (id == "data" && channels > 0 && bitsPerSample > 0)
						samples = LittleEndian(wav, chunk + 4, 4) / (channels * bitsPerSample / 8);
				}
			}
			return AudioClip.Create(FileName(), samples, channels, frequency, threeD, stream);
		}

		public void Dispose()
		{
			data = null;
		}

		private string FileName()
		{
			return Path.GetFileNameWithoutExtension(AssetBundle.IsRemote(url) ? url : AssetBundle.LocalPath(url));
		}

		private static int BigEndian(byte[] bytes, int at)
		{
			return (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
		}

		private static int LittleEndian(byte[] bytes, int at, int count)
		{
			int value = 0;
			for (int i = count - 1; i >= 0; i--)
				value = (value << 8) | bytes[at + i];
			return value;
		}
	}

	// A bundle file can't be decoded here: an AssetBundle is a set of named prefabs the host registers under a URL
	// (Player.RegisterAssetBundle); each WWW of that URL gets its own bundle over them.
	public class AssetBundle : Object
	{
		private static Dictionary<string, AssetBundle> registry = new Dictionary<string, AssetBundle>();
		private Object m_MainAsset;
		private List<Object> assets = new List<Object>();
		private bool unloaded;

		// For the host: the main asset and the assets Load finds by their names (the main asset is found by name too).
		public AssetBundle(GameObject mainAsset, params GameObject[] named)
		{
			m_MainAsset = mainAsset;
			if (mainAsset != null)
				assets.Add(mainAsset);
			assets.AddRange(named);
		}

		internal AssetBundle(AssetBundle registered)
		{
			name = registered.name;
			m_MainAsset = registered.m_MainAsset;
			assets = registered.assets;
		}

		public Object mainAsset { get { return unloaded ? null : m_MainAsset; } }

		public Object Load(string name)
		{
			if (!unloaded)
				foreach (Object asset in assets)
					if (asset != null && asset.name == name)
						return asset;
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}

		internal static void Register(string url, AssetBundle bundle)
		{
			registry[Key(url)] = bundle;
		}

		internal static void ClearRegistry()
		{
			registry.Clear();
		}

		internal static AssetBundle Find(string url)
		{
			AssetBundle bundle;
			return registry.TryGetValue(Key(url), out bundle) ? bundle : null;
		}

		internal static bool IsRemote(string url)
		{
			return url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
		}

		// "file://" URLs and plain paths name the same file.
		internal static string LocalPath(string url)
		{
			return url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
		}

		// A remote URL as written; a local one by its full path, so either spelling of a file finds its bundle.
		private static string Key(string url)
		{
			return IsRemote(url) || LocalPath(url).Length == 0 ? url : Path.GetFullPath(LocalPath(url));
		}
	}
}
