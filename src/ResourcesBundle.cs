/*
 * Keeps one persistent component that opens an asset bundle file from the data folder and serves
 * synchronous and asynchronous loads from it through static methods. The constructor claims the
 * static instance, Awake destroys any later copy and keeps the first across scene loads, and the
 * Start coroutine opens the bundle after one fixed-update wait. Callers should check initialized
 * first, because Load and LoadAsync go straight to the bundle field, which stays null until Start
 * has opened the file.
 */
using UnityEngine;
using System.Collections;

public class ResourcesBundle : MonoBehaviour {

	public static ResourcesBundle instance;
	
	private AssetBundle resourcesBundle;

	public bool initialized = false;

	/// <summary>
	/// Unity creates this component, so the static instance points at the first one constructed; a
	/// copy from the scene loaded again removes itself in Awake.
	/// </summary>
	public ResourcesBundle()
	{
		if( instance == null )
			instance = this;
	}
	
	private void Awake() {
		// A copy constructed after the instance was claimed destroys its whole GameObject and
		// returns before DontDestroyOnLoad, so only the first copy survives scene changes.
		if( instance != this )
		{
			Destroy( gameObject );
			return;
		}
	    DontDestroyOnLoad( gameObject );
	}

	private void OnDestroy()
	{
		if( Debug.isDebugBuild )
		{
			Debug.Log( "Resources bundle Thrown out" );
		}
	}
	
	private IEnumerator Start() {

		if( Debug.isDebugBuild )
		{
			Debug.Log( "Resources bundle instance set as " + instance );
		}

		// The bundle is opened only after one fixed-update wait, so loads requested before then
		// find no bundle.
		yield return new WaitForFixedUpdate();
		
		//Load the Generic resources bundle
		string assetBundleName = "ResourcesBundle.unity3d";
		// The path is Application.dataPath joined to the file name with a backslash separator.
		string path = "" + Application.dataPath + "\\" + assetBundleName;
		resourcesBundle = AssetBundle.CreateFromFile( path );

		if( Debug.isDebugBuild )
		{
			Debug.Log( "Resources bundle created as " + resourcesBundle );
		}

		// initialized becomes true only when the file opened; if it failed, the flag stays false
		// and no retry is made.
		if( resourcesBundle != null )
		{
			Debug.Log( "resource bundle is not null" );
			initialized = true;

		}
	}
	
	public static Object Load(string path)
	{

		if( Debug.isDebugBuild )
		{
			Debug.Log( "Load trying to load this path" + path );
		}

	    return instance.LoadFromBundle(path);
	}

	public static AssetBundleRequest LoadAsync(string path, System.Type type)
	{
	    return instance.LoadFromBundleAsync(path, type);
	}

	private Object LoadFromBundle(string path)
	{

		if( Debug.isDebugBuild )
		{
			Debug.Log( "LoadFromBundle trying to load this path" + path );
		}

	    return resourcesBundle.Load(path);
	}	

	private AssetBundleRequest LoadFromBundleAsync(string path, System.Type type)
	{
	    return resourcesBundle.LoadAsync(path, type);
	}	
}
