// Stand-in for UnityEngine's WebCamTexture: one camera whose frames are the PNG named by WEBCAM_PICTURE, scaled to the requested size; blank without one.
using System;
using System.IO;

namespace UnityEngine
{
	public struct WebCamDevice
	{
		internal string deviceName;

		public string name
		{
			get { return deviceName; }
		}
	}

	public class WebCamTexture : Texture
	{
		readonly int w;
		readonly int h;
		Color32[] frame;
		string framePath;
		bool playing;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
		{
			name = deviceName;
			w = requestedWidth;
			h = requestedHeight;
		}

		public static WebCamDevice[] devices
		{
			get { return new[] { new WebCamDevice { deviceName = "Camera" } }; }
		}

		public int width
		{
			get { return w; }
		}

		public int height
		{
			get { return h; }
		}

		public bool didUpdateThisFrame
		{
			// True on every frame while playing in this stub; Unity's is true only when a new
			// camera frame has arrived.
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public Color32[] GetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length != w * h)
			{
				colors = new Color32[w * h];
			}
			var path = Environment.GetEnvironmentVariable("WEBCAM_PICTURE");
			if (frame == null || path != framePath)
			{
				framePath = path;
				frame = Picture(path);
			}
			Array.Copy(frame, colors, colors.Length);
			return colors;
		}

		Color32[] Picture(string path)
		{
			var pixels = new Color32[w * h];
			if (string.IsNullOrEmpty(path))
			{
				return pixels;
			}
			var picture = new Texture2D(1, 1);
			if (!File.Exists(path) || !picture.LoadImage(File.ReadAllBytes(path)))
			{
				Debug.LogError("WebCamTexture: cannot read the picture " + path);
				return pixels;
			}
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					pixels[y * w + x] = picture.pixels[(int)((long)y * picture.h / h) * picture.w + (int)((long)x * picture.w / w)];
				}
			}
			return pixels;
		}
	}
}
