/*
 * Parses a downloadable-content index XML into packs and items, and fetches, decompresses and
 * caches the packs' asset bundles. The static Dlc class drives the flow. LoadIndexFromServer
 * downloads the index and, on a network error, falls back to LoadIndexOffline, which tries the
 * local cache and then streaming assets. Whichever text is found goes to DlcIndex, which builds a
 * DlcPack per Pack node (dropping packs whose AppVersion exceeds the running assembly's), and each
 * pack builds its DlcItem entries. DownloadPack then opens one pack's bundle from cache or the
 * network, stores it on the pack and passes the pack to AssetLoader.LoadIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using Lz4;

/// <summary>
/// One entry of a pack, filled entirely from its Item XML node in the constructor; its properties
/// cannot be changed from outside afterwards.
/// </summary>
class DlcItem
{
    /// <summary>
    /// Mojometer texts indexed by level; stays null when the item has no Mojo nodes, which is what
    /// IsMojo reports.
    /// </summary>
    private string[] _mojo = null;

    public DlcItem(XmlNode node, DlcPack pack)
    {
        Pack = pack;
        // {PackId} in the Id is replaced with the pack's id, e.g. "{PackId}_cap" in pack "sports"
        // gives "sports_cap"; Pack is assigned first because LoadString reads Pack.Id later.
        Id = node.GetAttributeString("Id", string.Empty).Replace("{PackId}", pack.Id);
        IsNew = node.GetAttributeBool("IsNew", false);
        Filter = node.GetAttributeString("Filter", string.Empty);
        LowDetailItemId = node.GetAttributeString("LODItemId", string.Empty);
        Name = node.GetLocalizedText("Name");
        Description = node.GetLocalizedText("Desc");
        Hidden = node.GetAttributeBool("Hidden", false);
        Requires = node.GetAttributeString("Requires", string.Empty);
        StoreId = node.GetAttributeString("StoreId", string.Empty);
        string imageBase = node.GetAttributeString("Image", string.Empty);
        // Without an Image attribute ImageUrl stays null; otherwise it is RemoteUrl plus the
        // relative path with {PackId} and {ItemId} filled in, so RemoteUrl must hold its final
        // value before the index is parsed.
        if (!string.IsNullOrEmpty(imageBase))
        {
            ImageUrl = Dlc.RemoteUrl + "/" + imageBase.Replace("{PackId}", pack.Id).Replace("{ItemId}", Id);
        }

        XmlNodeList moneyNodes = node.SelectNodes("Price");
        XmlNode igcPriceNode = null;
        XmlNode usdPriceNode = null;
        XmlNode localPriceNode = null;
        // The IGC test runs first, then the configured Dlc.Currency, then USD, so with the default
        // Currency of USD a USD price lands in localPriceNode; if a currency appears twice, the
        // last node wins.
        foreach (XmlNode moneyNode in moneyNodes)
        {
            string prop = moneyNode.GetAttributeString("Currency", string.Empty);
            if (prop == "IGC")
            {
                igcPriceNode = moneyNode;
            }
            else if (prop == Dlc.Currency)
            {
                localPriceNode = moneyNode;
            }
            else if (prop == "USD")
            {
                usdPriceNode = moneyNode;
            }
        }
        // In-game currency and real money exclude each other: when both appear, an error is logged
        // and Price stays 0 with Currency null.
        if (igcPriceNode != null && (usdPriceNode != null || localPriceNode != null))
        {
            Debug.LogError("DLC: Item " + Id + " in pack " + pack.Id + " has IGC and real money prices");
        }
        else
        {
            // Preference is local currency, then USD, then IGC. Example: with Dlc.Currency "EUR"
            // and Price nodes EUR 199 and USD 249, Price becomes 199 and Currency "EUR"; with no
            // Price node at all, Price stays 0.
            if (localPriceNode != null)
            {
                Price = localPriceNode.GetAttributeInt("Units", 0);
                Currency = localPriceNode.GetAttributeString("Currency", string.Empty);
            }
            else if (usdPriceNode != null)
            {
                Price = usdPriceNode.GetAttributeInt("Units", 0);
                Currency = usdPriceNode.GetAttributeString("Currency", string.Empty);
            }
            else if (igcPriceNode != null)
            {
                Price = igcPriceNode.GetAttributeInt("Units", 0);
                Currency = igcPriceNode.GetAttributeString("Currency", string.Empty);
            }
        }

        XmlNodeList consumableNodes = node.SelectNodes("Consumable");
        // Any Consumable child marks the item consumable; each becomes a Consumable with its Type
        // (placeholders filled by LoadString), its Quantity defaulting to 0, and a third argument
        // of 0.
        if (consumableNodes.Count > 0)
        {
            this.IsConsumable = true;
            Consumables = new List<Consumable>(consumableNodes.Count);
            foreach (XmlNode consumableNode in consumableNodes)
            {
                string innerType = LoadString(consumableNode, "Type");
                int quantity = consumableNode.GetAttributeInt("Quantity", 0);
                Consumables.Add(new Consumable(innerType, quantity, 0));
            }
        } 

        // For mojometer presence and descriptions
        XmlNodeList mojoNodes = node.SelectNodes("Mojo");
        if (mojoNodes.Count > 0)
        {
            // Three slots, so each Level attribute must be 0, 1 or 2 (a missing attribute counts
            // as 0); other values throw IndexOutOfRangeException. Levels not given stay null, and
            // a repeated level keeps the last text.
            _mojo = new string[3];
            foreach (XmlNode mojoNode in mojoNodes)
            {
                int level = mojoNode.GetAttributeInt("Level", 0);
                _mojo[level] = mojoNode.InnerText;
            }
        }
    }

    public DlcPack Pack
    {
        get;
        private set;
    }

    public string Id
    {
        get;
        private set;
    }

    public bool IsNew
    {
        get;
        private set;
    }

    public bool IsConsumable
    {
        get;
        private set;
    }

    public string Currency
    {
        get;
        private set;
    }

    public int Price
    {
        get;
        private set;
    }

    public string Filter
    {
        get;
        private set;
    }

    public string LowDetailItemId
    {
        get;
        private set;
    }

    public string Name
    {
        get;
        private set;
    }

    public string Description
    {
        get;
        private set;
    }

    public string ImageUrl
    {
        get;
        private set;
    }

    public string Requires
    {
        get;
        private set;
    }

    public List<Consumable> Consumables
    {
        get;
        private set;
    }

    public bool Hidden
    {
        get;
        private set;
    }

    public string StoreId
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets mojometer description relative to player level
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public string Mojo(int level)
    {
        // A level without its own Mojo node yields null here, while an item with no Mojo nodes at
        // all yields an empty string; level must be 0 to 2.
        if (_mojo != null)
        {
            return _mojo[level];
        }
        return string.Empty;
    }

    public bool IsMojo
    {
        get { return _mojo != null; }
    }

    private string LoadString(XmlNode node, string attributeName)
    {
        // Fills {PackId} and {ItemId} in the attribute, so Pack and Id must already be set, as the
        // constructor ensures before calling it.
        return node.GetAttributeString(attributeName, string.Empty).Replace("{PackId}", Pack.Id).Replace("{ItemId}", Id);
    }
}

/// <summary>
/// A content pack described by one Pack node: its download metadata plus its items keyed by id.
/// </summary>
class DlcPack
{
    /// <summary>
    /// Keyed by each item's resolved Id; a later Item with the same Id replaces an earlier one.
    /// </summary>
    private Dictionary<string, DlcItem> items = new Dictionary<string, DlcItem>();

    public DlcPack(XmlNode node)
    {
        Id = node.GetAttributeString("Id", string.Empty);
        // {PackId} is filled here, while {Platform} is left for DownloadPack to substitute.
        Url = node.GetAttributeString("Url", string.Empty).Replace("{PackId}", Id);
        // Defaults to 1 and is part of the cached bundle file name, so raising it makes
        // DownloadPack miss the old cached file and fetch again.
        Version = node.GetAttributeInt("Version", 1);
        string appVer = node.GetAttributeString("AppVersion", "1.0");
        // A string Version cannot parse becomes 999.999, which the DlcIndex filter treats as newer
        // than the app, so such a pack is normally left out of the index.
        try
        {
            AppVersion = new Version(appVer);
        }
        catch (Exception ex)
        {
            AppVersion = new Version(999, 999);
        }
        // Required packs are fetched by LoadRequiredPacks; BuiltIn packs still at Version 1 are
        // read from streaming assets instead of the server.
        Required = node.GetAttributeBool("Required", false);
        BuiltIn = node.GetAttributeBool("BuiltIn", false);
        Path = node.GetAttributeString("Path", string.Empty).Replace("{PackId}", Id);

        // A pack without an Items node, or without Item children, simply has no items.
        XmlNode itemsNode = node.SelectSingleNode("Items");
        if (itemsNode != null)
        {
            XmlNodeList itemNodes = itemsNode.SelectNodes("Item");
            if (itemNodes != null)
            {
                foreach (XmlNode itemNode in itemNodes)
                {
                    DlcItem item = new DlcItem(itemNode, this);
                    items[item.Id] = item;
                }
            }
        }
    }

    public string Id
    {
        get;
        private set;
    }

    public string Url
    {
        get;
        private set;
    }

    public int Version
    {
        get;
        private set;
    }

    public Version AppVersion
    {
        get;
        private set;
    }

    public bool Required
    {
        get;
        private set;
    }

    public bool BuiltIn
    {
        get;
        private set;
    }

    public string Path
    {
        get;
        private set;
    }
    // hold a ref to the asset bundle between downloading and index loading
    public AssetBundle Bundle
    {
        get;
        set;
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public DlcItem GetItem(string itemId)
    {
        DlcItem value;
        if (items.TryGetValue(itemId, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// A null filter returns every item; an empty string matches items that had no Filter
    /// attribute, since Filter defaults to empty.
    /// </summary>
    public List<DlcItem> GetItemsMatchingFilter(string filter)
    {
        List<DlcItem> values = new List<DlcItem>();
        foreach (DlcItem item in items.Values)
        {
            if (filter == null || item.Filter == filter)
            {
                values.Add(item);
            }
        }
        return values;
    }

    /// <summary>
    /// Returns the first match in dictionary enumeration order, or null; that order is not defined,
    /// so which item wins when several match is not fixed.
    /// </summary>
    public DlcItem GetItem(Func<DlcItem, bool> condition)
    {
        foreach (DlcItem i in items.Values)
        {
            if (condition(i))
            {
                return i;
            }
        }
        return null;
    }
}

/// <summary>
/// Holds the packs parsed from one index document, keyed by pack id, and searches across them.
/// </summary>
class DlcIndex
{
    Dictionary<string, DlcPack> packs = new Dictionary<string, DlcPack>();

    public DlcIndex(string xml)
    {
        XmlDocument indexDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
        // document.
        indexDoc.XmlResolver = null;
        indexDoc.LoadXml(xml);
        // The document needs a Dlc root with a Packs child; without it packsNode is null and the
        // next line throws NullReferenceException, failing the whole constructor.
        XmlNode packsNode = indexDoc.SelectSingleNode("Dlc/Packs");
        XmlNodeList packNodes = packsNode.SelectNodes("Pack");
        foreach (XmlNode packNode in packNodes)
        {
            DlcPack pack = new DlcPack(packNode);
            if (pack.AppVersion <= Dlc.AppVersion)
                packs[pack.Id] = pack;
        }
    }

    public DlcPack GetPack(string packId)
    {
        DlcPack value;
        if (packs.TryGetValue(packId, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Returns the first hit pack by pack; if an item id exists in several packs, which one is
    /// returned depends on dictionary order.
    /// </summary>
    public DlcItem GetItem(string itemId)
    {
        foreach (DlcPack pack in packs.Values)
        {
            DlcItem item = pack.GetItem(itemId);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Exposes the live dictionary rather than a copy; LoadRequiredPacks enumerates it.
    /// </summary>
    public Dictionary<string, DlcPack> Packs
    {
        get { return packs; }
    }

    /// <summary>
    /// Concatenates each kept pack's matches; a null filter returns every item of every kept pack.
    /// </summary>
    public List<DlcItem> GetItemsMatchingFilter(string filter)
    {
        List<DlcItem> values = new List<DlcItem>();
        foreach (DlcPack pack in packs.Values)
        {
            values.AddRange(pack.GetItemsMatchingFilter(filter));
        }
        return values;
    }

    public DlcItem GetItem(Func<DlcItem, bool> condition)
    {
        foreach (DlcPack pack in packs.Values)
        {
            DlcItem item = pack.GetItem(condition);
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }
}

/// <summary>
/// Owns the single loaded index, the requests in flight and the list of packs whose bundles are
/// open.
/// </summary>
static class Dlc
{
    /// <summary>
    /// Raised only while a pack is fetched from the server, and cleared at the start of every
    /// DownloadPack call and after each fetch.
    /// </summary>
    internal static bool downloading = false;
    /// <summary>
    /// Compared against each pack's AppVersion while DlcIndex parses the document.
    /// </summary>
    public static Version AppVersion;

    /// <summary>
    /// Pairs a pack with its running WWW request so GetPercentLoaded can read its progress.
    /// </summary>
    private class DlcDownload
    {
        public string id;
        public string url;
        public WWW www;
    }

    private static DlcIndex index = null;
    private static string baseURL = "https://cdn.example/BYS";
    private static string currency = "USD";
    private static readonly string indexName = "index.xml";
    private static readonly string bundleExt = ".unity3d";
    private static readonly string compressedBundleExt = bundleExt + ".lz4";
    /// <summary>
    /// Requests in flight; DownloadPack adds and removes entries around each fetch, and IsLoading
    /// and GetPercentLoaded read them.
    /// </summary>
    private static List<DlcDownload> downloads = new List<DlcDownload>();
    /// <summary>
    /// When true, GetDlcPath points at a DLC folder beside the project's Assets folder instead of
    /// persistent data.
    /// </summary>
    private static bool editorLoadLocal = false;
    /// <summary>
    /// Packs whose bundle is open; DownloadPack returns at once for any pack already listed.
    /// </summary>
    private static List<DlcPack> loadedPacks = new List<DlcPack>();

    /// <summary>
    /// Same test as IsIndexLoaded.
    /// </summary>
    public static bool HasIndex
    {
        get { return index != null; }
    }

    public static string RemoteUrl
    {
        get { return baseURL; }
        set { baseURL = value; }
    }

    public static string Currency
    {
        get { return currency; }
        set { currency = value; }
    }

    /// <summary>
    /// Substituted for {Platform} in pack URLs; fixed to Android.
    /// </summary>
    static string GetPlatformName()
    {
        string platformName = "Android";
        return platformName;
    }

    static string GetDlcPath()
    {
        string path = Application.persistentDataPath;
        if (editorLoadLocal)
            path = Application.dataPath + "/../DLC";
        return path;
    }

    static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static IEnumerator LoadIndexFromServer(MonoBehaviour monitor)
    {
        // Set before the index is parsed, because DlcIndex filters packs against it.
        AppVersion = Assembly.GetExecutingAssembly().GetName().Version;
        Log("^^^^ Loading index from server");
        using (WWW www = new WWW(baseURL + "/" + indexName))
        {
            yield return www;
            if (www.error == null)
            {
                Log("^^^^ Loading index into DLC");
                index = new DlcIndex(www.text);
                Log("^^^^ Loaded index into DLC");
            }
            else
            {
                // On a network error the offline loader runs as a nested coroutine on monitor, and
                // this coroutine waits for it to finish.
                Log("ERROR: " + www.error);
                // No error check here, if it's not there we'll default to the offline version
                yield return monitor.StartCoroutine(LoadIndexOffline());
            }
        }
        Log("^^^^ Done loading index");
        yield return null;
    }

    public static IEnumerator LoadIndexOffline()
    {
        Log("^^^^ Loading offline index from cache");
        string url = Path.Combine(GetDlcPath(), indexName);
        url = "file://" + url;
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error == null)
            {
                index = new DlcIndex(www.text);
            }
            else
            {
                Log("ERROR: " + www.error);
            }
        }

        //  If not in the cache, then we load it from the package, go ahead and let it go splat if it fails
        if (!HasIndex)
        {
            Log("^^^^ Loading offline index from package");
            // The packaged copy sits in streaming assets under a folder named after
            // Global.GameType; if this read also fails, index stays null and only an error is
            // logged.
            url = Path.Combine(Application.streamingAssetsPath, Path.Combine(Global.GameType.ToString(), indexName));

            // Load from local package
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error == null)
                {
                    index = new DlcIndex(www.text);
                }
                else
                {
                    Log("ERROR: " + www.error);
                }
            }
        }
    }

    /// <summary>
    /// A cached, already decompressed file is opened directly; otherwise the LZ4-wrapped bundle is
    /// fetched, decompressed into the cache and opened from there. On success the pack gets its
    /// Bundle, AssetLoader.LoadIndex runs and the pack joins loadedPacks; failures are only logged,
    /// so a later call tries again.
    /// </summary>
    public static IEnumerator DownloadPack(DlcPack pack)
    {
        downloading = false;

        if (loadedPacks.Contains(pack))
        {
            Log("Already loaded bundle " + pack.Id);
            yield break;
        }

        Log("Loading bundle " + pack.Id);
        // The cache file name combines id and version, e.g. pack "sports" at Version 3 is cached
        // as sports_v3.unity3d.
        string localPath = Path.Combine(GetDlcPath(), pack.Id + "_v" + pack.Version + bundleExt);
        if (File.Exists(localPath))
        {
            Log("Found cached bundle " + pack.Id);
            pack.Bundle = AssetBundle.CreateFromFile(localPath);
            AssetLoader.LoadIndex(pack);
            loadedPacks.Add(pack);
        } 
        else
        {
            string url;
            // Built-in packs at Version 1 come from streaming assets under the GameType folder;
            // any other pack, including a built-in one with a higher version, is downloaded from
            // baseURL. Both take the same decompress-and-cache path below.
            if (pack.BuiltIn && pack.Version == 1)
            {
                url = Application.streamingAssetsPath + "/" + Global.GameType.ToString() + "/" + pack.Url.Replace("{Platform}", GetPlatformName());
            } 
            else
            {
                downloading = true;
                url = baseURL + "/" + pack.Url.Replace("{Platform}", GetPlatformName());
            }
            Log("Downloading bundle " + pack.Id + " from " + url);
            using (WWW www = new WWW(url))
            {
                // Registered before yielding so IsLoading and GetPercentLoaded see the request
                // while it runs.
                DlcDownload newDownload = new DlcDownload { id = pack.Id, url = pack.Url, www = www };
                downloads.Add(newDownload);
                yield return www;
                if (www.error == null)
                {
                    // Save the downloaded bundle to cache
                    try
                    {
                        // Delete old versions
                        string[] files = Directory.GetFiles(GetDlcPath(), pack.Id + "_v*" + bundleExt);
                        // Older versions are removed before the new file is written, so if
                        // decoding then fails no cached copy of this pack remains.
                        foreach (string file in files)
                        {
                            File.Delete(file);
                        }

                        Log("Decompressing asset bundle " + pack.Id);
                        // Decompress and save to cache
                        using (MemoryStream stream = new MemoryStream(www.bytes))
                        {
                            using (BinaryReader reader = new BinaryReader(stream))
                            {
                                // The payload must begin with the characters L, Z and 4; the
                                // chained reads stop at the first mismatch, which leads to the
                                // invalid-signature exception.
                                bool l = reader.ReadByte() == 'L';
                                bool z = l && reader.ReadByte() == 'Z';
                                bool four = z && reader.ReadByte() == '4';
                                if (four)
                                {
                                    // One version byte follows the signature; only version 1 is
                                    // understood.
                                    int fileVersion = reader.ReadByte();
                                    switch (fileVersion)
                                    {
                                        case 1:
                                            // Version 1 stores the decompressed length and then
                                            // the compressed length as little-endian Int32 values;
                                            // both are read so the stream sits at the start of the
                                            // data handed to Lz4DecoderStream.
                                            int decompressedSize = reader.ReadInt32();
                                            int compressedSize = reader.ReadInt32();
                                            // The output buffer is sized from the header, and
                                            // decoding must fill it completely or the pack is
                                            // rejected.
                                            byte[] decompressedBytes = new byte[decompressedSize];
                                            using (Lz4DecoderStream decoderStream = new Lz4DecoderStream(stream, long.MaxValue))
                                            {
                                                if (decoderStream.Read(decompressedBytes, 0, decompressedSize) != decompressedSize)
                                                {
                                                    throw new InvalidOperationException("Error decompressing asset bundle " + pack.Id);
                                                }
                                            }
                                            // Only fully decoded bytes reach the cache file, so a
                                            // later call can open it through the cached branch.
                                            File.WriteAllBytes(localPath, decompressedBytes);
                                            break;

                                        default:
                                            throw new InvalidOperationException("Invalid version number in compressed asset bundle " + pack.Id);
                                    }
                                }
                                else
                                {
                                    throw new InvalidOperationException("Invalid signature in compressed asset bundle " + pack.Id);
                                }
                            }
                        }
                        Log("Asset bundle " + pack.Id + " decompressed and saved to cache.");
                        pack.Bundle = AssetBundle.CreateFromFile(localPath);
                        AssetLoader.LoadIndex(pack);
                        loadedPacks.Add(pack);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from deleting, decoding, writing or opening ends here; the
                        // pack stays out of loadedPacks, so calling DownloadPack again retries.
                        Log("Error saving pack " + pack.Id + " to cache: " + ex.Message);
                    }
                }
                else
                {
                    Log("Error downloading pack " + pack.Id + ": " + www.error);
                }
                // Runs after both success and failure, so the request leaves downloads either way.
                downloading = false;
                downloads.Remove(newDownload);
            }
        }
    }

    public static IEnumerator LoadRequiredPacks(MonoBehaviour script)
    {
        // Dereferences index without a check, so an index must already be loaded; required packs
        // are then fetched one after another, each waiting for the previous one.
        Dictionary<string, DlcPack> packs = index.Packs;
        foreach (DlcPack pack in packs.Values)
        {
            if (pack.Required)
            {
                yield return script.StartCoroutine(DownloadPack(pack));
            }
        }
    }

    public static bool IsLoading
    {
        get { return downloads.Count > 0; }
    }

    public static bool IsIndexLoaded
    {
        get { return index != null; }
    }

    /// <summary>
    /// Returns null, not an empty list, when no index is loaded.
    /// </summary>
    public static List<DlcItem> GetItemsMatchingFilter(string filter)
    {
        return index != null ? index.GetItemsMatchingFilter(filter) : null;
    }

    public static DlcItem GetItemById(string id)
    {
        return index != null ? index.GetItem(id) : null;
    }

    public static DlcItem GetItem(Func<DlcItem, bool> condition)
    {
        // Unlike GetItemById, this and GetPack dereference index without a check, so they need
        // HasIndex to be true.
        return index.GetItem(condition);
    }

    public static DlcPack GetPack(string id)
    {
        return index.GetPack(id);
    }

    /// <summary>
    /// Averages WWW progress over requests in flight, e.g. two downloads at 0.5 and 1.0 give 0.75;
    /// with nothing in flight it reports 1.
    /// </summary>
    public static float GetPercentLoaded()
    {
        if (downloads.Count == 0)
        {
            return 1.0f;
        }

        float progress = 0.0f;

        foreach (DlcDownload download in downloads)
        {
            progress += download.www.progress;
        }

        return progress / downloads.Count;
    }
}
