// Stand-in for the Fingerprint Play SDK: signs in as the offline user "Guest", keeps owned items, trophies and metrics in memory, and answers no to the parent gate and to redeem.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fingerprint : MonoBehaviour
{
	public delegate void AddOwnedItemHandler(bool bSuccess);
	public delegate void GameUpdateHandler(Hashtable game);
	public delegate void LoadingHandler(bool bLoading);
	public delegate void LoginCompleteHandler();
	public delegate void ParentGateHandler(bool isParent, Hashtable details);
	public delegate void RedeemGUIDHandler(string guid);
	public delegate void UICompleteHandler(string mode);
	public delegate void UIOpenHandler();
	public delegate void UploadCompleteHandler(int uploadId, bool bSuccess, string url);

	public static event AddOwnedItemHandler onAddOwnedItem;
	public static event GameUpdateHandler onGameUpdate;
	public static event LoadingHandler onLoading;
	public static event LoginCompleteHandler onLoginComplete;
	public static event ParentGateHandler onParentGate;
	public static event RedeemGUIDHandler onRedeemGUID;
	public static event UICompleteHandler onUIComplete;
	public static event UIOpenHandler onUIOpen;
	public static event UploadCompleteHandler onUploadComplete;

	static bool loggedIn;
	static readonly ArrayList ownedItems = new ArrayList();
	static readonly ArrayList trophies = new ArrayList();
	static readonly List<string> receipts = new List<string>();
	static bool passNextParentGate;
	static bool redeemNextGUID;

	internal static bool HubButtonShown;
	internal static readonly List<KeyValuePair<string, Hashtable>> Metrics = new List<KeyValuePair<string, Hashtable>>();
	internal static readonly List<string> Screens = new List<string>();

	public static void Initialize()
	{
		if(onLoading != null)
		{
			onLoading(true);
		}
		loggedIn = true;
		if(onLoading != null)
		{
			onLoading(false);
		}
		if(onLoginComplete != null)
		{
			onLoginComplete();
		}
	}

	public static Hashtable avatarDescription()
	{
		if(!loggedIn)
		{
			return null;
		}

		Hashtable user = new Hashtable();
		user["name"] = "Guest";
		return user;
	}

	public static void showHubButton(bool bShow)
	{
		HubButtonShown = bShow;
	}

	public static void redeemGUID(string guid)
	{
		string receipt = string.Empty;
		if(redeemNextGUID && loggedIn && !string.IsNullOrEmpty(guid))
		{
			receipt = Guid.NewGuid().ToString("N");
			receipts.Add(receipt);
		}
		redeemNextGUID = false;

		if(onRedeemGUID != null)
		{
			onRedeemGUID(receipt);
		}
	}

	public static void addOwnedItem(string itemId, bool bVirtual, string receipt)
	{
		bool added = loggedIn && !string.IsNullOrEmpty(itemId) && (bVirtual || receipts.Remove(receipt));
		if(added && !Has(ownedItems, "itemId", itemId))
		{
			Hashtable item = new Hashtable();
			item["itemId"] = itemId;
			item["bVirtual"] = bVirtual;
			item["date"] = Now();
			ownedItems.Add(item);
		}

		if(onAddOwnedItem != null)
		{
			onAddOwnedItem(added);
		}
	}

	public static ArrayList getOwnedItems()
	{
		return Copy(ownedItems);
	}

	public static void addTrophy(string trophy)
	{
		if(loggedIn && !Has(trophies, "trophyId", trophy))
		{
			Hashtable entry = new Hashtable();
			entry["trophyId"] = trophy;
			entry["date"] = Now();
			trophies.Add(entry);
		}
	}

	public static ArrayList getTrophies()
	{
		return Copy(trophies);
	}

	public static void parentGate(Hashtable data)
	{
		bool isParent = passNextParentGate;
		passNextParentGate = false;

		if(onParentGate != null)
		{
			onParentGate(isParent, new Hashtable());
		}
	}

	public static void metric(string metricID, Hashtable data)
	{
		Metrics.Add(new KeyValuePair<string, Hashtable>(metricID, data == null ? null : (Hashtable)data.Clone()));
	}

	public static void metricScreen(string screenID)
	{
		Screens.Add(screenID);
	}

	internal static void PassNextParentGate()
	{
		passNextParentGate = true;
	}

	internal static void RedeemNextGUID()
	{
		redeemNextGUID = true;
	}

	internal static void RegisterPrefab()
	{
		GameObject prefab = Host.NewPrefab("Fingerprint");
		prefab.AddComponent<Fingerprint>();
	}

	internal static void Reset()
	{
		loggedIn = false;
		ownedItems.Clear();
		trophies.Clear();
		receipts.Clear();
		passNextParentGate = false;
		redeemNextGUID = false;
		HubButtonShown = false;
		Metrics.Clear();
		Screens.Clear();
		onAddOwnedItem = null;
		onGameUpdate = null;
		onLoading = null;
		onLoginComplete = null;
		onParentGate = null;
		onRedeemGUID = null;
		onUIComplete = null;
		onUIOpen = null;
		onUploadComplete = null;
	}

	static long Now()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	static bool Has(ArrayList entries, string key, string id)
	{
		foreach(Hashtable entry in entries)
		{
			if((string)entry[key] == id)
			{
				return true;
			}
		}
		return false;
	}

	static ArrayList Copy(ArrayList entries)
	{
		ArrayList copy = new ArrayList(entries.Count);
		foreach(Hashtable entry in entries)
		{
			copy.Add(entry.Clone());
		}
		return copy;
	}
}
