// Stand-in for ZXing.Net's Unity-only Color32LuminanceSource: luminance of Unity pixels (bottom row first) for the real ZXing.Net.
using UnityEngine;

namespace ZXing
{
	public class Color32LuminanceSource : BaseLuminanceSource
	{
		public Color32LuminanceSource(Color32[] color32s, int width, int height)
			: base(width, height)
		{
			for(int y = 0; y < height; y++)
			{
				int from = (height - 1 - y) * width;
				int to = y * width;
				for(int x = 0; x < width; x++)
				{
					Color32 c = color32s[from + x];
					luminances[to + x] = (byte)((c.r * RChannelWeight + c.g * GChannelWeight + c.b * BChannelWeight) >> ChannelWeight);
				}
			}
		}

		Color32LuminanceSource(byte[] luminances, int width, int height)
			: base(luminances, width, height)
		{
		}

		protected override LuminanceSource CreateLuminanceSource(byte[] newLuminances, int width, int height)
		{
			return new Color32LuminanceSource(newLuminances, width, height);
		}
	}
}
