/*
 * Shaft upgrade menu. It adds the shaft id to the title and fills four stat rows, each with the
 * current value and the gain from boosting by `m_LevelsToBoost` levels. A static `instance` points
 * at the menu that started last.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShaftBoostMenu : BoostMenuController
{
    public static ShaftBoostMenu instance;

    /// <summary>
    /// `new` hides the base `Start`; it records the instance, then calls the base so the slider,
    /// button and cash listeners are still wired.
    /// </summary>
    protected new void Start()
    {
        instance = this;
        base.Start();
    }

    protected override void SetTitle()
    {
        base.SetTitle();

        var target = (Shaft)m_Model;

        // Runs after the base has filled "{0}" with the level; "{1}" takes the shaft id.
        m_Title.text = m_Title.text.Replace("{1}", target.id.ToString());
    }

    protected override void UpdateUI()
    {
        var target = (Shaft)m_Model;
        if (target == null)
        {
            return;
        }

        SetTitle();

        SetBoostLevel(m_LevelsToBoost);

        SetProgress();

        // 持倉量 升降機數 負重量 升降速度

        ShaftData dataCurrent = target.GetDataAs<ShaftData>();
        // Data for the level reached after boosting; for example level 3 boosting 10 reads level
        // 13.
        ShaftData dataUpgraded = target.GetDataAs<ShaftData>(target.level + m_LevelsToBoost);

        if (dataCurrent == null ||
            dataUpgraded == null)
        {
            Debug.LogError("unknown status for getting shaft data!!");
            return;
        }

        // 持倉量
        m_Items[0].SetCurrent(CashUtil.CashToString(dataCurrent.amounts) + PER_SECOND);
        m_Items[0].SetAddition(CashUtil.CashToString(dataUpgraded.amounts - dataCurrent.amounts));

        // 序列
        m_Items[1].SetCurrent(dataCurrent.number.ToString());
        // The count row is a plain integer difference, not cash-formatted.
        m_Items[1].SetAddition((dataUpgraded.number - dataCurrent.number).ToString());

        // 負重量
        m_Items[2].SetCurrent(CashUtil.CashToString(dataCurrent.capability));
        m_Items[2].SetAddition(CashUtil.CashToString(dataUpgraded.capability - dataCurrent.capability));


        // 升降機速度
        m_Items[3].SetCurrent(CashUtil.CashToString(dataCurrent.speed) + PER_SECOND);
        m_Items[3].SetAddition(CashUtil.CashToString(dataUpgraded.speed - dataCurrent.speed));

    }
}
