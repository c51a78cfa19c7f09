/*
 * StatisticsMenu rebuilds its list on each Show. It destroys the old rows and creates one row per
 * world map slice in id order. The list stops at the first slice that is neither active nor
 * unlocked. StatisticsItem.Init fills one row from its slice. For the active slice it reads live
 * values from GameManager. For any other slice it reads the values stored under that slice's name
 * in PlayerPrefsExt.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity;

public class StatisticsItem : MonoBehaviour
{
    [SerializeField]
    private Text m_Title;

    [SerializeField]
    private Image m_Icon;

    [SerializeField]
    private Text[] m_Data;

    /// <summary>
    /// Indexed by id/5: ids 0–4 map to country, 5–9 to city and 10–14 to future, so id 7 gives 7/5
    /// = 1 and the key "city".
    /// </summary>
    static string[] StageNameKeys = {
        "country",
        "city",
        "future"
    };
    /// <summary>
    /// Returns false for a slice that is neither active nor unlocked, leaving the row unfilled so
    /// that the caller can discard it.
    /// </summary>
    public bool Init(int id)
    {
        MapSlice mapSlice = WorldMap.Load()[id];
        if (!mapSlice.isActive() && !mapSlice.isUnlocked())
        {
            return false;
        }
        m_Title.text = LocalizationManager.instance.GetLocalizedValue(StageNameKeys[id/5]);
        // Each value below makes the same choice between live and stored data; m_Data must hold
        // four texts: rate, shaft count, mice count and total level.
        double cash = mapSlice.isActive() ? GameManager.Instance.IdleCashRate : PlayerPrefsExt.For(mapSlice.name).GetDouble(Key.IDLECASH);
        m_Data[0].text = CashUtil.CashToString(cash) + "/" + LocalizationManager.instance.GetLocalizedValue("second");
        int number = mapSlice.isActive() ? GameManager.Instance.m_TotalShaftNumber : PlayerPrefsExt.For(mapSlice.name).GetInt(Key.SHAFTNUM);
        m_Data[1].text = number.ToString();
        number = mapSlice.isActive() ? GameManager.Instance.CalcTotalMiceNumber() : PlayerPrefsExt.For(mapSlice.name).GetInt(Key.MICENUM);
        m_Data[2].text = number.ToString();
        int level = mapSlice.isActive() ? GameManager.Instance.CalcTotalLevels() : PlayerPrefsExt.For(mapSlice.name).GetInt(Key.TOTALLEVEL);
        m_Data[3].text = level.ToString();
        // The icon path comes from SPRITES at the same id.
        m_Icon.sprite = Resources.Load<Sprite>(StatisticsMenu.SPRITES[id]);
        return true;
    }
}

public class StatisticsMenu : MenuController
{
    [SerializeField]
    private RectTransform m_Content;

    [SerializeField]
    private StatisticsItem m_ItemPrefab;
    public override void Show()
    {
        // Clears the rows from the previous Show before adding new ones.
        foreach (Transform child in m_Content)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < WorldMap.Count; i++)
        {
            StatisticsItem item = Instantiate(m_ItemPrefab, m_Content);
            if (!item.Init(i))
            {
                Destroy(item.gameObject);
                // Destroys the unfilled row, and the loop ends, so slices after the first one that
                // is neither active nor unlocked are never listed.
                break;
            }
        }
        base.Show();
    }

    /// <summary>
    /// Resource paths for the icons, indexed by slice id in three groups of five that match
    /// StageNameKeys.
    /// </summary>
    public static string[] SPRITES = {
        "Sprites/Icons/Country/1",
        "Sprites/Icons/Country/2",
        "Sprites/Icons/Country/3",
        "Sprites/Icons/Country/4",
        "Sprites/Icons/Country/5",
        "Sprites/Icons/City/1",
        "Sprites/Icons/City/2",
        "Sprites/Icons/City/3",
        "Sprites/Icons/City/4",
        "Sprites/Icons/City/5",
        "Sprites/Icons/Future/1",
        "Sprites/Icons/Future/2",
        "Sprites/Icons/Future/3",
        "Sprites/Icons/Future/4",
        "Sprites/Icons/Future/5"
    };
}
