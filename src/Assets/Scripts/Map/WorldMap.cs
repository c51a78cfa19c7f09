using System;

/// <summary>
/// A stage of the world map. Its unlock state is kept in PlayerPrefs under the stage's name.
/// </summary>
public class MapSlice
{
    public int id;
    public string name;
    public int locationId;  // 0 country, 1 city, 2 future
    public string location;

    WorldMap m_Map;

    public MapSlice(WorldMap map, int id)
    {
        m_Map = map;
        this.id = id;
        name = WorldMap.Name(id);
        locationId = id / 5;
        location = WorldMap.LOCATIONS[locationId];
    }

    /// <summary>
    /// Priced from the floors' prices (Shaft.CashForNewShaft): 10^(gid-1) * (15 + (id+1)*5), where gid is the
    /// global id of this stage's first floor, a tenth of what floor 2 of this stage costs. Country2 costs 2.5e16,
    /// about what Country1's last floor costs (2.8e16).
    /// </summary>
    public double unlockCash
    {
        get
        {
            int gid = GameManager.Instance.GetGlobalShaftID(id, 1);
            return Math.Pow(10, gid - 1) * (15 + (id + 1) * 5);
        }
    }

    public bool isUnlocked()
    {
        return PlayerPrefsExt.For(name).GetBool(Key.UNLOCKED);
    }

    public bool isActive()
    {
        return name == WorldMap.Current;
    }

    /// <summary>The first stage of this stage's land is not unlocked yet.</summary>
    public bool isLandLocked()
    {
        return !m_Map[locationId * 5].isUnlocked();
    }

    public bool isHidden()
    {
        return !isUnlocked() && (isLandLocked() || !m_Map[id - 1].isUnlocked());
    }

    /// <summary>On sale: neither unlocked nor hidden.</summary>
    public bool isLocked()
    {
        return !isUnlocked() && !isHidden();
    }
}

/// <summary>
/// The 15 stages: Country1..5, City1..5 and Future1..5.
/// </summary>
public class WorldMap
{
    public static readonly string[] LOCATIONS = { "country", "city", "future" };
    static readonly string[] LANDS = { "Country", "City", "Future" };

    static WorldMap s_Instance;

    MapSlice[] m_Slices;

    public delegate void MapUnlockAction();
    public event MapUnlockAction OnMapUnlock;

    WorldMap()
    {
        m_Slices = new MapSlice[Count];
        for (int i = 0; i < Count; ++i)
        {
            m_Slices[i] = new MapSlice(this, i);
        }
    }

    public static WorldMap Load()
    {
        if (s_Instance == null)
        {
            s_Instance = new WorldMap();
        }
        return s_Instance;
    }

    public static int Count { get { return 15; } }

    public static string Name(int id)
    {
        return LANDS[id / 5] + (id % 5 + 1);
    }

    /// <summary>The stage being played.</summary>
    public static string Current
    {
        get { return PlayerPrefsExt.GetString(Key.STAGE); }
        set { PlayerPrefsExt.SetString(Key.STAGE, value); }
    }

    public MapSlice this[int id] { get { return m_Slices[id]; } }

    public MapSlice this[string name] { get { return Array.Find(m_Slices, slice => slice.name == name); } }

    public double unlockCashForCityLand { get { return m_Slices[5].unlockCash; } }

    public double unlockCashForFutureLand { get { return m_Slices[10].unlockCash; } }

    public void Unlock(int id, bool save)
    {
        PlayerPrefsExt.For(Name(id)).SetBool(Key.UNLOCKED, true);
        if (save)
        {
            PlayerPrefsExt.Save();
        }
        if (OnMapUnlock != null)
        {
            OnMapUnlock();
        }
    }

    /// <summary>Buys the stage: takes its price from the cash and unlocks it.</summary>
    public static void Unlock(string name)
    {
        MapSlice slice = Load()[name];
        GameManager.Instance.TotalCash -= slice.unlockCash;
        Load().Unlock(slice.id, true);
    }
}
