// Stand-in for UnityEngine's assets and loading (Resources, AssetBundle as a zip archive, TextAsset, Texture2D, WWW over files and real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string _text;

		internal TextAsset(string text)
		{
			_text = text;
		}

		public string text
		{
			get { return _text; }
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal int w;
		internal int h;
		internal Color32[] pixels;

		public Texture2D(int width, int height)
		{
			w = width;
			h = height;
			pixels = new Color32[width * height];
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			w = image.Width;
			h = image.Height;
			pixels = new Color32[w * h];
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					int i = ((h - 1 - y) * w + x) * 4;
					pixels[y * w + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			}
			return true;
		}
	}

	public static class Resources
	{
		static readonly string[] extensions = { ".txt", ".json", ".xml", ".bytes", ".png", ".jpg" };

		/// <summary>
		/// Prefabs registered with the host come first. Then comes a file under dataPath/Resources
		/// with one of the listed extensions, tried in that order, where Unity searches its built
		/// resources.
		/// </summary>
		public static Object Load(string path)
		{
			var prefab = Host.Prefab(path);
			if (prefab != null)
			{
				return prefab;
			}
			foreach (var ext in extensions)
			{
				var file = Path.Combine(Application.dataPath, "Resources", path + ext);
				if (File.Exists(file))
				{
					return AssetFile.Make(path.Substring(path.LastIndexOf('/') + 1), ext, File.ReadAllBytes(file));
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		/// <summary>
		/// Does nothing here; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	static class AssetFile
	{
		internal static Object Make(string name, string ext, byte[] data)
		{
			switch (ext.ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					var texture = new Texture2D(1, 1);
					texture.LoadImage(data);
					texture.name = name;
					return texture;
				case ".prefab":
					var prefab = Host.Prefab(name);
					if (prefab == null)
					{
						prefab = Host.NewPrefab(name);
					}
					return prefab;
				default:
					var text = Encoding.UTF8.GetString(data);
					return new TextAsset(text.TrimStart('\uFEFF')) { name = name };
			}
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object asset;
	}

	public class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// Reads the file as a zip archive, not in Unity's bundle format, and keys each entry by
		/// its file name without extension.
		/// </summary>
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("AssetBundle not found: " + path);
				return null;
			}
			var bundle = new AssetBundle { name = Path.GetFileName(path) };
			using (var zip = ZipFile.OpenRead(path))
			{
				foreach (var entry in zip.Entries)
				{
					if (entry.Name.Length == 0)
					{
						continue;
					}
					using (var stream = entry.Open())
					using (var memory = new MemoryStream())
					{
						stream.CopyTo(memory);
						bundle.data[entry.FullName] = memory.ToArray();
					}
					bundle.entries.Add(new KeyValuePair<string, string>(Path.GetFileNameWithoutExtension(entry.Name), entry.FullName));
				}
			}
			return bundle;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			foreach (var entry in entries)
			{
				if (entry.Key != name)
				{
					continue;
				}
				Object asset;
				if (!loaded.TryGetValue(entry.Value, out asset))
				{
					asset = AssetFile.Make(name, Path.GetExtension(entry.Value), data[entry.Value]);
					loaded[entry.Value] = asset;
				}
				if (type.IsInstanceOfType(asset))
				{
					return asset;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads at once, so the request is already done when returned, where Unity loads in the
		/// background.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = Load(name, type) };
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task request;
		volatile bool done;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				request = Task.Run(() => Fetch(url));
				return;
			}
			var path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(path))
			{
				bytes = File.ReadAllBytes(path);
			}
			else
			{
				error = "Couldn't open file " + path;
			}
			done = true;
		}

		async Task Fetch(string address)
		{
			try
			{
				using (var response = await client.GetAsync(address))
				{
					if (response.IsSuccessStatusCode)
					{
						bytes = await response.Content.ReadAsByteArrayAsync();
					}
					else
					{
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		internal void Wait()
		{
			if (request != null)
			{
				request.Wait();
			}
		}

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>
		/// Only 0 or 1 here, never the fractions Unity reports while downloading.
		/// </summary>
		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		public string text
		{
			get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(1, 1);
				if (bytes != null)
				{
					t.LoadImage(bytes);
				}
				return t;
			}
		}

		public void Dispose()
		{
		}
	}
}
