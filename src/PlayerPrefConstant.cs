using System;
using System.Linq;
using UnityEngine;

// Values kept in PlayerPrefs under their own names: town health, iron-gold per level and per run,
// the iron-gold count and the unlocked skins (a comma list of skin ids).
public static class PlayerPrefConstant
{
    private const int DefaultTownHealth = 100;
    private const int DefaultIgPerLevel = 20;
    private const int DefaultIgPerRun = 10;

    public static ModelFeature CurrentSkinFeature;

    public static int TownHealth
    {
        get { return PlayerPrefs.GetInt(nameof(TownHealth), DefaultTownHealth); }
        set { PlayerPrefs.SetInt(nameof(TownHealth), value); }
    }

    public static int IgPerLevel
    {
        get { return PlayerPrefs.GetInt(nameof(IgPerLevel), DefaultIgPerLevel); }
    }

    public static int IgPerRun
    {
        get { return PlayerPrefs.GetInt(nameof(IgPerRun), DefaultIgPerRun); }
    }

    public static int IronGoldCount
    {
        get { return PlayerPrefs.GetInt(nameof(IronGoldCount), 0); }
        set { PlayerPrefs.SetInt(nameof(IronGoldCount), value); }
    }

    // Skin 0 is always unlocked.
    public static int[] Skins
    {
        get
        {
            var saved = PlayerPrefs.GetString(nameof(Skins), "0");
            return saved.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse)
                .ToArray();
        }
    }
}
