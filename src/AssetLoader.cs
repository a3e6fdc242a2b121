/*
 * Keeps a registry of DLC asset bundles keyed by pack id and loads typed assets from them by file
 * name. LoadIndex registers a pack's bundle, reads that bundle's index.json.txt, and appends one
 * BundleItem per listed name to the global category lists. Load searches either one given bundle
 * or, when none is given, every registered bundle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

static class AssetLoader {

    //--------------------
    // Constants

    const string Android = "Android";


    //--------------------
    // Static fields

    static Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();


    //--------------------
    // Static methods

    static string GetPlatformName()
    {
        return Android;
    }

    /// <summary>
    /// Returns null for an unregistered tag instead of throwing.
    /// </summary>
    internal static AssetBundle GetAssetBundle(string tag)
    {
        AssetBundle bundle = null;

        if (_bundles.TryGetValue(tag, out bundle)) {
            return bundle;
        }

        return null;
    }

    internal static T Load<T>(string path) where T : UnityEngine.Object
    {
        return Load<T>(null, path);
    }

    internal static T Load<T>(AssetBundle bundle, string path) where T : UnityEngine.Object
    {
        // Bundles are searched by bare asset name, so "dir/index.json.txt" becomes "index.json",
        // dropping the directory and last extension.
        var filename = System.IO.Path.GetFileNameWithoutExtension(path);
        var type = typeof(T);

        if (bundle == null) {
            // Bundles are tried in dictionary enumeration order, and the first successful cast to
            // T wins; null if none match.
            foreach (var x in _bundles) {
                var result = x.Value.Load(filename, type) as T;
                if (result != null) return result;
            }

            return null;
        }
        else {
            var result = bundle.Load(filename, type) as T;
            return result;
        }
    }

    internal static void LoadIndex(DlcPack pack)
    {
        var bundleName = pack.Id;
        var dir = pack.Path;

        if (pack.Bundle != null) {
            // Dictionary.Add throws on a duplicate Id, so each pack id can be indexed only once.
            _bundles.Add(bundleName, pack.Bundle);
        }

        // With a null pack.Bundle this searches all registered bundles; if no index is found,
        // textAsset is null and the next line throws.
        var textAsset = AssetLoader.Load<TextAsset>(pack.Bundle, dir + "/index.json.txt");
        var json = new JSONObject(textAsset.text, -2, false, false);
        AddToCategory(pack, json, "Kids", Global.kids);
        AddToCategory(pack, json, "Pros", Global.kids);
        AddToCategory(pack, json, "Environments", Global.environments);
        AddToCategory(pack, json, "Teams", Global.teams);
    }

    static void AddToCategory(DlcPack pack, JSONObject json, string name, List<BundleItem> list)
    {
        var field = json.GetField(name);
        // A missing or non-array field adds nothing; each entry's string becomes one item tied to
        // this pack and its bundle.
        if (field != null && field.IsArray) {
            for (int i = 0; i < field.Count; i++) {
                var itemName = field[i].str;
                var item = new BundleItem {
                    Name = itemName, Bundle = pack.Bundle, Pack = pack,
                };

                list.Add(item);
            }
        }
    }
}
