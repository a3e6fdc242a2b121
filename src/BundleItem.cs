/*
 * Pairs a named AssetBundle with a DlcPack; Global keeps lists of these.
 */
using UnityEngine;

class BundleItem
{
	public string Name { get; set; }
	public AssetBundle Bundle { get; set; }
	public DlcPack Pack { get; set; }
}
