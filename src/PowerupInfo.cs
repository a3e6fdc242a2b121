/*
 * Static catalogue of power-up definitions for baseball and basketball, each with an id, a type, a
 * tier and a sprite name. GetPowerup chooses the table from Global.GameType and returns the first
 * entry whose type and tier both match. Any game type other than the two handled ones uses the
 * baseball table. If no entry matches, it returns null.
 */
using UnityEngine;

class PowerupInfo
{
    // Unique to entire game.
    internal string id;

    /// <summary>
    /// Left unset in some entries below, so those entries take the enum's zero value.
    /// </summary>
    internal PowerupType type;

    /// <summary>
    /// Entries that omit tier get the Tier enum's zero value. In both tables, only the "…1" entries
    /// omit it.
    /// </summary>
    internal Tier tier;

    // Name of the sprite in the loaded atlas asset.
    internal string spriteName;

    /// <summary>
    /// Every type should have at most one entry per tier: the lookup stops at the first match in
    /// array order, so a duplicate type and tier pair would hide later entries. The first three
    /// entries omit type, so they hold PowerupType's zero value.
    /// </summary>
    private static PowerupInfo[] baseballPowerups =
    {
        new PowerupInfo
        {
            id = "powerhit1",
            spriteName = "Icon_Bat_Aluminium",
        },
        new PowerupInfo
        {
            id = "powerhit2",
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Batting_Sonic",
        },
        new PowerupInfo
        {
            id = "powerhit3",
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Batting_Triple",
        },
        new PowerupInfo
        {
            id = "linedrive1",
            type = PowerupType.LineDrive,
            spriteName = "UI_Button_PowerUp_Screamer",
        },
        new PowerupInfo
        {
            id = "linedrive2",
            type = PowerupType.LineDrive,
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Butter",
        },
        new PowerupInfo
        {
            id = "linedrive3",
            type = PowerupType.LineDrive,
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Vortex",
        },
        new PowerupInfo
        {
            id = "bunt1",
            type = PowerupType.Bunt,
            spriteName = "UI_Button_PowerUp_Gumdrop",
        },
        new PowerupInfo
        {
            id = "bunt2",
            type = PowerupType.Bunt,
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Gopher",
        },
        new PowerupInfo
        {
            id = "bunt3",
            type = PowerupType.Bunt,
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Loco",
        },
        new PowerupInfo
        {
            id = "curveball1",
            type = PowerupType.CurveBall,
            spriteName = "UI_Button_PowerUp_Pitching_Elevator",
        },
        new PowerupInfo
        {
            id = "curveball2",
            type = PowerupType.CurveBall,
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Pitching_Splitter",
        },
        new PowerupInfo
        {
            id = "curveball3",
            type = PowerupType.CurveBall,
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Pitching_Trick",
        },
        new PowerupInfo
        {
            id = "slider1",
            type = PowerupType.Slider,
            spriteName = "UI_Button_PowerUp_Pitching_SlowMo",
        },
        new PowerupInfo
        {
            id = "slider2",
            type = PowerupType.Slider,
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Pitching_Freeze",
        },
        new PowerupInfo
        {
            id = "slider3",
            type = PowerupType.Slider,
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Pitching_Glue",
        },
        new PowerupInfo
        {
            id = "fastball1",
            type = PowerupType.FastBall,
            spriteName = "UI_Button_PowerUp_Pitching_Zinger",
        },
        new PowerupInfo
        {
            id = "fastball2",
            type = PowerupType.FastBall,
            tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Pitching_Flame",
        },
        new PowerupInfo
        {
            id = "fastball3",
            type = PowerupType.FastBall,
            tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Pitching_Wrecking",
        }
    };

    /// <summary>
    /// Pairs each of Offense and Defense with its first, Two and Three tiers. When basketball is
    /// the active game, only these six entries can be found.
    /// </summary>
    private static PowerupInfo[] basketballPowerups =
    {
        new PowerupInfo
        {
            id = "offense1",
	        type = PowerupType.Offense,
            spriteName = "UI_Button_PowerUp_Bask_SpeedShoes",
        },
        new PowerupInfo
        {
            id = "offense2",
	        type = PowerupType.Offense,
	        tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Bask_FireBall",
        },
        new PowerupInfo
        {
            id = "offense3",
	        type = PowerupType.Offense,
	        tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Bask_720Dunk",
        },
        new PowerupInfo
        {
            id = "defense1",
	        type = PowerupType.Defense,
            spriteName = "UI_Button_PowerUp_Bask_ButterBall",
        },
        new PowerupInfo
        {
            id = "defense2",
	        type = PowerupType.Defense,
	        tier = Tier.Two,
            spriteName = "UI_Button_PowerUp_Bask_IceShoes",
        },
        new PowerupInfo
        {
            id = "defense3",
	        type = PowerupType.Defense,
	        tier = Tier.Three,
            spriteName = "UI_Button_PowerUp_Bask_CoverBasket",
        },
    };

    /// <summary>
    /// For example, in a basketball game, GetPowerup(PowerupType.Defense, Tier.Two) scans the
    /// basketball table and returns the "defense2" entry. A baseball type such as CurveBall returns
    /// null there, because the baseball table is not searched.
    /// </summary>
    internal static PowerupInfo GetPowerup(PowerupType type, Tier tier)
    {
        PowerupInfo[] power_ups = null;
        switch (Global.GameType)
        {
            case GameType.Baseball:
                power_ups = PowerupInfo.baseballPowerups;
                break;
            case GameType.Basketball:
                power_ups = PowerupInfo.basketballPowerups;
                break;
            // Unknown or unhandled game types fall back to the baseball table, so power_ups is
            // never null when the loop runs.
            default:
                power_ups = PowerupInfo.baseballPowerups;
                break;
        }

        foreach (PowerupInfo powerupInfo in power_ups)
        {
            if (powerupInfo.type == type && powerupInfo.tier == tier)
            {
                return powerupInfo;
            }
        }
        // Callers must handle null when no entry has this type and tier pair.
        return null;
    }
}
