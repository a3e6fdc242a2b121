/*
 * Holds one player's saved state for the sport in Global.GameType: currency, three-tier power-up
 * counts, pros, tutorial and scan bit masks, settings and stats. A lazily created singleton is
 * filled by Load and written by Save to a binary file under the app's persistent data path.
 * SpendPowerup and SetTutorialShown call Save themselves, while AwardConsumable and SetUghScanned
 * leave saving to the caller. The file starts with three fixed bytes and a version byte. Save
 * writes only the version 7 layout, while FromStream dispatches to one reader per layout version,
 * 1 through 7, so older files still load. Several sections are written and read only for one
 * sport.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

class Profile
{
    /// <summary>
    /// Written as the fourth header byte, so it must name the layout ToStream actually produces,
    /// which FromStreamV7 reads back; changing the write order without adding a new reader and
    /// bumping this breaks loading.
    /// </summary>
    static readonly int version = 7;
    static readonly string fileName = "bys.dat";
    static Profile _instance;

    /// <summary>
    /// Built on first access with constructor defaults when nothing has been loaded yet. Load
    /// replaces the backing field, and if Load stores null the next access here builds a fresh
    /// default profile.
    /// </summary>
    internal static Profile instance
    {
        get
        {
            if (_instance == null)
                _instance = new Profile();
                
            return _instance;
        }
    }

    /// <summary>
    /// On load this comes from the file and selects which sport-specific sections follow. ToStream
    /// overwrites it with Global.GameType before writing, so a saved file always describes the
    /// sport currently running.
    /// </summary>
    GameType gameType;

    internal int actionPoints;
    internal int coins;

    /// <summary>
    /// Each power-up array holds counts for three tiers, indexed by Tier's integer value 0..2. The
    /// string keys used by GetPowerupQuantity and AwardConsumable number the same tiers 1..3, so
    /// "powerhit1" is powerHit[0].
    /// </summary>
    internal int[] powerHit = new int[3];

    internal int[] lineDrive = new int[3];

    internal int[] bunt = new int[3];

    internal int[] curveBall = new int[3];

    internal int[] slider = new int[3];

    internal int[] fastBall = new int[3];

    /// <summary>
    /// Innings, bat and ball are stored only in the baseball section and only from version 5 on;
    /// older or basketball files keep these defaults.
    /// </summary>
    internal int numberOfInnings = 6;

    internal int selectedBat;
    internal int selectedBall;

    /// <summary>
    /// Basketball tier counts, stored from version 4 on; a version 2 or 3 basketball file leaves
    /// them at zero.
    /// </summary>
    internal int[] offense = new int[3];
    internal int[] defense = new int[3];

    /// <summary>
    /// Maps a pro id to a quantity. The file stores a count followed by id/value pairs, and loaders
    /// assign by key, so a saved entry overwrites the constructor's seeded value.
    /// </summary>
    internal Dictionary<string, int> pros = new Dictionary<string, int>();
    internal string receipt = string.Empty;

    /// <summary>
    /// Present from version 3 on; profiles loaded from version 1 or 2 files keep -1 and false.
    /// </summary>
    internal int lastIncrementalLevel = -1;
    internal bool incrementalBonus;

    /// <summary>
    /// Stored from version 6 on; older files load with these defaults.
    /// </summary>
    internal float musicVolume = 0.4f;
    internal float sfxVolume = 0.8f;
    internal float voVolume = 1f;

    /// <summary>
    /// Stored from version 7 on, and only the group for the current sport: three baseball counters
    /// or four basketball counters.
    /// </summary>
    internal int homeRuns = 0;
    internal int baseballWins = 0;
    internal int strikesPitched = 0;
    /// <summary>
    /// Bit set with one bit per level 0..7, read and set through HasUghLevelScanned and
    /// SetUghScanned; only the basketball section of the file stores it.
    /// </summary>
    internal byte ugh = 0;
    internal int basketballWins = 0;
    internal int slamDunks = 0;
    internal int threePointers = 0;
    internal int ballsPassedNoHandOver = 0;

    /// <summary>
    /// One bit per tutorial index, see HasTutorialShown; saved from version 2 on.
    /// </summary>
    int _tutorials;

    /// <summary>
    /// Counts tier slots holding a nonzero value, not units. For example curveBall {2,0,1}, slider
    /// {0,0,0} and fastBall {5,0,0} give 3. The result is 0..9, and a negative slot counts as well.
    /// </summary>
    public int PitchingPowerUpCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (curveBall[i] != 0) ++count;
                if (slider[i] != 0) ++count;
                if (fastBall[i] != 0) ++count;
            }
            return count;
        }
    }

    /// <summary>
    /// Same slot-counting rule as PitchingPowerUpCount, over the three batting arrays.
    /// </summary>
    public int BattingPowerUpCount
    {
        get
        {
            int count = 0;
            for(int i=0;i<3;++i)
            {
                if (powerHit[i] != 0) ++count;
                if (lineDrive[i] != 0) ++count;
                if (bunt[i] != 0) ++count;
            }
            return count;
        }
    }

    /// <summary>
    /// Counts nonzero offense tiers, so the result is 0..3; DefensePowerUpCount below does the same
    /// for defense.
    /// </summary>
    public int OffensePowerUpCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (offense[i] != 0) ++count;
            }
            return count;
        }
    }

    public int DefensePowerUpCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < 3; ++i)
            {
                if (defense[i] != 0) ++count;
            }
            return count;
        }
    }

    /// <summary>
    /// Seeds pros with a single key at 0 for the current sport; any other game type leaves pros
    /// empty. Every loader constructs through here, so a loaded profile keeps that key even when
    /// the file's pro list omits it.
    /// </summary>
    internal Profile()
    {
        switch(Global.GameType)
        {
            case GameType.Baseball:
                pros["mccutchen"] = 0;
                break;
            case GameType.Basketball:
                pros["curry"] = 0;
                break;
        }
    }

    /// <summary>
    /// Replaces the singleton from disk. A missing file, or an exception while opening or reading,
    /// is only logged and leaves the current instance untouched. A wrong header or unknown version
    /// makes FromStream return null, which is stored, so the next instance access rebuilds
    /// defaults.
    /// </summary>
    internal static void Load()
    {
        string fn = GetFileName();
        if (File.Exists(fn))
        {
            try
            {
                Debug.Log("Loading profile from " + fn);
                // FileMode.Open throws if the file is gone by now; that lands in the catch below
                // like any read error.
                using (FileStream stream = File.Open(fn, FileMode.Open))
                {
                    _instance = FromStream(stream);
                }
                Debug.Log("Loaded profile from " + fn);
            }
            catch(Exception ex)
            {
                Debug.Log("Failed to load profile from " + fn + "\n" + ex.Message);
            }
        }
        else
        {
            Debug.Log("Profile not found at " + fn);
        }
    }

    /// <summary>
    /// Serialises _instance directly rather than through the getter, so it writes whatever Load or
    /// the getter last set. File.Create replaces any previous file, and any exception is logged
    /// instead of thrown.
    /// </summary>
    internal static void Save()
    {
        string fn = GetFileName();
        try
        {
            Debug.Log("Saving profile to " + fn);
            using (FileStream stream = File.Create(fn))
            {
                _instance.ToStream(stream);
            }
            Debug.Log("Saved profile to " + fn);
        }
        catch(Exception ex)
        {
            Debug.Log("Failed to save profile to " + fn + "\n" + ex.Message);
        }
    }

    internal bool HasTutorialShown(int tutorial)
    {
        // Tests bit number tutorial of the mask: tutorial 3 checks 1 << 3 = 8. C# masks an int
        // shift count to its low five bits, so only indexes 0..31 map to distinct bits.
        return ((((_tutorials >> tutorial) & 1) == 0) ? (false) : (true));
    }

    internal void SetTutorialShown(int tutorial)
    {
        // Saves at once so the flag survives a restart.
        _tutorials |= (1 << tutorial);
        Save();
    }

    internal bool HasUghLevelScanned(int level)
    {
        // ugh has eight bits, so levels outside 0..7 report false; level 5 tests 1 << 5 = 32.
        if (level >= 0 && level < 8)
            return ((ugh >> level) & 1) != 0;
        return false;
    }

    /// <summary>
    /// Out-of-range levels are ignored. This does not save, and ToStream writes ugh only in the
    /// basketball section, so the bit persists only through a later Save while basketball is
    /// active.
    /// </summary>
    internal void SetUghScanned(int level)
    {
        if (level >= 0 && level < 8)
            ugh |= (byte)(1 << level);
    }

    /// <summary>
    /// Builds the string key from the lowercased enum name plus the one-based tier:
    /// PowerupType.LineDrive with Tier value 1 gives "linedrive2". This works only while the enum
    /// names, lowercased, match the switch keys below.
    /// </summary>
    internal int GetPowerupQuantity(PowerupType type, Tier tier)
    {
        return GetPowerupQuantity(type.ToString().ToLower() + ((int)tier + 1));
    }

    /// <summary>
    /// An unrecognised key returns 0 rather than throwing, so a misspelt key reads as an empty
    /// stock.
    /// </summary>
    internal int GetPowerupQuantity(string powerup)
    {
        switch(powerup)
        {
            case "powerhit1": return powerHit[0];
            case "powerhit2": return powerHit[1];
            case "powerhit3": return powerHit[2];
            case "linedrive1": return lineDrive[0];
            case "linedrive2": return lineDrive[1];
            case "linedrive3": return lineDrive[2];
            case "bunt1": return bunt[0];
            case "bunt2": return bunt[1];
            case "bunt3": return bunt[2];
            case "curveball1": return curveBall[0];
            case "curveball2": return curveBall[1];
            case "curveball3": return curveBall[2];
            case "slider1": return slider[0];
            case "slider2": return slider[1];
            case "slider3": return slider[2];
            case "fastball1": return fastBall[0];
            case "fastball2": return fastBall[1];
            case "fastball3": return fastBall[2];
            case "offense1": return offense[0];
            case "offense2": return offense[1];
            case "offense3": return offense[2];
            case "defense1": return defense[0];
            case "defense2": return defense[1];
            case "defense3": return defense[2];
            default: return 0;
        }
    }

    /// <summary>
    /// Subtracts one from the slot chosen by type and by Tier's integer value, which indexes the
    /// arrays and so must be 0..2. The change is saved at once. A type not listed changes nothing
    /// but still triggers a save.
    /// </summary>
    internal void SpendPowerup(PowerupType type, Tier tier)
    {
        switch (type)
        {
            case PowerupType.PowerHit: --powerHit[(int)tier]; break;
            case PowerupType.LineDrive: --lineDrive[(int)tier]; break;
            case PowerupType.Bunt: --bunt[(int)tier]; break;
            case PowerupType.CurveBall: --curveBall[(int)tier]; break;
            case PowerupType.Slider: --slider[(int)tier]; break;
            case PowerupType.FastBall: --fastBall[(int)tier]; break;
            case PowerupType.Offense: --offense[(int)tier]; break;
            case PowerupType.Defense: --defense[(int)tier]; break;
        }
        Save();
    }

    /// <summary>
    /// Adds quantity to the slot named by a lowercase key with a one-based tier, so "bunt2" adds to
    /// bunt[1]. Unknown names are logged above and then dropped, and a negative quantity lowers the
    /// count. Nothing is saved here, so callers must call Save to persist the change.
    /// </summary>
    internal void AwardConsumable(string name, int quantity)
    {
        Debug.Log("Adding consumable " + name + " qty " + quantity);
        switch (name)
        {
            case "linedrive1": lineDrive[0] += quantity; break;
            case "linedrive2": lineDrive[1] += quantity; break;
            case "linedrive3": lineDrive[2] += quantity; break;
            case "powerhit1": powerHit[0] += quantity; break;
            case "powerhit2": powerHit[1] += quantity; break;
            case "powerhit3": powerHit[2] += quantity; break;
            case "bunt1": bunt[0] += quantity; break;
            case "bunt2": bunt[1] += quantity; break;
            case "bunt3": bunt[2] += quantity; break;
            case "fastball1": fastBall[0] += quantity; break;
            case "fastball2": fastBall[1] += quantity; break;
            case "fastball3": fastBall[2] += quantity; break;
            case "curveball1": curveBall[0] += quantity; break;
            case "curveball2": curveBall[1] += quantity; break;
            case "curveball3": curveBall[2] += quantity; break;
            case "slider1": slider[0] += quantity; break;
            case "slider2": slider[1] += quantity; break;
            case "slider3": slider[2] += quantity; break;
            case "offense1": offense[0] += quantity; break;
            case "offense2": offense[1] += quantity; break;
            case "offense3": offense[2] += quantity; break;
            case "defense1": defense[0] += quantity; break;
            case "defense2": defense[1] += quantity; break;
            case "defense3": defense[2] += quantity; break;
        }
    }

    /// <summary>
    /// Feeds each Consumable's Type and Quantity through AwardConsumable in order, so repeated
    /// types accumulate; this does not save either.
    /// </summary>
    internal void AwardConsumables(IEnumerable<Consumable> consumables)
    {
        foreach(Consumable c in consumables)
        {
            AwardConsumable(c.Type, c.Quantity);
        }
    }

    /// <summary>
    /// Application.persistentDataPath is the app's writable per-user folder on every platform the
    /// engine supports.
    /// </summary>
    static string GetFileName()
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// Reads three fixed header bytes, and the &amp;&amp; chain stops reading at the first
    /// mismatch. The fourth byte picks a layout reader, and a bad header or a version outside 1..7
    /// returns null. A truncated file makes a reader throw EndOfStreamException, which Load
    /// catches. Disposing the reader also closes the stream.
    /// </summary>
    static Profile FromStream(Stream stream)
    {
        using (BinaryReader reader = new BinaryReader(stream))
        {
            Profile localProfile = null;
            bool flag = reader.ReadByte() == 66;
            flag = flag && (reader.ReadByte() == 89);
            flag = flag && (reader.ReadByte() == 83);
            if (flag)
            {
                // This local shadows the static version field: it is the version recorded in the
                // file, not the one this build writes.
                int version = reader.ReadByte();
                switch (version)
                {
                    case 1:
                        localProfile = FromStreamV1(reader);
                        break;
                    case 2:
                        localProfile = FromStreamV2(reader);
                        break;
                    case 3:
                        localProfile = FromStreamV3(reader);
                        break;
                    case 4:
                        localProfile = FromStreamV4(reader);
                        break;
                    case 5:
                        localProfile = FromStreamV5(reader);
                        break;
                    case 6:
                        localProfile = FromStreamV6(reader);
                        break;
                    case 7:
                        localProfile = FromStreamV7(reader);
                        break;
                }
            }
            return localProfile;
        }
    }

    /// <summary>
    /// The oldest layout has no game-type byte, so gameType keeps its default and the six baseball
    /// arrays are always read, 18 Int32s in array order. Every field after the pro list keeps its
    /// constructor default.
    /// </summary>
    static Profile FromStreamV1(BinaryReader reader)
    {
        Profile localProfile = new Profile();
        localProfile.actionPoints = reader.ReadInt32();
        localProfile.coins = reader.ReadInt32();

        for (int i = 0; i < localProfile.powerHit.Length; i++)
        {
            localProfile.powerHit[i] = reader.ReadInt32();
        }
        for (int j = 0; j < localProfile.lineDrive.Length; j++)
        {
            localProfile.lineDrive[j] = reader.ReadInt32();
        }
        for (int k = 0; k < localProfile.bunt.Length; k++)
        {
            localProfile.bunt[k] = reader.ReadInt32();
        }
        for (int l = 0; l < localProfile.curveBall.Length; l++)
        {
            localProfile.curveBall[l] = reader.ReadInt32();
        }
        for (int m = 0; m < localProfile.slider.Length; m++)
        {
            localProfile.slider[m] = reader.ReadInt32();
        }
        for (int n = 0; n < localProfile.fastBall.Length; n++)
        {
            localProfile.fastBall[n] = reader.ReadInt32();
        }
        // A count followed by that many string/Int32 pairs. Assigning by key means a repeated id
        // keeps its last value.
        int proCount = reader.ReadInt32();
        for (int p = 0; p < proCount; p++)
        {
            string id = reader.ReadString();
            int quantity = reader.ReadInt32();
            localProfile.pros[id] = quantity;
        }
        return localProfile;
    }

    /// <summary>
    /// Adds a game-type byte that chooses what follows coins. Baseball reads 18 Int32s, basketball
    /// reads a single ugh byte, and any other value reads nothing. The tutorial mask and the
    /// length-prefixed receipt string follow the pro list.
    /// </summary>
    static Profile FromStreamV2(BinaryReader reader)
    {
        Profile localProfile = new Profile();
        localProfile.gameType = (GameType)reader.ReadByte();
        localProfile.actionPoints = reader.ReadInt32();
        localProfile.coins = reader.ReadInt32();
        switch (localProfile.gameType)
        {
            case GameType.Baseball:
                for (int i = 0; i < localProfile.powerHit.Length; i++)
                {
                    localProfile.powerHit[i] = reader.ReadInt32();
                }
                for (int j = 0; j < localProfile.lineDrive.Length; j++)
                {
                    localProfile.lineDrive[j] = reader.ReadInt32();
                }
                for (int k = 0; k < localProfile.bunt.Length; k++)
                {
                    localProfile.bunt[k] = reader.ReadInt32();
                }
                for (int l = 0; l < localProfile.curveBall.Length; l++)
                {
                    localProfile.curveBall[l] = reader.ReadInt32();
                }
                for (int m = 0; m < localProfile.slider.Length; m++)
                {
                    localProfile.slider[m] = reader.ReadInt32();
                }
                for (int n = 0; n < localProfile.fastBall.Length; n++)
                {
                    localProfile.fastBall[n] = reader.ReadInt32();
                }
                break;
            case GameType.Basketball:
                {
                    localProfile.ugh = reader.ReadByte();
                    break;
                }
        }
        int proCount = reader.ReadInt32();
        for (int p = 0; p < proCount; p++)
        {
            string id = reader.ReadString();
            int quantity = reader.ReadInt32();
            localProfile.pros[id] = quantity;
        }
        localProfile._tutorials = reader.ReadInt32();
        localProfile.receipt = reader.ReadString();
        return localProfile;
    }

    /// <summary>
    /// Version 3 is version 2 with the incremental level and bonus flag appended, so it reuses the
    /// version 2 reader and then reads the tail.
    /// </summary>
    static Profile FromStreamV3(BinaryReader reader)
    {
        Profile localProfile = FromStreamV2(reader);
        localProfile.lastIncrementalLevel = reader.ReadInt32();
        localProfile.incrementalBonus = reader.ReadBoolean();
        return localProfile;
    }

    /// <summary>
    /// This cannot reuse the version 3 reader because the basketball section grew in the middle:
    /// three offense and three defense Int32s come after the ugh byte and before the pro list. The
    /// rest matches version 3.
    /// </summary>
    static Profile FromStreamV4(BinaryReader reader)
    {
        Profile localProfile = new Profile();
        localProfile.gameType = (GameType)reader.ReadByte();
        localProfile.actionPoints = reader.ReadInt32();
        localProfile.coins = reader.ReadInt32();
        switch (localProfile.gameType)
        {
            case GameType.Baseball:
                {
                    for (int i = 0; i < localProfile.powerHit.Length; i++)
                    {
                        localProfile.powerHit[i] = reader.ReadInt32();
                    }
                    for (int j = 0; j < localProfile.lineDrive.Length; j++)
                    {
                        localProfile.lineDrive[j] = reader.ReadInt32();
                    }
                    for (int k = 0; k < localProfile.bunt.Length; k++)
                    {
                        localProfile.bunt[k] = reader.ReadInt32();
                    }
                    for (int l = 0; l < localProfile.curveBall.Length; l++)
                    {
                        localProfile.curveBall[l] = reader.ReadInt32();
                    }
                    for (int m = 0; m < localProfile.slider.Length; m++)
                    {
                        localProfile.slider[m] = reader.ReadInt32();
                    }
                    for (int n = 0; n < localProfile.fastBall.Length; n++)
                    {
                        localProfile.fastBall[n] = reader.ReadInt32();
                    }
                    break;
                }
            case GameType.Basketball:
                {
                    localProfile.ugh = reader.ReadByte();
                    for (int o = 0; o < localProfile.offense.Length; o++)
                    {
                        localProfile.offense[o] = reader.ReadInt32();
                    }
                    for (int d = 0; d < localProfile.defense.Length; d++)
                    {
                        localProfile.defense[d] = reader.ReadInt32();
                    }
                    break;
                }
        }
        int proCount = reader.ReadInt32();
        for (int p = 0; p < proCount; p++)
        {
            string id = reader.ReadString();
            int quantity = reader.ReadInt32();
            localProfile.pros[id] = quantity;
        }
        localProfile._tutorials = reader.ReadInt32();
        localProfile.receipt = reader.ReadString();
        localProfile.lastIncrementalLevel = reader.ReadInt32();
        localProfile.incrementalBonus = reader.ReadBoolean();
        return localProfile;
    }

    /// <summary>
    /// Like version 4, except the baseball section gains innings, selected bat and selected ball
    /// after the arrays, for 21 Int32s in all.
    /// </summary>
    static Profile FromStreamV5(BinaryReader reader)
    {
        Profile localProfile = new Profile();
        localProfile.gameType = (GameType)reader.ReadByte();
        localProfile.actionPoints = reader.ReadInt32();
        localProfile.coins = reader.ReadInt32();
        switch (localProfile.gameType)
        {
            case GameType.Baseball:
                {
                    for (int i = 0; i < localProfile.powerHit.Length; i++)
                    {
                        localProfile.powerHit[i] = reader.ReadInt32();
                    }
                    for (int j = 0; j < localProfile.lineDrive.Length; j++)
                    {
                        localProfile.lineDrive[j] = reader.ReadInt32();
                    }
                    for (int k = 0; k < localProfile.bunt.Length; k++)
                    {
                        localProfile.bunt[k] = reader.ReadInt32();
                    }
                    for (int l = 0; l < localProfile.curveBall.Length; l++)
                    {
                        localProfile.curveBall[l] = reader.ReadInt32();
                    }
                    for (int m = 0; m < localProfile.slider.Length; m++)
                    {
                        localProfile.slider[m] = reader.ReadInt32();
                    }
                    for (int n = 0; n < localProfile.fastBall.Length; n++)
                    {
                        localProfile.fastBall[n] = reader.ReadInt32();
                    }
                    localProfile.numberOfInnings = reader.ReadInt32();
                    localProfile.selectedBat = reader.ReadInt32();
                    localProfile.selectedBall = reader.ReadInt32();
                    break;
                }
            case GameType.Basketball:
                {
                    localProfile.ugh = reader.ReadByte();
                    for (int o = 0; o < localProfile.offense.Length; o++)
                    {
                        localProfile.offense[o] = reader.ReadInt32();
                    }
                    for (int d = 0; d < localProfile.defense.Length; d++)
                    {
                        localProfile.defense[d] = reader.ReadInt32();
                    }
                    break;
                }
        }
        int proCount = reader.ReadInt32();
        for (int p = 0; p < proCount; p++)
        {
            string id = reader.ReadString();
            int quantity = reader.ReadInt32();
            localProfile.pros[id] = quantity;
        }
        localProfile._tutorials = reader.ReadInt32();
        localProfile.receipt = reader.ReadString();
        localProfile.lastIncrementalLevel = reader.ReadInt32();
        localProfile.incrementalBonus = reader.ReadBoolean();
        return localProfile;
    }

    /// <summary>
    /// Appends three 4-byte volume floats to the version 5 layout, read in the order ToStream
    /// writes them.
    /// </summary>
    static Profile FromStreamV6(BinaryReader reader)
    {
        Profile localProfile = FromStreamV5(reader);
        localProfile.musicVolume = reader.ReadSingle();
        localProfile.sfxVolume = reader.ReadSingle();
        localProfile.voVolume = reader.ReadSingle();
        return localProfile;
    }

    /// <summary>
    /// Appends the current sport's counters to the version 6 layout. This switch must mirror the
    /// last switch in ToStream, and any other game type reads nothing more.
    /// </summary>
    static Profile FromStreamV7(BinaryReader reader)
    {
        Profile localProfile = FromStreamV6(reader);
        switch(localProfile.gameType)
        {
            case GameType.Baseball:
                {
                    localProfile.homeRuns = reader.ReadInt32();
                    localProfile.baseballWins = reader.ReadInt32();
                    localProfile.strikesPitched = reader.ReadInt32();
                    break;
                }
            case GameType.Basketball:
                {
                    localProfile.basketballWins = reader.ReadInt32();
                    localProfile.slamDunks = reader.ReadInt32();
                    localProfile.threePointers = reader.ReadInt32();
                    localProfile.ballsPassedNoHandOver = reader.ReadInt32();
                    break;
                }
        }

        return localProfile;
    }

    /// <summary>
    /// Every field must be written in exactly the order FromStreamV7, through the version 6 and 5
    /// readers, consumes it, or later loads misalign. gameType is refreshed from Global.GameType
    /// first, so the sport sections below match the running game.
    /// </summary>
    void ToStream(Stream stream)
    {
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write((byte)66);
            writer.Write((byte)89);
            writer.Write((byte)83);
            writer.Write((byte)version);
            gameType = Global.GameType;
            writer.Write((byte)gameType);
            writer.Write(actionPoints);
            writer.Write(coins);
            // Baseball writes 18 power-up Int32s plus innings, bat and ball, which is 84 bytes.
            // Basketball writes the one-byte ugh mask plus six Int32s, which is 25 bytes.
            switch (gameType)
            {
                case GameType.Baseball:
                    {
                        for (int i = 0; i < powerHit.Length; i++)
                        {
                            writer.Write(powerHit[i]);
                        }
                        for (int j = 0; j < lineDrive.Length; j++)
                        {
                            writer.Write(lineDrive[j]);
                        }
                        for (int k = 0; k < bunt.Length; k++)
                        {
                            writer.Write(bunt[k]);
                        }
                        for (int l = 0; l < curveBall.Length; l++)
                        {
                            writer.Write(curveBall[l]);
                        }
                        for (int m = 0; m < slider.Length; m++)
                        {
                            writer.Write(slider[m]);
                        }
                        for (int n = 0; n < fastBall.Length; n++)
                        {
                            writer.Write(fastBall[n]);
                        }
                        writer.Write(numberOfInnings);
                        writer.Write(selectedBat);
                        writer.Write(selectedBall);
                        break;
                    }
                case GameType.Basketball:
                    {
                        writer.Write(ugh);
                        for (int o = 0; o < offense.Length; o++)
                        {
                            writer.Write(offense[o]);
                        }
                        for (int d = 0; d < defense.Length; d++)
                        {
                            writer.Write(defense[d]);
                        }
                        break;
                    }
            }
            // Enumeration order does not matter, since loaders assign each pair by key.
            writer.Write(pros.Count);
            foreach (KeyValuePair<string, int> kvp in pros)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }
            writer.Write(_tutorials);
            // BinaryWriter.Write(string) throws on null, so receipt must stay non-null; it
            // defaults to empty.
            writer.Write(receipt);
            writer.Write(lastIncrementalLevel);
            writer.Write(incrementalBonus);
            // Each float is written as a 4-byte single, matching ReadSingle in the version 6
            // reader.
            writer.Write(musicVolume);
            writer.Write(sfxVolume);
            writer.Write(voVolume);
            switch(gameType)
            {
                case GameType.Baseball:
                    writer.Write(homeRuns);
                    writer.Write(baseballWins);
                    writer.Write(strikesPitched);
                    break;
                case GameType.Basketball:
                    writer.Write(basketballWins);
                    writer.Write(slamDunks);
                    writer.Write(threePointers);
                    writer.Write(ballsPassedNoHandOver);
                    break;
            }
        }
    }
}
