/*
 * Wraps the Fingerprint component for login, code redemption, parent gate, owned items, trophies
 * and metrics. Init instantiates the Fingerprint prefab, subscribes the static handlers below to
 * its events and yields every frame until OnLoginComplete fires. Each request coroutine clears a
 * completion flag and its result fields, calls into Fingerprint, then yields until the matching
 * handler sets the flag; callers read the results from the static fields afterwards. Each request
 * type shares one flag, so only one request of a type can be waited on at a time. The owned-item
 * list and the metrics table exist only once Init has passed login.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UnityEngine;
using System;

static class FPHelper
{
    /// <summary>
    /// Completion flags set by the event handlers and polled by the request coroutines.
    /// </summary>
    private static bool _loginComplete = false;
    private static bool _parentGateComplete = false;
    private static bool _redeemComplete = false;
    private static bool _addItemComplete = false;
    internal static Fingerprint script;
    /// <summary>
    /// Raw records from getOwnedItems, each a Hashtable with an itemId entry; refreshed at login
    /// and after a successful AddOwnedItem.
    /// </summary>
    private static ArrayList _ownedItems;
    internal static bool ParentGateSuccessful = false;
    internal static bool Redeemed = false;
    internal static string Receipt = null;
    internal static bool AddedItem = false;
    /// <summary>
    /// One table reused by every attribute metric: each overload clears it, fills it and passes it
    /// to Fingerprint.metric.
    /// </summary>
    private static Hashtable _metrics;
    private static bool _offlineGuest = false;

    /// <summary>
    /// Starts from true, so a missing avatar description or an empty name counts as an offline
    /// guest; otherwise only the exact name Guest does.
    /// </summary>
    private static void IsOfflineGuest()
    {
        // Get user info and see if our username is 'Guest'
        _offlineGuest = true;
        Hashtable user = Fingerprint.avatarDescription();
        if (user != null)
        {
            string name = (string)user["name"];
            if (!string.IsNullOrEmpty(name))
            {
                _offlineGuest = (name == "Guest");
                Debug.Log("Fingerprint.avatarDescription(): name = " + name);
            }
            else
            {
                Debug.Log("Fingerprint.avatarDescription(): name entry is null");
            }
        }
        else
        {
            Debug.Log("Fingerprint.avatarDescription() returned null");
        }
    }

    internal static IEnumerator Init()
    {
        _loginComplete = false;
        Debug.Log("%%%% Initializing Fingerprint");

        GameObject fp = GameObject.Instantiate(Resources.Load<GameObject>("Fingerprint")) as GameObject;
        script = fp.GetComponent<Fingerprint>();
        // Keeps the component and its events alive across scene loads.
        GameObject.DontDestroyOnLoad(fp);

        // Attached before Initialize, so callbacks raised during initialization reach these
        // handlers.
        Fingerprint.onLoading += OnLoading;
        Fingerprint.onLoginComplete += OnLoginComplete;
        Fingerprint.onUIOpen += OnUIOpen;
        Fingerprint.onUIComplete += OnUIComplete;
        Fingerprint.onRedeemGUID += OnRedeemGUID;
        Fingerprint.onAddOwnedItem += OnAddOwnedItem;
        Fingerprint.onParentGate += OnParentGate;
        Fingerprint.onUploadComplete += OnUploadComplete;
        Fingerprint.onGameUpdate += OnGameUpdate;

        Fingerprint.Initialize();
        Debug.Log("%%%% Fingerprint initialized");

        // Polls once per frame until OnLoginComplete sets the flag; there is no timeout.
        while (!_loginComplete)
        {
            yield return null;
        }

        // The metrics table is created only here, after login, so the attribute Metric overloads
        // fail before this point.
        _metrics = new Hashtable();

        Metric("BYS" + Global.GameType + "_MenuStart");
    }

    internal static IEnumerator Redeem(string guid)
    {
        // Results are reset first so a caller never reads the previous redemption's values;
        // OnRedeemGUID fills them in.
        Redeemed = false;
        Receipt = string.Empty;
        _redeemComplete = false;
        Debug.Log("About to call Fingerprint.redeemGUID");
        Fingerprint.redeemGUID(guid);
        Debug.Log("starting the check of !_redeemComplete");
        while (!_redeemComplete)
        {
            yield return null;
        }
        Debug.Log("_redeemComplete is now not false");
    }

    internal static IEnumerator DoParentGate()
    {
        ParentGateSuccessful = false;
        _parentGateComplete = false;
        // Starts the gate with an empty options table; OnParentGate reports the outcome through
        // ParentGateSuccessful.
        Fingerprint.parentGate(new Hashtable());
        while (!_parentGateComplete)
        {
            yield return null;
        }
    }

    internal static IEnumerator AddOwnedItem(string id, string receipt)
    {
        Debug.Log("FPHelper.AddOwnedItem(" + id + ")");
        AddedItem = false;
        // Items already in the cached list are skipped, leaving AddedItem false.
        if (!IsOwned(id))
        {
            _addItemComplete = false;
            // The second argument is true when receipt is null or empty; a null receipt becomes
            // GenerateReceipt(id), which is the id. Example: AddOwnedItem("cap", null) sends
            // ("cap", true, "cap"), while an empty receipt sends ("cap", true, "").
            Fingerprint.addOwnedItem(id, string.IsNullOrEmpty(receipt), receipt == null ? GenerateReceipt(id) : receipt);
            while (!_addItemComplete)
            {
                yield return null;
            }
            if (AddedItem)
            {
                // Refetched only on success so IsOwned then includes the new item.
                _ownedItems = Fingerprint.getOwnedItems();
            }
        }
        else
        {
            Debug.Log("I think it's already owned: " + id);
        }
    }

    internal static bool IsOwned(string id)
    {
        // Linear scan over each record's itemId; needs the list loaded at login.
        foreach (object obj in _ownedItems)
        {
            Hashtable item = (Hashtable)obj;
            if ((string)item["itemId"] == id)
            {
                return true;
            }
        }
        return false;
    }

    internal static List<string> OwnedItems
    {
        get
        {
            // Builds a fresh list of ids on every read.
            List<string> items = new List<string>(_ownedItems.Count);
            foreach (object obj in _ownedItems)
            {
                Hashtable item = (Hashtable)obj;
                items.Add((string)item["itemId"]);
            }
            return items;
        }
    }

    internal static void Metric(string metricId)
    {
        Fingerprint.metric(metricId, null);
    }

    internal static void Metric(string metricId, string attribute)
    {
        _metrics.Clear();
        // The attribute is sent as a key with a null value.
        _metrics.Add(attribute, null);
        Fingerprint.metric(metricId, _metrics);
    }

    internal static void Metric(string metricId, string attribute, int value)
    {
        _metrics.Clear();
        _metrics.Add(attribute, value);
        Fingerprint.metric(metricId, _metrics);
    }

    internal static void MetricGameSettings()
    {
        _metrics.Clear();
        _metrics.Add("Innings", Profile.instance.numberOfInnings);
        _metrics.Add("Bat", Profile.instance.selectedBat);
        _metrics.Add("Ball", Profile.instance.selectedBall);
        Fingerprint.metric("BYS" + Global.GameType + "_ConfirmGameSettings", _metrics);
    }

    internal static void MetricRoster()
    {
        _metrics.Clear();
        List<string> roster = new List<string>();
        // Collects the IDs of placed players so each kid is reported as 1 if placed and 0
        // otherwise.
        foreach (var player in Global.playerPositions)
        {
            roster.Add(player.Key.ID);
        }
        foreach (var kid in Global.kids)
        {
            // Keeps the text after the last slash, e.g. Kids/Kid1 becomes Kid1, which is matched
            // against player IDs; two kids with the same short name make Hashtable.Add throw
            // ArgumentException.
            string shortKidName = kid.Name;
            int l = shortKidName.LastIndexOf('/');
            if (l >= 0)
            {
                shortKidName = shortKidName.Substring(l + 1);
            }
            _metrics.Add(shortKidName, roster.Contains(shortKidName) ? 1 : 0);
        }
        Fingerprint.metric("BYS" + Global.GameType + "_ConfirmRoster", _metrics);
    }
    
    internal static void MetricScreen(string screenId)
    {
        Fingerprint.metricScreen(screenId);
    }

    internal static void AwardTrophy(string trophyId)
    {
        Fingerprint.addTrophy(trophyId);
    }

    private static ReadOnlyCollection<Trophy> GetTrophies()
    {
        // Turns each raw record into a Trophy already awarded at its stored date, read as UTC
        // seconds since the epoch; the date entry must unbox as long. Returns null when
        // Fingerprint gives no list.
        ArrayList trophies = Fingerprint.getTrophies();
        if (trophies != null)
        {
            List<Trophy> list = new List<Trophy>(trophies.Count);
            for (int i = 0; i < trophies.Count; ++i)
            {
                Hashtable trophy = (Hashtable)trophies[i];
                string id = (string)trophy["trophyId"];
                DateTime date = DateExtension.ToDateTime(DateTimeKind.Utc, (long)trophy["date"]);
                var t = new Trophy(id);
                t.AwardInternal(date);
                list.Add(t);
            }
            return list.AsReadOnly();
        }
        return null;
    }

    internal static ReadOnlyCollection<Trophy> UserTrophies
    {
        // Rebuilt from Fingerprint on every read.
        get { return GetTrophies(); }
    }

    #region Delegate Functions
    // The following functions are registered with the Fingerprint component in Init.

    // Notification that Fingerprint is Loading or has completed Loading
    private static void OnLoading(bool loading)
    {
        Debug.Log("FPHelper.OnLoading()");
    }

    // Notification that Login has completed
    private static void OnLoginComplete()
    {
        Debug.Log("FPHelper.OnLoginComplete()");
        // Releases the wait in Init; guest status, trophies and owned items are then loaded in the
        // same callback.
        _loginComplete = true;
        IsOfflineGuest();
        Trophies.OnLogin();
        _ownedItems = Fingerprint.getOwnedItems();
        foreach (object rawItem in _ownedItems)
        {
            Hashtable item = rawItem as Hashtable;
            Debug.Log("itemId:" + item["itemId"] + ", bVirtual:" + item["bVirtual"] + ", date:" + item["date"]);
        }
    }

    // Notification that UI has opened
    private static void OnUIOpen()
    {
        Debug.Log("FPHelper.OnUIOpen()");
        Metric("BYS" + Global.GameType + "_HUB");
    }

    // Notification that UI has closed
    private static void OnUIComplete(string mode)
    {
        Debug.Log("FPHelper.OnUIComplete(): " + mode);
    }

    // Notification that the GUID has been redeemed. if result is null, no code (or good code) was entered. if result is blank, the code entered was bad
    private static void OnRedeemGUID(string receipt)
    {
        Debug.Log("FPHelper.OnRedeemGUID(): " + (receipt != null ? (receipt.Length > 0 ? "<received>" : "<empty>") : "<null>"));
        _redeemComplete = true;
        Receipt = receipt;
        // Redeemed is true only for a non-empty receipt.
        Redeemed = !string.IsNullOrEmpty(Receipt);
    }
    
    //  Notification that an owned item has been added
    private static void OnAddOwnedItem( bool success)
    {
        Debug.Log("FPHelper.AddOwnedItem(): " + success);
        _addItemComplete = true;
        // The flag releases the loop in AddOwnedItem, which then checks AddedItem.
        AddedItem = success;
    }

    //  Notification that the parent gate has been passed
	private static void OnParentGate(bool isParent, Hashtable data) {
		Debug.Log ("FPHelper.OnParentGate(): " + isParent);
        ParentGateSuccessful = isParent;
        _parentGateComplete = true;
	}

    private static void OnUploadComplete(int uploadId, bool success, string url)
    {
    }

    private static void OnGameUpdate(Hashtable gameState)
    {
    }
    #endregion

    #region AnimPD formulas

    internal static string GenerateReceipt(string id)
    {
        // The receipt is the id unchanged.
        return id;
    }

    #endregion
}
