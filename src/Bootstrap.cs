/*
 * Boot scene driver. It copies the inspector's game type to Global, requests the expansion file
 * when its path is empty, and waits for BootHelper to load. It then loads the scene named after
 * the game type, or shows a warning if loading did not finish. Update mirrors DLC download
 * progress on the bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bootstrap : MonoBehaviour
{
	public GameType gameType;
	public UIProgressBar progressBar;

	void Start()
	{
		Global.GameType = gameType;
		StartCoroutine(LoadStuff());
	}

	void Update()
	{
		progressBar.gameObject.SetActive(BootHelper.showDownloadBar && Dlc.downloading);
		progressBar.value = Dlc.GetPercentLoaded();
	}

	IEnumerator LoadStuff()
	{
		var expPath = GooglePlayDownloader.GetExpansionFilePath();
		var mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		
		if (string.IsNullOrEmpty(mainPath))
		{
			GooglePlayDownloader.FetchOBB();
		}

		yield return StartCoroutine(BootHelper.LoadStuff(this));

		if (BootHelper.loaded)
		{
			if (Global.GameType == GameType.Basketball)
			{
				var initial = gameObject.FindChild("/UI Root/Panel/Initial");
				var legal = gameObject.FindChild("/UI Root/Panel/Legal");
				
				if (initial != null)
				{
					initial.SetActive(false);
				}
				
				if (legal != null)
				{
					legal.SetActive(true);
				}
				
				// Basketball swaps the initial panel for the legal panel and holds it two seconds
				// before loading the scene.
				yield return new WaitForSeconds(2);
			}
			
			Application.LoadLevel(gameType.ToString());
		}
		else
		{
			var warning = gameObject.FindChild("/UI Root/Warning");
			
			if (warning != null)
			{
				warning.SetActive(true);
			}
		}
	}
}
