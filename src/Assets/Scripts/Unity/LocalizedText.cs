/*
 * Shows the localized string for key in a UI Text and redraws it when the language changes. Values
 * that are null or contain a "{0}" placeholder are never written. The component subscribes to
 * OnLanguageChanged only after a plain value has been set, and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Unity
{
    public class LocalizedText : MonoBehaviour
    {

        public string key;

        Text m_Text;

        // Use this for initialization
        void Start()
        {
            m_Text = GetComponent<Text>();
            SetLocalizedValue();
        }

        public void SetLocalizedValue()
        {
            string localizedValue = LocalizationManager.instance.GetLocalizedValue(key);

            if (localizedValue == null)
            {
                return;
            }

            if (!localizedValue.Contains("{0}"))
            {
                m_Text.text = localizedValue;
                // Removing before adding keeps repeated calls from registering the handler twice.
                LocalizationManager.instance.OnLanguageChanged -= OnLanguageChanged;
                LocalizationManager.instance.OnLanguageChanged += OnLanguageChanged;
            }
        }

        void OnDestroy()
        {
            if (LocalizationManager.instance)
            {
                LocalizationManager.instance.OnLanguageChanged -= OnLanguageChanged;
            }
        }

        void OnLanguageChanged()
        {
            var localizedValue = LocalizationManager.instance.GetLocalizedValue(key);
            if (localizedValue != null && !localizedValue.Contains("{0}"))
            {
                m_Text.text = localizedValue;
            }
        }
    }
}
