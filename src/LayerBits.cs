using UnityEngine;

/// <summary>
/// Raw layer indices; shifting 1 by each gives the masks in Layer, e.g. 1 &lt;&lt; 10 = 0x400.
/// </summary>
public enum LayerBits
{
	BackgroundUI = 10,
	ForegroundUI = 11,
}
