/*
 * Holds each mine shaft's per-level table and its state. ShaftDatas either holds a deserialized
 * table or, without one, derives each level's count, time, capability and cost from the level
 * index, the stage id and the shaft's global id. Shafts are stored in PlayerPrefs under a key made
 * from the stage and the shaft id. Create loads or builds a shaft, and Init must then fill in the
 * table's ids before any level is looked up. Static helpers price a new shaft in cash and in
 * supercash.
 */
using UnityEngine;
using System;

#region Shaft数据

[Serializable]
public class ShaftData : BaseData
{
    public int number;
    public float time;       //time用于指示此阶段建筑物生长周期，现以3s，2.5s，2s为一级单位
    public double capability;  //capability用于指示此阶段建筑物使用一次时，电梯井内运送物资的量
    public ShaftData(int n, float t, double cap, double cash)
    {
        this.number = n;
        this.time = t;
        this.capability = cap;
        this.cash = cash;
    }

    public double amounts
    {
        get
        {
            // The same value as Shaft.speed, computed from this level's stats.
            return 0.67f * number * capability / time;
        }
    }

    public double speed
    {
        get
        {
            return 1.0 * capability / time;
        }
    }
}

[Serializable]
public class ShaftDatas {
    /// <summary>
    /// These ids are not serialized; Shaft.Init sets them after each load, and the computed formula
    /// reads gid and sid.
    /// </summary>
    [NonSerialized]
    public int id, gid, sid;
    
    public ShaftData[] datas;

    public ShaftDatas() {
    }

    public static ShaftDatas Load(string conf="")
    {
        TextAsset t = Resources.Load<TextAsset>(conf);
        if (t != null)
            return JsonUtility.FromJson<ShaftDatas>(t.text);

        return new ShaftDatas();
    }

    public int Count
    {
        get {
            if (datas != null)
                return datas.Length;

            // Without a loaded table, the formula provides 200 levels.
            return 200;
        }
    }
    public ShaftData this[int index]
    {
        get {
            // Levels are 1-based, and out-of-range levels are clamped to the last one. For
            // example, level 250 becomes index 249, which is clamped to 199.
            --index;
            if (index >= Count)
                index = Count - 1;

            if (datas != null)
                return datas[index];

            // Level 1 (index 0) gives count 1, time 3, capability 10^gid and cash (sid+1)*10^gid.
            // Level 31 (index 30) gives count 2, time 2.5 and capability 4*10^gid.
            int n = index < 10 ? 1 : index < 50 ? 2 : 3;
            float t = index < 30 ? 3 : index < 80 ? 2.5f : 2;

            double cap = Math.Pow(10, gid) * (1 + 0.1 * index);
            double cash = (sid + 1) * (index + 1) * Math.Pow(10, gid);

            return new ShaftData(n, t, cap, cash);
        }

    }
}
#endregion

[Serializable]
public class Shaft : Base
{
    public int id;

    public int number;

    public double capability;
    public float time;
    public double current;

    [NonSerialized]
    public ShaftDatas datas;

    protected Shaft(int id) {
        // Level 0 marks a new shaft, so that Init loads level 1 stats.
        level = 0;
        this.id = id;
    }

    public double speed {
        get {
            return 0.67f * number * capability / time;
        }
    }

    protected void Init()
    {
        datas = ShaftDatas.Load(string.Empty);
        datas.id = id;
        datas.sid = GameManager.Instance.GetStageID();
        // The global id depends on the stage id, so sid has to be set first.
        datas.gid = GameManager.Instance.GetGlobalShaftID(datas.sid, id);
        if (level == 0)
        {
            ShaftData d = GetDataAs<ShaftData>(1);

            level = 1;
            current = 0;
            number = d.number;
            time = d.time;
            capability = d.capability;
        }
    }

    public static string key(int id)
    {
        return GameManager.Instance.Stage + "_shaft_" + id.ToString();
    }

    public static Shaft Create(int id)
    {
        Shaft shaft = LoadFromPrefs<Shaft>(key(id));
        if (shaft == null )
        {
            shaft = new Shaft(id);
        }
        shaft.Init();
        return shaft;
    }

    public void Backup()
    {
        SaveToPrefs<Shaft>(key(id), this);
    }
    public override int TotalLevels()
    {
        return datas.Count;
    }

    public override BaseData GetData(int i)
    {
        return datas[i];
    }

    public override void Boost(int levels = 1)
    {
        base.Boost(levels);

        number = datas[level].number;
        capability = datas[level].capability;
        time = datas[level].time;

        AfterBoost();
    }

    public bool IsEmpty()
    {
        return current == 0;
    }

    public override int GetRewardsNumber(int level)
    {
        switch (level)
        {
            case 10:
            case 20:
            case 40:
                return 10;
            case 80:
            case 120:
            case 160:
                return 20;
            case 200:
                return 30;
            default:
                return 0;
        }
    }

    public static double CashForNewShaft(int number)
    {
        int sid = GameManager.Instance.GetStageID();
        int gid = GameManager.Instance.GetGlobalShaftID(sid, number);
        // The first shaft costs 0 because of the (number-1) factor. For example, with sid 0, gid 1
        // and number 2, the cost is 1 * 20 * 1 = 20.
        return  Math.Pow(10, gid-1) * (15 + (sid + 1) * 5) * (number-1);
    }

    public static int SupercashForNewShaft(int number)
    {
        int sid = GameManager.Instance.GetStageID();
        int gid = GameManager.Instance.GetGlobalShaftID(sid, number);
        // number/5 is integer division. For example, with sid 0, gid 2 and number 3, the price is
        // 40 * 1 * 1 * 1 = 40. With gid 1 it is 0.
        return (40) * (gid - 1) * (number/5 + 1) * (sid+1);
    }
}
