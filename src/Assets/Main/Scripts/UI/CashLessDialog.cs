/*
 * One shared dialog for a shortage of cash or of diamonds. `Start` stores the static instance and
 * hides the object, so the create methods work only after that `Start` has run. `Prepare` fills
 * the title, message and button label from localization keys and rebinds the button. In the cash
 * case the button opens the store menu; in the diamond case it opens the purchase menu. Both first
 * dismiss the dialog. `Show` also plays the dialog's sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashLessDialog : MenuController {

    [SerializeField]
    Text m_Title;

    [SerializeField]
    Text m_Message;

    // resource
    static readonly string DIAMOND_LESS_KEY = "diamond_less";

    static readonly string CASH_LESS_KEY = "cash_less";

    static readonly string DIAMOND_LESS_MSG_KEY = "diamond_less_msg";

    static readonly string CASH_LESS_MSG_KEY = "cash_less_msg";

    static readonly string BUY_DIAMOND_KEY = "buy_diamond";

    static readonly string BUY_CASH_KEY = "buy_cash";

    [SerializeField]
    Button m_Button;

    [SerializeField]
    MenuController m_StoreMenu;

    [SerializeField]
    MenuController m_PurchaseMenu;

    static CashLessDialog instance;

    [SerializeField]
    AudioClip m_AudioClip;

    protected void Start()
    {
        instance = this;

        // The dialog starts hidden until one of the create methods' results is shown.
        gameObject.SetActive(false);
    }

    public static CashLessDialog CreateCashLessDialog()
    {
        return instance.Prepare();
    }

    public static CashLessDialog CreateDiamondLessDialog()
    {
        return instance.Prepare(false);
    }

    /// <summary>
    /// The default true gives the cash variant; false gives the diamond variant.
    /// </summary>
    protected CashLessDialog Prepare(bool isCashLess = true)
    {
        if (isCashLess)
        {
            m_Title.text = Unity.LocalizationManager.instance.GetLocalizedValue(CASH_LESS_KEY);

            m_Message.text = Unity.LocalizationManager.instance.GetLocalizedValue(CASH_LESS_MSG_KEY);

            m_Button.GetComponentInChildren<Text>().text =
                Unity.LocalizationManager.instance.GetLocalizedValue(BUY_CASH_KEY);

            // Clearing listeners stops handlers from earlier `Prepare` calls piling up, so one
            // click opens one menu.
            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(delegate
            {
                Dismiss();

                m_StoreMenu.Show();
            });
        } else
        {
            m_Title.text = Unity.LocalizationManager.instance.GetLocalizedValue(DIAMOND_LESS_KEY);

            m_Message.text = Unity.LocalizationManager.instance.GetLocalizedValue(DIAMOND_LESS_MSG_KEY);

            m_Button.GetComponentInChildren<Text>().text =
                Unity.LocalizationManager.instance.GetLocalizedValue(BUY_DIAMOND_KEY);

            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(delegate
            {
                Dismiss();

                m_PurchaseMenu.Show();
            });
        }
        return this;
    }

    public override void Show()
    {
        base.Show();

        GameManager.Instance.PlayAudioSource(m_AudioClip, 1f);
    }

}
