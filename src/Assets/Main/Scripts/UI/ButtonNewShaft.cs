/*
 * Button that buys a new shaft, priced in cash or in supercash as `m_UseCash` selects at `Start`.
 * Both price the next shaft from the current shaft total plus one. The label refreshes on new
 * shafts and cash changes, and those subscriptions are removed on destroy. In cash mode an
 * unaffordable price disables and greys the button. In supercash mode only the text turns red and
 * the button stays clickable, so a short click opens the diamond-shortfall dialog. During guide
 * mode only the first shaft can be bought.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonNewShaft : MonoBehaviour
{

    [SerializeField]
    Text m_Text;

    Button m_Button;
    Image m_Image;
    FloatingArrow m_FloatingArrow;
    ButtonClick m_ButtonClick;

    [SerializeField]
    bool m_UseCash = true;

    // Use this for initialization
    void Start()
    {
        m_Button = GetComponent<Button>();
        m_Image = GetComponent<Image>();
        m_ButtonClick = GetComponent<ButtonClick>();
        m_FloatingArrow = GetComponentInChildren<FloatingArrow>();

        if (m_UseCash)
        {
            m_Button.onClick.AddListener(UpgradeUsingCash);
        }
        else
        {
            m_Button.onClick.AddListener(UpgradeUsingSupercash);
        }

        UpdateText();

        GameManager.Instance.OnNewShaft += UpdateText;
        GameManager.Instance.OnCashChanged += UpdateText;
    }

    void OnDestroy()
    {
        GameManager.Instance.OnNewShaft -= UpdateText;
        GameManager.Instance.OnCashChanged -= UpdateText;
    }

    void UpdateText()
    {
        if (m_UseCash)
        {
            UpdateTextForCash();
        }
        else
        {
            UpdateTextForSupercash();
        }
    }

    void UpdateTextForCash()
    {
        // For example, with 3 shafts owned this prices shaft 4.
        double cash = Shaft.CashForNewShaft(GameManager.Instance.m_TotalShaftNumber + 1);

        m_Text.text = CashUtil.CashToString(cash);

        if (m_Button != null)
        {
            // A disabled Button component ignores clicks, which is how an unaffordable cash price
            // blocks purchase.
            m_Button.enabled = (cash <= GameManager.Instance.TotalCash);

            if (m_Button.enabled)
            {
                m_Image.color = Color.white;
                m_Text.color = Color.white;
            }
            else
            {
                // Half-grey, half-transparent tint for the unaffordable state.
                m_Image.color = new Color32(128, 128, 128, 128);
                m_Text.color = ColorUtil.red;
            }
        }

        if (m_FloatingArrow != null)
        {
            // The arrow points at this button only while no shaft is owned.
            m_FloatingArrow.gameObject.SetActive(GameManager.Instance.m_TotalShaftNumber == 0);
        }
    }

    void UpdateTextForSupercash()
    {
        int cash = Shaft.SupercashForNewShaft(GameManager.Instance.m_TotalShaftNumber + 1);

        m_Text.text = cash.ToString();

        m_Text.color = (cash <= GameManager.Instance.TotalSuperCash) ? Color.white : ColorUtil.red;

        if (m_FloatingArrow != null)
        {
            m_FloatingArrow.gameObject.SetActive(GameManager.Instance.m_TotalShaftNumber == 0);
        }
    }

    bool DisableDuringGuide()
    {
        // True in guide mode once a shaft exists, so the guide allows only the first purchase.
        return GameManager.Instance.IsGuidingMode() && GameManager.Instance.m_TotalShaftNumber > 0;
    }

    void UpgradeUsingCash()
    {
        if (DisableDuringGuide())
        {
            return;
        }

        // The price is recomputed at click time rather than taken from the label.
        double cash = Shaft.CashForNewShaft(GameManager.Instance.m_TotalShaftNumber + 1);

        if (cash <= GameManager.Instance.TotalCash)
        {
            GameManager.Instance.PlayUpgradeSuccess();
            // Cash is deducted before `NewShaft`, using the price for the shaft count before the
            // purchase.
            GameManager.Instance.TotalCash -= cash;
            GameManager.Instance.NewShaft(true);
        }
        else
        {
            GameManager.Instance.ShowNoEnoughCash();
        }
    }

    void UpgradeUsingSupercash()
    {
        if (DisableDuringGuide())
        {
            return;
        }

        int cash = Shaft.SupercashForNewShaft(GameManager.Instance.m_TotalShaftNumber + 1);

        if (cash <= GameManager.Instance.TotalSuperCash)
        {
            m_ButtonClick.PlayAudio();
            GameManager.Instance.PlayUpgradeSuccess();
            GameManager.Instance.TotalSuperCash -= cash;
            GameManager.Instance.NewShaft(true);
        }
        else
        {
            CashLessDialog.CreateDiamondLessDialog().Show();
        }
    }
}
