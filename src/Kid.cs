/*
 * Loads one player character from a JSON text asset in a DLC pack's bundle and exposes its
 * identity, localized text and ratings. Deserialize must run first: it sets the pack and file path
 * that the lazy texture getters use, reads the fields, builds up to three skill tiers and picks
 * the tier saved in the profile. Every rating property reads the current tier through skills, so
 * changing Level changes all ratings at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Kid
{
    private string _fileName;

    private Texture2D _thumbnail;

    private Texture2D _portrait;

    private int _level;

    private AvatarSettings _avatar = new AvatarSettings();

    public string DisplayName;

    public string Nickname;

    public string Description;

    /// <summary>
    /// Skill tiers in file order Skills, Skills2, Skills3; _level indexes into this list.
    /// </summary>
    private List<Skills> _skills;

    internal DlcPack Pack
    {
        get;
        private set;
    }

    public Texture2D Thumbnail
    {
        get
        {
            // Loaded on first access and cached, so it needs Deserialize to have set Pack and
            // _fileName.
            if (this._thumbnail == null)
            {
                this._thumbnail = AssetLoader.Load<Texture2D>(this.Pack.Bundle, this._fileName + "_thumbnail.png");
            }
            return this._thumbnail;
        }
    }

    public Texture2D Portrait
    {
        get
        {
            if (this._portrait == null)
            {
                // Uses the "_full.png" suffix. The setter can replace the cached texture, and
                // assigning null makes the next get load it again.
                this._portrait = AssetLoader.Load<Texture2D>(this.Pack.Bundle, this._fileName + "_full.png");
            }
            return this._portrait;
        }
        set
        {
            this._portrait = value;
        }
    }

    public string Team
    {
        get;
        private set;
    }

    public int Level
    {
        get
        {
            return this._level;
        }
        set
        {
            // Out-of-range values are ignored silently. For example, with two tiers, setting 2
            // keeps the previous level.
            if (value >= 0 && value < this._skills.Count)
            {
                this._level = value;
            }
        }
    }

    public Skills skills
    {
        get
        {
            // Current tier; every rating below reads through this getter.
            return this._skills[this._level];
        }
    }

    public float Accuracy
    {
        get
        {
            // Clamp01 keeps the average within 0..1. For example, 0.8 and 0.6 give 0.7.
            return Mathf.Clamp01((this.ThreePointShooting + this.Rebounding) * 0.5f);
        }
    }

    public float Shooting
    {
        get
        {
            // Multiplying by 0.333 rather than dividing by 3 means three ratings of 1.0 give
            // 0.999.
            return Mathf.Clamp01((this.ThreePointShooting + this.Rebounding + this.Dunking) * 0.333f);
        }
    }

    public float Blocking
    {
        get
        {
            return Mathf.Clamp01((this.Steals + this.Rebounding) * 0.5f);
        }
    }

    public float Jumping
    {
        get
        {
            return Mathf.Clamp01((this.Rebounding + this.Speed) * 0.5f);
        }
    }

    public float ThreePointShooting
    {
        get
        {
            // Scales the integer skill value by 0.01, so 75 becomes 0.75.
            return (float)this.skills.skill0.InGame * 0.01f;
        }
    }

    public float Steals
    {
        get
        {
            return (float)this.skills.skill1.InGame * 0.01f;
        }
    }

    public float Rebounding
    {
        get
        {
            return (float)this.skills.skill2.InGame * 0.01f;
        }
    }

    public float Dunking
    {
        get
        {
            return (float)this.skills.skill3.InGame * 0.01f;
        }
    }

    /// <summary>
    /// The baseball ratings reuse the same slots as the basketball ones: Pitching shares skill0
    /// with ThreePointShooting.
    /// </summary>
    public float Pitching
    {
        get
        {
            return (float)this.skills.skill0.InGame * 0.01f;
        }
    }

    public float Batting
    {
        get
        {
            return (float)this.skills.skill1.InGame * 0.01f;
        }
    }

    public float Power
    {
        get
        {
            return (float)this.skills.skill2.InGame * 0.01f;
        }
    }

    public float Fielding
    {
        get
        {
            return (float)this.skills.skill3.InGame * 0.01f;
        }
    }

    /// <summary>
    /// Raw integer values of the current tier, without the 0.01 scaling.
    /// </summary>
    public int Skill0
    {
        get
        {
            return this.skills.skill0.InGame;
        }
    }

    public int Skill1
    {
        get
        {
            return this.skills.skill1.InGame;
        }
    }

    public int Skill2
    {
        get
        {
            return this.skills.skill2.InGame;
        }
    }

    public int Skill3
    {
        get
        {
            return this.skills.skill3.InGame;
        }
    }

    public int Skill4
    {
        get
        {
            return this.skills.skill4.InGame;
        }
    }

    public float Speed
    {
        get
        {
            return (float)this.skills.skill4.InGame * 0.01f;
        }
    }

    public string ID
    {
        get;
        private set;
    }

    public Handed Bats
    {
        get;
        private set;
    }

    public Handed Throws
    {
        get;
        private set;
    }

    public bool IsPro
    {
        get;
        private set;
    }

    public bool IsMale
    {
        get;
        private set;
    }

    public AvatarSettings Avatar
    {
        get
        {
            return this._avatar;
        }
    }

    internal void Deserialize(DlcPack pack, string fileName)
    {
        // Base path for all assets; ".json.txt", "_thumbnail.png" and "_full.png" are appended to
        // it.
        this._fileName = pack.Path + "/" + fileName;
        this.Pack = pack;
        TextAsset textAsset = AssetLoader.Load<TextAsset>(this.Pack.Bundle, this._fileName + ".json.txt");
        JSONObject jSONObject = new JSONObject(textAsset.text, -2, false, false);
        // The value of empty before each GetField call is the fallback passed by ref.
        string empty = string.Empty;
        jSONObject.GetField(ref empty, "ID", null);
        this.ID = empty;
        // Bats is only read for baseball. Otherwise, or for any value other than "Left"/"Right", it
        // keeps the enum default.
        if (Global.GameType == GameType.Baseball)
        {
            JSONObject field = jSONObject.GetField("Bats");
            if (field != null)
            {
                if (field.str == "Left")
                {
                    this.Bats = Handed.Left;
                }
                else if (field.str == "Right")
                {
                    this.Bats = Handed.Right;
                }
            }
        }
        JSONObject field2 = jSONObject.GetField("Throws");
        if (field2 != null)
        {
            if (field2.str == "Left")
            {
                this.Throws = Handed.Left;
            }
            else if (field2.str == "Right")
            {
                this.Throws = Handed.Right;
            }
        }
        // IsPro falls back to false and IsMale to true.
        bool flag = false;
        jSONObject.GetField(ref flag, "IsPro", null);
        this.IsPro = flag;
        bool flag2 = true;
        jSONObject.GetField(ref flag2, "IsMale", null);
        this.IsMale = flag2;
        // Reset so that Team does not fall back to the ID read above.
        empty = string.Empty;
        jSONObject.GetField(ref empty, "Team", null);
        this.Team = empty;
        JSONObject field3 = jSONObject.GetField("Text");
        // The first Text entry whose Language equals Loc.Language supplies the name, nickname and
        // description. If none matches, these fields keep their previous values.
        for (int i = 0; i < field3.list.Count; i++)
        {
            JSONObject jSONObject2 = field3.list[i];
            jSONObject2.GetField(ref empty, "Language", null);
            if (empty == Loc.Language)
            {
                jSONObject2.GetField(ref empty, "Name", null);
                this.DisplayName = empty;
                jSONObject2.GetField(ref empty, "Nickname", null);
                this.Nickname = empty;
                jSONObject2.GetField(ref empty, "Description", null);
                this.Description = empty;
                break;
            }
        }
        // The tiers are nested: Skills2 is read only when Skills exists, and Skills3 only when
        // Skills2 exists. Without Skills the list stays empty.
        this._skills = new List<Skills>(1);
        JSONObject field4 = jSONObject.GetField("Skills");
        if (field4 != null)
        {
            Skills skills = new Skills();
            skills.Deserialize(field4);
            this._skills.Add(skills);
            field4 = jSONObject.GetField("Skills2");
            if (field4 != null)
            {
                skills = new Skills();
                skills.Deserialize(field4);
                this._skills.Add(skills);
                field4 = jSONObject.GetField("Skills3");
                if (field4 != null)
                {
                    skills = new Skills();
                    skills.Deserialize(field4);
                    this._skills.Add(skills);
                }
            }
        }
        int level = 0;
        // The saved level keyed by ID goes through the Level setter, so a saved value beyond the
        // loaded tiers leaves the level at its current value.
        if (Profile.instance.pros.TryGetValue(this.ID, out level))
        {
            this.Level = level;
        }
        JSONObject field5 = jSONObject.GetField("Avatar");
        if (field5 != null)
        {
            // When the Avatar field is absent, the default AvatarSettings created with the object
            // stay in place.
            this._avatar.Deserialize(field5);
        }
    }
}
