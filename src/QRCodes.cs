/// <summary>
/// Maps scanned code strings to reward entries. Each sport has a static table, and the static
/// constructor, which runs on first use of QRCodes, picks one from Global.GameType. It then
/// replaces each "{id}" pro placeholder with the entry's own id and indexes every entry by code,
/// but only entries without a pro or a group parent by id. Numbered entries can point through
/// groupItem at a shared parent that carries once-only consumables and a message. TryGetValue finds
/// any scanned entry, and TryGetValueId finds parents and standalone entries by id.
/// </summary>
class CodeItem
{
    /// <summary>
    /// Shared by every entry of one pro or group; it needs to be unique only among entries that
    /// enter the id map.
    /// </summary>
    internal string id;
    /// <summary>
    /// Position among entries sharing an id, 0 when omitted; the three group parents set -1.
    /// </summary>
    internal int level;
    /// <summary>
    /// Key in the code map, so it must be unique within a table or the static constructor's Add
    /// throws.
    /// </summary>
    internal string code;
    /// <summary>
    /// Parent entry; entries that have one are reachable only by code, never by id.
    /// </summary>
    internal CodeItem groupItem;
    internal int actionPoints;
    /// <summary>
    /// Null, or after the static constructor the entry's own id when it was declared as "{id}".
    /// </summary>
    internal string pro;
    internal bool onceOnly;
    /// <summary>
    /// Each Consumable's first argument is a key that Profile.AwardConsumable recognises, such as
    /// "offense3".
    /// </summary>
    internal Consumable[] consumables;
    internal string postCardMessage;
}

class QRCodes
{
    /// <summary>
    /// Listed in both tables. Having neither pro nor group, it enters the id map for whichever
    /// sport is active, and sharing the object is harmless because only one table is indexed.
    /// </summary>
    static readonly CodeItem _mojo = new CodeItem()
    {
        id = "mojo",
        code = "BYS2015spMB1940"
    };

    /// <summary>
    /// Referenced by ten numbered entries through groupItem. Static field initializers run in
    /// textual order, so this must stay declared above the table that uses it, or the table would
    /// capture null.
    /// </summary>
    static readonly CodeItem _megaMorphSuperHoop = new CodeItem()
    {
        id = "morph",
        level = -1,
        code = "BYS2015spMMSH0461",
        onceOnly = true,
        consumables = new Consumable[] { new Consumable("offense3", 6, 3) },
        postCardMessage = "Mega-Dunk Power-Up will now replenish after each game!"
    };

    /// <summary>
    /// Declared before _sonicBoomBat because that initializer reads it, and before the baseball
    /// table, which uses it for ten grouped entries.
    /// </summary>
    internal static string sonicBoomBatId = "sonic";
    static readonly CodeItem _sonicBoomBat = new CodeItem()
    {
        id = sonicBoomBatId,
        level = -1,
        code = "BYS2015spSBB3278",
        onceOnly = true,
        consumables = new Consumable[] { new Consumable("powerhit2", 6, 3) },
        postCardMessage = "Sonic Boom Power-Up will now replenish after each game!"
    };

    /// <summary>
    /// Used only by one entry in the baseball table, which must come after this declaration.
    /// </summary>
    internal static string tripleThreatBatId = "triple";
    static readonly CodeItem _ughHoop = new CodeItem()
    {
        id = "ugh",
        level = -1,
        code = "BYS2015spUGH9963",
        onceOnly = true,
        consumables = new Consumable[] { new Consumable("defense3", 6, 3) },
        postCardMessage = "Cover the Basket Power-Up will now replenish after each game!"
    };

    internal static string trickPitchBallId = "trick";

    /// <summary>
    /// 32 entries. Each pro has three entries at levels 0..2 sharing its id; after the static
    /// constructor their pro equals that id, which keeps them out of the id map. The id map
    /// receives four entries from this table: _mojo, the sonic parent, and the triple and trick
    /// entries.
    /// </summary>
    static readonly CodeItem[] _codeItemsBaseball = new CodeItem[] 
    {
        _mojo,
        new CodeItem() { id = "trout", code = "81256002401-99482", pro = "{id}" },
        new CodeItem() { id = "trout", level = 1, code = "81256002402-61324", pro = "{id}" },
        new CodeItem() { id = "trout", level = 2, code = "81256002403-39890", pro = "{id}" },
        new CodeItem() { id = "kershaw", code = "81256002404-06751", pro = "{id}" },
        new CodeItem() { id = "kershaw", level = 1, code = "81256002405-71100", pro = "{id}" },
        new CodeItem() { id = "kershaw", level = 2, code = "81256002406-49721", pro = "{id}" },
        new CodeItem() { id = "mccutchen", code = "81256002407-13310", pro = "{id}" },
        new CodeItem() { id = "mccutchen", level = 1, code = "81256002408-88811", pro = "{id}" },
        new CodeItem() { id = "mccutchen", level = 2, code = "81256002409-51199", pro = "{id}" },
        new CodeItem() { id = "ortiz", code = "81256002410-12580", pro = "{id}" },
        new CodeItem() { id = "ortiz", level = 1, code = "81256002411-89521", pro = "{id}" },
        new CodeItem() { id = "ortiz", level = 2, code = "81256002412-51119", pro = "{id}" },
        new CodeItem() { id = "cabrera", code = "81256002413-29993", pro = "{id}" },
        new CodeItem() { id = "cabrera", level = 1, code = "81256002414-94280", pro = "{id}" },
        new CodeItem() { id = "cabrera", level = 2, code = "81256002415-65901", pro = "{id}" },
        new CodeItem() { id = "cano", code = "81256002416-30001", pro = "{id}" },
        new CodeItem() { id = "cano", level = 1, code = "81256002417-02630", pro = "{id}" },
        new CodeItem() { id = "cano", level = 2, code = "81256002418-73489", pro = "{id}" },
        _sonicBoomBat,
        new CodeItem() { id = sonicBoomBatId, code = "BYS0001", groupItem = _sonicBoomBat, actionPoints = 300 },
        new CodeItem() { id = sonicBoomBatId, level = 1, code = "BYS0002", groupItem = _sonicBoomBat, actionPoints = 400 },
        new CodeItem() { id = sonicBoomBatId, level = 2, code = "BYS0008", groupItem = _sonicBoomBat, actionPoints = 450 },
        new CodeItem() { id = sonicBoomBatId, level = 3, code = "BYS0003", groupItem = _sonicBoomBat, actionPoints = 500 },
        new CodeItem() { id = sonicBoomBatId, level = 4, code = "BYS0004", groupItem = _sonicBoomBat, actionPoints = 500 },
        new CodeItem() { id = sonicBoomBatId, level = 5, code = "BYS0009", groupItem = _sonicBoomBat, actionPoints = 550 },
        new CodeItem() { id = sonicBoomBatId, level = 6, code = "BYS0005", groupItem = _sonicBoomBat, actionPoints = 600 },
        new CodeItem() { id = sonicBoomBatId, level = 7, code = "BYS0006", groupItem = _sonicBoomBat, actionPoints = 600 },
        new CodeItem() { id = sonicBoomBatId, level = 8, code = "BYS0010", groupItem = _sonicBoomBat, actionPoints = 650 },
        new CodeItem() { id = sonicBoomBatId, level = 9, code = "BYS0007", groupItem = _sonicBoomBat, actionPoints = 700 },
        new CodeItem() { id = tripleThreatBatId, code = "BYS2015spTTB4428", onceOnly = true, consumables = new Consumable[] { new Consumable("powerhit3", 6, 3) }, postCardMessage = "Triple Threat Power-Up will now replenish after each game!" },
        new CodeItem() { id = trickPitchBallId, code = "BYS2015spTPB5561", onceOnly = true, consumables = new Consumable[] { new Consumable("curveball3", 6, 3) }, postCardMessage = "Trick Pitch Power-Up will now replenish after each game!" }
    };

    /// <summary>
    /// 40 entries. Pro entries follow the same three-level pattern as baseball. Two parents are
    /// followed by ten grouped morph entries and three grouped ugh entries, the latter also marked
    /// onceOnly, so the id map receives three entries: _mojo and the two parents.
    /// </summary>
    static readonly CodeItem[] _codeItemsBasketball = new CodeItem[]
    {
        _mojo,
        new CodeItem() { id = "james", code = "81256002451-48402", pro = "{id}" },
        new CodeItem() { id = "james", level = 1, code = "81256002452-11185", pro = "{id}" },
        new CodeItem() { id = "james", level = 2, code = "81256002453-89748", pro = "{id}" },
        new CodeItem() { id = "durant", code = "81256002454-51164", pro = "{id}" },
        new CodeItem() { id = "durant", level = 1, code = "81256002455-21111", pro = "{id}" },
        new CodeItem() { id = "durant", level = 2, code = "81256002456-99870", pro = "{id}" },
        new CodeItem() { id = "curry", code = "81256002457-61324", pro = "{id}" },
        new CodeItem() { id = "curry", level = 1, code = "81256002458-35939", pro = "{id}" },
        new CodeItem() { id = "curry", level = 2, code = "81256002459-07728", pro = "{id}" },
        new CodeItem() { id = "bryant", code = "81256002460-65384", pro = "{id}" },
        new CodeItem() { id = "bryant", level = 1, code = "81256002461-33568", pro = "{id}" },
        new CodeItem() { id = "bryant", level = 2, code = "81256002462-00461", pro = "{id}" },
        new CodeItem() { id = "griffin", code = "81256002463-73210", pro = "{id}" },
        new CodeItem() { id = "griffin", level = 1, code = "81256002464-45522", pro = "{id}" },
        new CodeItem() { id = "griffin", level = 2, code = "81256002465-19905", pro = "{id}" },
        new CodeItem() { id = "anthony", code = "81256002466-81111", pro = "{id}" },
        new CodeItem() { id = "anthony", level = 1, code = "81256002467-55576", pro = "{id}" },
        new CodeItem() { id = "anthony", level = 2, code = "81256002468-26758", pro = "{id}" },
        new CodeItem() { id = "rose", code = "81256002469-94335", pro = "{id}" },
        new CodeItem() { id = "rose", level = 1, code = "81256002470-56785", pro = "{id}" },
        new CodeItem() { id = "rose", level = 2, code = "81256002471-24589", pro = "{id}" },
        new CodeItem() { id = "wade", code = "81256002472-94422", pro = "{id}" },
        new CodeItem() { id = "wade", level = 1, code = "81256002473-69999", pro = "{id}" },
        new CodeItem() { id = "wade", level = 2, code = "81256002474-33476", pro = "{id}" },
        _megaMorphSuperHoop,
        _ughHoop,
        new CodeItem() { id = "morph", code = "BYS6ls6q3bu", groupItem = _megaMorphSuperHoop, actionPoints = 300 },
        new CodeItem() { id = "morph", level = 1, code = "BYS11k5dk43", groupItem = _megaMorphSuperHoop, actionPoints = 400 },
        new CodeItem() { id = "morph", level = 2, code = "BYSp2f54xs9", groupItem = _megaMorphSuperHoop, actionPoints = 450 },
        new CodeItem() { id = "morph", level = 3, code = "BYS0023h6c1", groupItem = _megaMorphSuperHoop, actionPoints = 500 },
        new CodeItem() { id = "morph", level = 4, code = "BYSuusp2859", groupItem = _megaMorphSuperHoop, actionPoints = 500 },
        new CodeItem() { id = "morph", level = 5, code = "BYSfk4n7104", groupItem = _megaMorphSuperHoop, actionPoints = 550 },
        new CodeItem() { id = "morph", level = 6, code = "BYSsthsul1m", groupItem = _megaMorphSuperHoop, actionPoints = 600 },
        new CodeItem() { id = "morph", level = 7, code = "BYSs7tn3d81", groupItem = _megaMorphSuperHoop, actionPoints = 600 },
        new CodeItem() { id = "morph", level = 8, code = "BYS42k5b7aq", groupItem = _megaMorphSuperHoop, actionPoints = 650 },
        new CodeItem() { id = "morph", level = 9, code = "BYSql4sm200", groupItem = _megaMorphSuperHoop, actionPoints = 700 },
        new CodeItem() { id = "ugh", code = "BYSUGHcardQR-4921", groupItem = _ughHoop, actionPoints = 100, onceOnly = true },
        new CodeItem() { id = "ugh", level = 1, code = "BYSUGHcardQR-5911", groupItem = _ughHoop, actionPoints = 100, onceOnly = true },
        new CodeItem() { id = "ugh", level = 2, code = "BYSUGHcardQR-0471", groupItem = _ughHoop, actionPoints = 100, onceOnly = true }
    };

    /// <summary>
    /// Built once in the static constructor: every entry keyed by code, and the ungrouped, pro-less
    /// entries keyed by id.
    /// </summary>
    static System.Collections.Generic.Dictionary<string, CodeItem> _codeItemMap;
    static System.Collections.Generic.Dictionary<string, CodeItem> _idItemMap;

    /// <summary>
    /// Global.GameType must be Baseball or Basketball when QRCodes is first touched. Otherwise
    /// qQCodes stays null, reading its Length throws, and the failure surfaces as a
    /// TypeInitializationException.
    /// </summary>
    static QRCodes()
    {
        CodeItem[] qQCodes = null;
        switch(Global.GameType)
        {
            case GameType.Baseball:
                qQCodes = _codeItemsBaseball;
                break;
            case GameType.Basketball:
                qQCodes = _codeItemsBasketball;
                break;
        }

        _codeItemMap = new System.Collections.Generic.Dictionary<string, CodeItem>(qQCodes.Length);
        _idItemMap = new System.Collections.Generic.Dictionary<string, CodeItem>(qQCodes.Length);

        foreach (CodeItem item in qQCodes)
        {
            // Rewrites the shared entry in place, so after this loop no entry in the active table
            // still holds the placeholder.
            if (item.pro == "{id}")
                item.pro = item.id;

            // Add throws on a duplicate code, so codes must be unique within the active table.
            _codeItemMap.Add(item.code, item);

            // Excluding pro and grouped entries keeps ids that repeat across numbered entries from
            // colliding; only the parents and standalone entries are keyed by id.
            if (item.groupItem == null && item.pro == null)
                _idItemMap.Add(item.id, item);
        }
    }

    internal static bool TryGetValue(string code, out CodeItem value)
    {
        // Uses the default ordinal, case-sensitive comparer, so the scanned text must match
        // exactly; on a miss it returns false and value is null.
        return _codeItemMap.TryGetValue(code, out value);
    }

    internal static bool TryGetValueId(string id, out CodeItem value)
    {
        // Finds only entries admitted by the static constructor's id filter, so a pro id or a
        // grouped entry's id alone resolves to its parent or to nothing.
        return _idItemMap.TryGetValue(id, out value);
    }
}
