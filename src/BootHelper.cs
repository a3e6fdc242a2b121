/*
 * Runs the one-time boot sequence as a coroutine, with nested work started on the caller's
 * MonoBehaviour. It sets up trophies, FPHelper and billing, fetches the DLC index for the current
 * game type, loads required packs and the profile, then restores and downloads pro packs. The
 * loaded flag makes later calls return immediately and tells Bootstrap whether boot completed.
 * showDownloadBar stays false until the index is loaded, so the bar only tracks pack downloads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

internal static class BootHelper
{
	internal static bool loaded;
	internal static bool showDownloadBar;
	/// <summary>
	/// Indexed by the GameType value, so the entries must follow that enum's order.
	/// </summary>
	static string[] version = {"v1.02", "v1.05", "v1.00"};

	internal static string Version
	{
		get
		{
			return version[(int)Global.GameType];
		}
	}
	
	internal static IEnumerator LoadStuff(MonoBehaviour monitor)
	{
		if (!loaded)
		{
			showDownloadBar = false;
			
			Trophies.Init();
			yield return monitor.StartCoroutine(FPHelper.Init());
			Billing.Init();

			{
				Dlc.RemoteUrl = "http://bys-" + Global.GameType.ToString().ToLowerInvariant() + "-dlc.gamecontent.example/" + version[(int)Global.GameType];
				Dlc.Currency = "USD";

				Debug.Log("%%%% Loading index from server");
				yield return monitor.StartCoroutine(Dlc.LoadIndexFromServer(monitor));
				Debug.Log("%%%% Finished loading index");
			}
			
			showDownloadBar = true;

			Debug.Log("%%%% Loading required packs");
			yield return monitor.StartCoroutine(Dlc.LoadRequiredPacks(monitor));
			Profile.Load();
			
			// Load owned pro dlcs based on FP
			
			var owned = FPHelper.OwnedItems;
			
			foreach (var ownedSku in owned)
			{
				var storeId = ownedSku;
				var level = 1;
				
				// A trailing digit from 0 to 2 is read as the pro level and removed. For example,
				// "abc2" becomes id "abc" at level 2; any other ending keeps level 1.
				if (storeId[storeId.Length - 1] >= '0' && storeId[storeId.Length - 1] <= '2')
				{
					level = storeId[storeId.Length - 1] - '0';
					storeId = storeId.Substring(0, storeId.Length - 1);
				}
				
				var pro = Dlc.GetItemById(storeId);
				
				if (pro != null)
				{
					var proLevel = 0;
					
					// A stored level is only replaced by a higher one, never lowered.
					if (!Profile.instance.pros.TryGetValue(storeId, out proLevel) || level > proLevel)
					{
						Debug.Log("Restoring " + storeId + " at level " + level);
						Profile.instance.pros[storeId] = level;
					}
				}
			}
			
			// Load DLC stored in profile
			
			Debug.Log("%%%% Loading extra pro packs");
			var keys = Profile.instance.pros.Keys;
			
			// The keys now include the levels just restored from owned SKUs, so their packs are
			// downloaded too.
			foreach (var id in keys)
			{
				var item = Dlc.GetItemById(id);
				
				if (item != null)
				{
					yield return monitor.StartCoroutine(Dlc.DownloadPack(item.Pack));
				}
			}

			loaded = true;
			Debug.Log("%%%% Bootstrap.LoadStuff() finished!");
		}
	}
}
