/// <summary>
/// Warehouse upgrade menu. Like the other boost menus it sets the title, cost and progress, then
/// fills five stat rows (`capability`, `number`, `capacity`, `loadingSpeed`, `movingSpeed`), so
/// `m_Items` needs five entries. Each row shows the current value and the gain from the current
/// level to level plus `m_LevelsToBoost`. If data for either level is missing, it logs an error and
/// leaves the rows as they were.
/// </summary>
public class WareHouseBoostMenu : BoostMenuController
{
    protected override void UpdateUI()
    {
        var target = (WareHouse)m_Model;
        if (target == null)
        {
            return;
        }

        SetTitle();

        SetBoostLevel(m_LevelsToBoost);

        SetProgress();

        // 處理量 處理數 負重量 搬動速度 移動速度

        WareHouseData dataCurrent = target.GetDataAs<WareHouseData>();
        WareHouseData dataUpgraded = target.GetDataAs<WareHouseData>(target.level + m_LevelsToBoost);

        if (dataCurrent == null ||
            dataUpgraded == null)
        {
            UnityEngine.Debug.LogError("unknown status for getting WareHouse data!!");
            return;
        }

        // 處理量
        m_Items[0].SetCurrent(CashUtil.CashToString(dataCurrent.capability) + PER_SECOND);
        m_Items[0].SetAddition(CashUtil.CashToString(dataUpgraded.capability - dataCurrent.capability));

        // 處理數
        m_Items[1].SetCurrent(dataCurrent.number.ToString());
        m_Items[1].SetAddition((dataUpgraded.number - dataCurrent.number).ToString());

        // 負重量
        m_Items[2].SetCurrent(CashUtil.CashToString(dataCurrent.capacity));
        m_Items[2].SetAddition(CashUtil.CashToString(dataUpgraded.capacity - dataCurrent.capacity));

        // 搬動速度
        m_Items[3].SetCurrent(CashUtil.CashToString(dataCurrent.loadingSpeed) + PER_SECOND);
        m_Items[3].SetAddition(CashUtil.CashToString(dataUpgraded.loadingSpeed - dataCurrent.loadingSpeed));

        // 移動速度
        m_Items[4].SetCurrent(dataCurrent.movingSpeed.ToString("F"));
        m_Items[4].SetAddition((dataUpgraded.movingSpeed - dataCurrent.movingSpeed).ToString("F"));

    }
}
