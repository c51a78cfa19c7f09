/*
 * Shared level progression for upgradeable game parts. Each subclass supplies its per-level data
 * table, its level count and the levels that give rewards. From these, the base class works out
 * upgrade cost, whether the player can afford it, multi-level boosts and reward payouts. Costs are
 * each level's cash times the skill cost-down rate, checked against the game manager's total cash.
 * Subclass Boost overrides call base.Boost first, read the new level's stats, then call AfterBoost
 * to raise OnBoost. Subclasses save themselves to PlayerPrefs as JSON through the protected
 * helpers.
 */
using UnityEngine;

[System.Serializable]
public abstract class Base
{
    public delegate void BoostAction();
    public event BoostAction OnBoost;

    public int level = 1;
    public int preLevelForRewards = 1;

    /// <summary>
    /// Scans upward from the level after the current one and stops at the first level with a
    /// nonzero reward. For example, with rewards at 30 and level 25, it returns 30. If no earlier
    /// level gives a reward, the loop ends on TotalLevels, which is returned without being checked.
    /// </summary>
    public int nextLevelForRewards {
        get {
            int n = level + 1;
            int total = TotalLevels();
            for ( ; n < total; ++n)
            {
                if (GetRewardsNumber(n) > 0)
                    break;
            }
            return n;
        }
    }

    public abstract int GetRewardsNumber(int level);

    public virtual void Boost(int levels = 1)
    {
        int rewards = 0;
        int total = TotalLevels();
        // Raises the level one step at a time, for at most `levels` steps, and stops early at the
        // last level. Each step adds that level's reward and records the level in
        // preLevelForRewards, and one combined payout is made at the end.
        for (int i = 1; i <= levels && level < total; ++i)
        {
            int r = GetRewardsNumber(++level);
            if (r > 0) {
                rewards += r;
                preLevelForRewards = level;
            }
        }
        if (rewards > 0)
            BoostMenuController.RewardOnBoost(rewards);
    }

    protected void AfterBoost()
    {
        if (OnBoost != null)
            OnBoost();
    }

    public virtual bool IsAutomatic()
    {
        return false;
    }

    public int GetRewardsNumber()
    {
        return GetRewardsNumber(nextLevelForRewards);
    }


    public T GetDataAs<T>(int level) where T : BaseData
    {
        return GetData(level) as T;
    }

    public T GetDataAs<T>() where T : BaseData
    {
        return GetData(level) as T;
    }

    public abstract int TotalLevels();
    public abstract BaseData GetData(int level);

    /// <summary>
    /// Counts how many levels after the current one can be bought in a row with the cash on hand.
    /// For example, with costs 10, 20 and 40, rate 1 and cash 35: the sum goes 10 (n=2), then 30
    /// (n=3), then 70, which is over 35, so it returns 2.
    /// </summary>
    public int MaxBoostLevel()
    {
        double allCash = GameManager.Instance.TotalCash;
        double sum = 0;
        float costRate = SkillsManager.instance.CostDownRate;
        int n = 1;

        while (true) {
            int index = level + n;
            if (index > TotalLevels ())
                break;

            sum += GetData (index).cash * costRate;
            if (sum > allCash) {
                break;
            }
            n++;
        }
        return n - 1;
    }

    public bool IsMaxLevel()
    {
        return level == TotalLevels();
    }

    public double CashForBoost(int n = 1)
    {
        int total = TotalLevels();
        // Clamps n to the levels left, so at the last level the loop never runs and the result is
        // 0.
        if (level + n > total)
            n = total - level;
        double cash = 0;
        float costRate = SkillsManager.instance.CostDownRate;
        for (int i = 1; i <= n; ++i)
        {
            int l = level + i;
            if (l > total)
                break;
            cash += GetData(l).cash;
        }
        return cash * costRate;
    }

    public bool CanBoost(int levels = 1)
    {
        if (level == TotalLevels())
            return false;
        // Returns false at the last level before checking cost; otherwise it compares the scaled
        // cost of all requested levels with total cash.
        return CashForBoost(levels) <= GameManager.Instance.TotalCash;
    }

    protected static T LoadFromPrefs<T>(string key) where T: Base
    {
        string data = PlayerPrefs.GetString(key);
        // A missing or empty saved string yields null, and the caller then builds a new instance.
        if (data == null || data.Length == 0)
        {
            return null;
        }
        return JsonUtility.FromJson<T>(data);
    }

    protected static void SaveToPrefs<T>(string key, T data) where T: Base
    {
        string jsonData = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(key, jsonData);
    }
}
