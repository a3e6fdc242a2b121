/*
 * Two choices of algorithm for packing textures into an atlas.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

namespace DigitalOpus.MB.Core
{
	public enum MB2_PackingAlgorithmEnum
	{
		UnitysPackTextures, MeshBakerTexturePacker
	}
}
