/*
 * Switches the top of the building to its final form once the shaft count reaches the maximum: on
 * each new shaft it checks the count, then shows the statue button and roof and hides the crane
 * and every new-shaft button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopMostController : MonoBehaviour {

    public Button[] m_NewShaftButtons;
    public Button m_BuildStatueButton;
    public Transform m_StatueSpawnPoint;

    Transform m_Crane;
    Transform m_Roof;

	void Start () {
        m_Crane = transform.Find("crane");
        m_Roof = transform.Find("Roof");

        GameManager.Instance.OnNewShaft += OnNewShaft;
    }

    void OnNewShaft()
    {
        if (GameManager.Instance.m_TotalShaftNumber == GameManager.Instance.MaxShaftNumber)
        {
            m_BuildStatueButton.gameObject.SetActive(true);
            m_Crane.gameObject.SetActive(false);
            m_Roof.gameObject.SetActive(true);
            foreach(Button button in m_NewShaftButtons)
            {
                button.gameObject.SetActive(false);
            }
        }
    }
}
