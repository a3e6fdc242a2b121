using UnityEngine;

/// <summary>
/// Layer bit masks where each value is 1 shifted left by a layer index, so BackgroundUI 0x400 is 1
/// &lt;&lt; 10, matching LayerBits.BackgroundUI, and the flags can be OR'd together.
/// </summary>
[System.FlagsAttribute]
public enum Layer
{
	Default         = 0x00000001,
	TransparentFX	= 0x00000002,
	IgnoreRaycast	= 0x00000004,
	Water			= 0x00000010,
	UI				= 0x00000020,
	Triggers   		= 0x00000100,
	Players     	= 0x00000200,
	BackgroundUI   	= 0x00000400,
	ForegroundUI   	= 0x00000800,
	StrikeZone     	= 0x00001000,
	Ball     		= 0x00002000,
	Arcade   		= 0x00008000,
	BallCheck   	= 0x00010000,
	Bat   	   		= 0x00080000,
}
