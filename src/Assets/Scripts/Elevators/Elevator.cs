/*
 * Holds the elevator's per-level table and its live state. ElevatorDatas either deserializes a
 * table from a text resource or, with none, computes each level from the game's maximum shaft
 * count and the first shaft's global id. Elevator copies the current level's stats onto itself,
 * tracks the load it carries and the cash at the house, and is held as one static instance. Create
 * loads it from PlayerPrefs or builds a new one, then runs Init, which reloads the unserialized
 * table and sets level 1 stats when the save is new.
 */
using UnityEngine;
using System;

[Serializable]
public class ElevatorData : BaseData
{
    public double capacity;
    public double loadingSpeed;
    public float movingSpeed;

    public ElevatorData(double cap, double ls, float ms, double cash)
    {
        this.capacity = cap;
        this.loadingSpeed = ls;
        this.movingSpeed = ms;
        this.cash = cash;
    }

    public double capability
    {
        get
        {
            return 2.0 * this.capacity / (8f + GameManager.Instance.TotalShaftHeight / this.movingSpeed);
        }
    }
}

[Serializable]
public class ElevatorDatas
{
    public ElevatorData []datas;

    int maxShaftNum;
    int gid;
    public ElevatorDatas()
    {
        maxShaftNum = GameManager.Instance.MaxShaftNumber;
        gid = GameManager.Instance.GetGlobalShaftID(1);
    }

    public ElevatorData this[int index]
    {
        get
        {
            if (datas != null)
                return datas[index - 1];

            // The exponent grows as index raised to log base 2000 of (maxShaftNum + 1), and the
            // result is scaled by 10^(gid-1). With maxShaftNum 1999 the log is 1, so capacity is
            // 9^(index+1) * 10^(gid-1).
            double capacity = Math.Pow(9, Math.Pow(index, Math.Log(maxShaftNum + 1, 2000)) + 1) * Math.Pow(10, gid - 1);
            // Lerps from 3 at index 0 up to 3 * maxShaftNum / 5, and the factor is clamped to 1
            // for any index above 500.
            float movingSpeed = 3 * Mathf.Lerp(1f, maxShaftNum / 5f, index > 500 ? 1.0f : index / 501.0f);
            return new ElevatorData(capacity, capacity / 4, movingSpeed, capacity / 3);
        }
    }
    public int Count
    {
        get
        {
            if (datas != null)
                return datas.Length;

            // Without a loaded table, the computed curve provides 2500 levels.
            return 2500;
        }
    }

    public static ElevatorDatas Load(string conf="")
    {
        TextAsset t = Resources.Load<TextAsset>(conf);
        if (t)
            return JsonUtility.FromJson<ElevatorDatas>(t.text);

        return new ElevatorDatas();
    }
}

[Serializable]
public class Elevator : Base
{
    public double capacity;
    public double current;
    public double loadingSpeed;
    public float movingSpeed;
    public double cashInHouse;

    public double speed {
        get {
            return 1.0 * this.capacity / (4f + GameManager.Instance.TotalShaftHeight / this.movingSpeed);
        }
    }

    [NonSerialized]
    public ElevatorDatas datas;

    protected Elevator() {
        // Level 0 marks an elevator that has never been initialized; Init replaces it with level 1
        // stats.
        level = 0;
    }

    protected void Init()
    {
        // datas is not serialized, so it has to be reloaded after every load from PlayerPrefs
        // before any level lookup.
        datas = ElevatorDatas.Load(string.Empty);
        if (level == 0)
        {
            ElevatorData d = GetDataAs<ElevatorData>(1);

            level = 1;
            cashInHouse = 0;
            current = 0;
            capacity = d.capacity;
            loadingSpeed = d.loadingSpeed;
            // Moving speed is stored at half the table value, and Boost applies the same halving.
            movingSpeed = d.movingSpeed / 2;
        }
    }

    public override void Boost(int levels = 1)
    {
        base.Boost(levels);

        // base.Boost has already advanced level, so these reads take the new level's stats.
        capacity = datas[level].capacity;
        loadingSpeed = datas[level].loadingSpeed;
        movingSpeed = datas[level].movingSpeed / 2;
        AfterBoost();
    }

    public override int TotalLevels()
    {
        return datas.Count;
    }

    public override BaseData GetData(int i)
    {
        return datas[i];
    }

    public override int GetRewardsNumber(int level)
    {
        switch (level)
        {
            case 30:
            case 70:
            case 150:
                return 20;
            case 300:
            case 600:
            case 900:
                return 30;
            case 1200:
            case 1500:
                return 40;
            case 2000:
                return 50;
            default:
                return 0;
        }
    }

    public bool IsFull()
    {
        return this.capacity <= this.current;
    }

    public double Remain()
    {
        return this.capacity - this.current;
    }

    public double Load(double volume)
    {
        // Takes only what fits and returns the amount actually loaded. For example, with capacity
        // 10, current 7 and volume 5, it loads 3.
        double load = Util.Math.Clamp(volume, 0, Remain());
        this.current += load;
        return load;
    }

    public static Elevator Instance
    {
        get; private set;
    }

    public static string key
    {
        get
        {
            return GameManager.Instance.Stage + "elevator";
        }
    }

    public static Elevator Create()
    {
        Instance = LoadFromPrefs<Elevator>(key);
        if (Instance == null)
        {
            Instance = new Elevator();
        }
        // Any load carried at save time is moved into cashInHouse, so a restored elevator starts
        // empty.
        Instance.cashInHouse += Instance.current;
        Instance.current = 0;
        Instance.Init();
        return Instance;
    }

    public void Backup()
    {
        SaveToPrefs<Elevator>(key, this);
    }
}
