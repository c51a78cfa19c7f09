/*
 * Shows one of two buttons, depending on whether this selector's locale is the active one. The
 * select button fills a confirm dialog, and confirming it switches the locale and reloads the
 * game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelector : MonoBehaviour 
{
	/// <summary>
	/// Display names put into the confirmation text; m_Locale must be one of these keys or the
	/// lookup throws.
	/// </summary>
	protected static Dictionary<string, string> LOCALES = new Dictionary<string, string>()
	{
		{"zh", "简体中文"},
		{"ja", "日本語"},
		{"en", "English"},
	};

	[SerializeField]
	string m_Locale;

	[SerializeField]
	ConfirmDialog m_Dialog;

	[SerializeField]
	Button m_SelectButton;

	[SerializeField]
	Button m_SelectedButton;

	// Use this for initialization
	void Start () 
	{
		string locale = Unity.LocalizationManager.instance.m_Locale;
		if(locale != m_Locale)
		{
			m_SelectedButton.gameObject.SetActive(false);
		}
		else
		{
			m_SelectButton.gameObject.SetActive(false);
		}

		m_SelectButton.onClick.AddListener(delegate
		{
			string message = Unity.LocalizationManager.instance.GetLocalizedValue("language_confirm_msg");
			message = message.Replace("{}", LOCALES[m_Locale]);

			m_Dialog.m_AlertMessage.text = message;
			m_Dialog.m_OnSubmit = delegate
			{
				Unity.LocalizationManager.instance.SetLocale(m_Locale);
				GameManager.Instance.Reload();
			};
		});
	}
}
