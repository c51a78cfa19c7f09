/*
 * Serializable boost entries and the list that holds them. Increasements sorts entries by
 * remaining time, sums their factors, and round-trips through JSON in player preferences,
 * discarding temporary entries on load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Increasement
{
    public float factor;
    /// <summary>
    /// Seconds left; long.MaxValue means endless.
    /// </summary>
    public long remainTime;

    public bool temp = false;

    /// <summary>
    /// Display string only; NonSerialized keeps it out of the saved JSON.
    /// </summary>
    [NonSerialized]
    public string countDownTimer;

    public Increasement(float factor, long remainTime, bool temp = false)
    {
        this.factor = factor;
        this.remainTime = remainTime;
        this.temp = temp;
    }

    /// <summary>
    /// Temporary endless entries count as statue boosts; a temporary timed one does not.
    /// </summary>
    public bool isStatue { get { return temp && remainTime == long.MaxValue; } }
    public bool Forever { get { return remainTime == long.MaxValue; } }
}

[Serializable]
public class Increasements
{
    public List<Increasement> datas;

    protected Increasements()
    {
        datas = new List<Increasement>();
    }

    public Increasement this[int index]
    {
        get
        {
            return datas[index];
        }
    }

    public void Remove(Increasement inc)
    {
        datas.Remove(inc);
    }

    public void Add(Increasement inc)
    {
        datas.Add(inc);
    }

    static int Compare(Increasement inc1, Increasement inc2)
    {
        // Ascending order, so endless entries sort last.
        return inc1.remainTime.CompareTo(inc2.remainTime);
    }

    public void Sort()
    {
        datas.Sort(Compare);
    }

    public int Count { get { return datas.Count; } }

    public float Factor
    {
        get
        {
            // Plain sum from 0, e.g. ×2 and ×3 give 5; an empty list gives 0.
            float factor = 0;
            foreach (Increasement inc in datas)
            {
                factor += inc.factor;
            }
            return factor;
        }
    }

    public void Store(string key)
    {
        string json = JsonUtility.ToJson(this);
        PlayerPrefsExt.SetString(key, json);
    }

    public static Increasements Load(string key)
    {
        string json = PlayerPrefsExt.GetString(key);
        if (string.IsNullOrEmpty(json))
            return new Increasements();
        Increasements incs = JsonUtility.FromJson<Increasements>(json);
        // Temporary boosts never survive a reload, even though Store writes them.
        incs.datas.RemoveAll(inc => inc.temp);
        return incs;
    }
}
