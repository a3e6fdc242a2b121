/*
 * Option enums for mesh combining. MB_OutputOptions and MB2_OutputOptions share member names but
 * not numbers: bakeIntoPrefab is 0 in the first and 2 in the second. A cast between them therefore
 * changes the meaning.
 */
using UnityEngine;
using DigitalOpus.MB.Core;

namespace DigitalOpus.MB.Core
{
	public enum MB_RenderType
	{
		/***
		mesh Renderer + mesh Filter or SkinnedMeshRenderer
		*/
		meshRenderer,skinnedMeshRenderer
	} ;
	
	public enum MB_OutputOptions 
	{
		bakeIntoPrefab, 
		bakeMeshsInPlace, 
		bakeTextureAtlasesOnly,
		bakeIntoSceneObject
	};
	
    public enum MB_ObjsToCombineTypes
    {
    	prefabOnly,
    	sceneObjOnly,
    	dontCare
    }

	public enum MB2_OutputOptions 
	{
		bakeIntoSceneObject,
		bakeMeshAssetsInPlace,
		bakeIntoPrefab 
	};

	/// <summary>
	/// Levels run from none = 0 to trace = 5 in declared order, so a higher number is a more
	/// detailed level.
	/// </summary>
	public enum MB2_LogLevel
	{
        none,
		error,
		warn,
		info,
		debug,
		trace
	}

	public enum MB2_ValidationLevel
	{
		none, quick, robust
	}

    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping,
        ignore_UV2,
        copy_UV2_unchanged,
        generate_new_UV2_layout
    }

}
