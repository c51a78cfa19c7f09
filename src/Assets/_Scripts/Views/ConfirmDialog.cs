/*
 * A confirmation dialog. Cancel only dismisses it, while submit calls m_OnSubmit when one is
 * assigned and then dismisses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : MenuController {
    public delegate void OnSubmit();

    [SerializeField]
    private Button m_SubmitButton;

    [SerializeField]
    private Button m_CancelButton;

    public Text m_AlertMessage;

    public OnSubmit m_OnSubmit;

	public void Start()
    {
        m_StackStyle = true;
        m_CancelButton.onClick.AddListener(delegate {
            Dismiss();
        });

        m_SubmitButton.onClick.AddListener(delegate {
            // m_OnSubmit may be left unassigned, in which case submit just closes the dialog.
            if(m_OnSubmit != null)
            {
                m_OnSubmit();
            }
            Dismiss();
        });
    }
}
