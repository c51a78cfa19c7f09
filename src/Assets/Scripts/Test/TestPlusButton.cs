/*
 * Debug-only helper: in development builds the attached button adds test cash through GameManager.
 * In other builds the button's GameObject deactivates itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace TEST
{
    [RequireComponent(typeof(Button))]
    public class TestPlusButton : MonoBehaviour
    {
        Button m_Button;

        void Start()
        {
            if (Debug.isDebugBuild)
            {
                m_Button = GetComponent<Button>();
                m_Button.onClick.AddListener(delegate ()
                {
                    GameManager.Instance.TestAddCash();
                });
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
