/*
 * Shows alerts raised through the game manager: Start clears the child text and subscribes, and
 * each alert sets the message and fires the Show trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertMessage:MonoBehaviour {
    Animator m_Animator;
    Text m_Text;
    void Start()
    {
        m_Text = GetComponentInChildren<Text>();
        m_Text.text = string.Empty;
        m_Animator = GetComponent<Animator>();
        GameManager.Instance.OnAlert += OnAlert;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnAlert(string message)
    {
        m_Text.text = message;
        m_Animator.SetTrigger("Show");
    }
}
