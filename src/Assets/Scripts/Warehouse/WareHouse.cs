/*
 * Holds the warehouse's per-level table and its state, in the same way as the elevator.
 * WareHouseDatas either deserializes a table or computes one from the maximum shaft count and the
 * first shaft's global id. WareHouse copies the current level's count, capacity and speeds onto
 * itself and is held as one static instance. Create loads it from PlayerPrefs or builds it, then
 * calls Init, which reloads the unserialized table and sets level 1 stats for a new save.
 */
using UnityEngine;
using System;


#region Warehouse数据
[Serializable]
public class WareHouseData : BaseData
{
    public int number;
    public float movingSpeed;
    public double capacity;
    public double loadingSpeed;

    public WareHouseData(int n, float ms, double cap, double ls, double cash)
    {
        number = n;
        movingSpeed = ms;
        capacity = cap;
        loadingSpeed = ls;
        this.cash = cash;
    }

    public double capability
    {
        get
        {
            // Per-level capability: count times capacity, divided by 8.
            return 1.0 * this.number * this.capacity / 8;
        }
    }
}

[Serializable]
public class WareHouseDatas
{
    public WareHouseData []datas;

    int maxShaftNum;
    int gid;
    public WareHouseDatas()
    {
        maxShaftNum = GameManager.Instance.MaxShaftNumber;
        gid = GameManager.Instance.GetGlobalShaftID(1);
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
    public WareHouseData this[int index]
    {
        get
        {
            if (datas != null)
                return datas[index - 1];

            // The count steps up with the level: 49 gives 1, 50 gives 2, 150 gives 3, and 200 or
            // more gives 4.
            int n = index < 50 ? 1 : index < 100 ? 2 : index < 200 ? 3 : 4;
            // This is the elevator's capacity curve divided by 4; cash equals capacity, and
            // loading speed is a quarter of it.
            double capacity = Math.Pow(9, Math.Pow(index, Math.Log(maxShaftNum + 1, 2000)) + 1) * Math.Pow(10, gid - 1) / 4;
            float movingSpeed = 3;
            double loadingSpeed = capacity / 4;
            double cash = capacity;

            return new WareHouseData(n, movingSpeed, capacity, loadingSpeed, cash);
        }
    }

    public static WareHouseDatas Load(string conf="")
    {
        TextAsset t = Resources.Load<TextAsset>(conf);
        if (t)
            return JsonUtility.FromJson<WareHouseDatas>(t.text);

        return new WareHouseDatas();
    }
}
#endregion

#region Warehouse中的升级操作
[Serializable]
public class WareHouse : Base
{
    public int number;
    public double capacity;
    public float movingSpeed;
    public double loadingSpeed;

    public double speed {
        get {
            return 1.0 * number * capacity / 8;
        }
    }

    [NonSerialized]
    public WareHouseDatas datas;

    protected WareHouse() {
        // Level 0 marks a warehouse that has never been initialized, so that Init loads level 1
        // stats.
        level = 0;
    }

    public override void Boost(int levels = 1)
    {
        base.Boost(levels);

        // base.Boost has already advanced level, so this reads the new level's row.
        WareHouseData d = datas[level];

        this.number = d.number;
        this.capacity = d.capacity;
        // Moving speed is stored at half the table value, as it is in Init.
        this.movingSpeed = d.movingSpeed/2;
        this.loadingSpeed = d.loadingSpeed;
        AfterBoost();
    }

    public override BaseData GetData(int i)
    {
        return datas[i];
    }

    public override int TotalLevels()
    {
        return datas.Count;
    }

    public override int GetRewardsNumber(int level)
    {
        // The same reward levels as the elevator; for example, from level 100 the next reward
        // level is 150, which gives 20.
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

    protected static string key
    {
        get
        {
            return GameManager.Instance.Stage + "warehouse";
        }
    }

    public void Backup()
    {
        SaveToPrefs<WareHouse>(key, this);
    }

    public static WareHouse Instance { get; private set; }

    public void Init()
    {
        // datas is not serialized, so it has to be reloaded after every load before any level
        // lookup.
        datas = WareHouseDatas.Load(string.Empty);
        if (level == 0)
        {
            WareHouseData d = GetDataAs<WareHouseData>(1);

            level = 1;
            this.number = d.number;
            this.capacity = d.capacity;
            this.movingSpeed = d.movingSpeed / 2;
            this.loadingSpeed = d.loadingSpeed;
        }
    }

    public static WareHouse Create()
    {
        Instance = LoadFromPrefs<WareHouse>(key);
        if (Instance == null)
        {
            Instance = new WareHouse();
        }
        Instance.Init();
        return Instance;
    }

}
#endregion
