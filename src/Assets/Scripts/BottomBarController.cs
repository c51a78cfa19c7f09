/*
 * Shows or hides bottom bar buttons by their index in the serialized array; each BTN constant
 * gives one button's index.
 */
using UnityEngine;

public class BottomBarController : MonoBehaviour {
    public static readonly int BTN_STORE = 1;
    public static readonly int BTN_ADS = 2;
    public static readonly int BTN_SKILL = 3;
    public static readonly int BTN_MAP = 4;
    public static readonly int BTN_IAP = 0;

    [SerializeField]
    GameObject[] m_Buttons;

    void ShowButton(int btnId, bool show) {
        // Ids outside the array are ignored, so a constant with no matching button does nothing.
        if (btnId >= 0 && btnId < m_Buttons.Length) {
            m_Buttons[btnId].SetActive(show);
        }
    }

    public void ShowButton(int btnId) {
        ShowButton(btnId, true);
    }

    public void HideButton(int btnId) {
        ShowButton(btnId, false);
    }

    public void HideAllButtons() {
        for (int i = 0; i < m_Buttons.Length; ++i) {
            HideButton(i);
        }
    }
}
