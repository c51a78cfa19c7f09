/*
 * Elevator upgrade menu. After the shared title, cost and progress updates it fills four stat
 * rows, each with the current value and the gain from boosting by `m_LevelsToBoost` levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElevatorBoostMenu : BoostMenuController
{
	protected override void UpdateUI()
    {
        // A direct cast: a non-Elevator model throws here; the null check covers only a missing
        // model.
        var target = (Elevator)m_Model;
        if (target == null)
        {
            return;
        }

        SetTitle();

        SetBoostLevel(m_LevelsToBoost);

        SetProgress();

        // 载客量 負重量 移動速度 載入速度

        ElevatorData dataCurrent = target.GetDataAs<ElevatorData>();
        // The upgraded data is read at level plus count; for example level 5 boosting 10 reads
        // level 15's data.
        ElevatorData dataUpgraded = target.GetDataAs<ElevatorData>(target.level + m_LevelsToBoost);

        if (dataCurrent == null ||
            dataUpgraded == null)
        {
            Debug.LogError("unknown status for getting elevator data!!");
            return;
        }

        // 載客量
        m_Items[0].SetCurrent(CashUtil.CashToString(dataCurrent.capability) + PER_SECOND);
        m_Items[0].SetAddition(CashUtil.CashToString(dataUpgraded.capability - dataCurrent.capability));

        // 負重量
        m_Items[1].SetCurrent(CashUtil.CashToString(dataCurrent.capacity));
        m_Items[1].SetAddition(CashUtil.CashToString(dataUpgraded.capacity - dataCurrent.capacity));

        // 載入速度
        m_Items[2].SetCurrent(CashUtil.CashToString(dataCurrent.loadingSpeed) + PER_SECOND);
        m_Items[2].SetAddition(CashUtil.CashToString(dataUpgraded.loadingSpeed - dataCurrent.loadingSpeed));

        // 移動速度
        m_Items[3].SetCurrent(dataCurrent.movingSpeed.ToString("F"));
        m_Items[3].SetAddition((dataUpgraded.movingSpeed - dataCurrent.movingSpeed).ToString("F"));

    }
}
