/*
 * Builds the settings panel. Each ConfigItem row in the scene is paired by index with an entry in
 * m_Items. Start writes the localized intro and button labels, hides the second button when there
 * is no second label, and then runs the entry's action to wire its clicks. The actions are static
 * and reach the serialized submenus through the static instance that Start sets. After wiring, the
 * panel deactivates itself so that it starts hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Unity;

/// <summary>
/// One row of settings; the code indexes m_Buttons at 0 and 1, so each row needs at least two
/// buttons.
/// </summary>
public class ConfigItem : MonoBehaviour
{
    public Text m_Label;

    public Button[] m_Buttons;
}

public class ConfigMenuController : MonoBehaviour
{
    /// <summary>
    /// Describes one row: the localization keys for the intro text and for up to two button labels,
    /// and the action that wires the row's buttons.
    /// </summary>
    public class Item
    {
        public delegate void Action(ConfigItem config);

        public string intro;

        public string label0;

        public string label1;

        public Action action;

        public Item(string intro, string label0, string label1, Action action)
        {
            this.intro = intro;
            this.label0 = label0;
            this.label1 = label1;
            this.action = action;
        }

        /// <summary>
        /// Passes string.Empty as the second label, which Start treats as a row with no second
        /// button.
        /// </summary>
        public Item(string intro, string label, Action action) : this(intro, label, string.Empty, action)
        {
        }
    }

    [SerializeField]
    private ConfigItem[] m_ConfigItems;

    [SerializeField]
    private MenuController m_LanguageMenu;

    [SerializeField]
    private MenuController m_StatisticsMenu;

    // List of ConfigItems
    private Item[] m_Items = {
        new Item("config_rate_us", "rate_us", RateUsAction),
        new Item("config_facebook", "follow", FollowFacebookAction),
        new Item("config_twitter", "follow", FollowTwitterAction),
        new Item("config_email", "send", SendEmailAction),
        new Item("config_audio", "on", "off", AudioAction),
        new Item("config_music", "on", "off", MusicAction),
        new Item("config_language", "select", ChangeLanguageAction),
        new Item("config_notification", "on", "off", ConfigNotifAction),
        new Item("config_help", "open", HelpAction),
        new Item("config_statistics", "open", StatisticsAction),
        new Item("config_skill", "open", SkillAction),
        new Item("config_privacy", "open", PrivacyAction)
    };

    /// <summary>
    /// Assigned in Start; the language and statistics click handlers read their menus through it.
    /// </summary>
    private static ConfigMenuController instance;
    private void Start()
    {
        instance = this;
        // Rows and m_Items share the index i, so the scene rows must follow the order of m_Items
        // and must not outnumber its twelve entries.
        for (int i = 0; i < m_ConfigItems.Length; ++i)
        {
            ConfigItem config = m_ConfigItems[i];
            Item item = m_Items[i];
            config.m_Label.text = LocalizationManager.instance.GetLocalizedValue(item.intro);
            config.m_Buttons[0].GetComponentInChildren<Text>().text = LocalizationManager.instance.GetLocalizedValue(item.label0);
            if (item.label1 == string.Empty)
            {
                config.m_Buttons[1].gameObject.SetActive(false);
            }
            else
            {
                config.m_Buttons[1].GetComponentInChildren<Text>().text = LocalizationManager.instance.GetLocalizedValue(item.label1);
            }
            // Runs after the labels are set; the toggle actions then decide which of the two
            // buttons is visible, overriding the step above.
            m_Items[i].action(config);
        }

        // Start runs once per component, so these listeners are added only once even if the panel
        // is later shown and hidden many times.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When the DID_SIGNIFICANT_EVENT flag is set, a click opens the star rating menu; otherwise it
    /// logs RATE_US and opens the store page for this app's identifier.
    /// </summary>
    private static void RateUsAction(ConfigItem config)
    {
        config.m_Buttons[1].gameObject.SetActive(false);
        config.m_Buttons[0].onClick.AddListener(delegate {
            if (PlayerPrefsExt.GetBool(Key.DID_SIGNIFICANT_EVENT)) {
                StarsMenuController.instance.Show();
            } else {
                GameManager.Instance.LogEvent("RATE_US");
                Application.OpenURL("market://details?id=" + Application.identifier);
            }
        });
    }

    /// <summary>
    /// Opens the page built from the configured Facebook page ID.
    /// </summary>
    private static void FollowFacebookAction(ConfigItem config)
    {
        config.m_Buttons[1].gameObject.SetActive(false);
        config.m_Buttons[0].onClick.AddListener(() => Application.OpenURL("https://facebook.com/" + SDKConfigManager.Instance.Facebook_PageID));
    }

    private static void FollowTwitterAction(ConfigItem config)
    {
        config.m_Buttons[1].gameObject.SetActive(false);
        config.m_Buttons[0].onClick.AddListener(delegate {
        });
    }

    /// <summary>
    /// Opens a mail client addressed to the configured email address.
    /// </summary>
    private static void SendEmailAction(ConfigItem config)
    {
        config.m_Buttons[1].gameObject.SetActive(false);
        config.m_Buttons[0].onClick.AddListener(()=> Application.OpenURL(string.Format("mailto:{0}", SDKConfigManager.Instance.EMailAddress)));
    }

    /// <summary>
    /// Only the button matching the current state is visible. With audio on, button 0 shows;
    /// clicking it turns audio off and swaps to button 1, and clicking button 1 turns audio back
    /// on.
    /// </summary>
    private static void AudioAction(ConfigItem config)
    {
        bool enabled = GameManager.Instance.isAudioOn();
        Button btn0 = config.m_Buttons[0];
        Button btn1 = config.m_Buttons[1];
        btn0.gameObject.SetActive(enabled);
        btn1.gameObject.SetActive(!enabled);
        btn0.onClick.AddListener(delegate {
            GameManager.Instance.TurnOnAudio(false);
            btn0.gameObject.SetActive(false);
            btn1.gameObject.SetActive(true);
        });
        btn1.onClick.AddListener(delegate {
            GameManager.Instance.TurnOnAudio(true);
            btn1.gameObject.SetActive(false);
            btn0.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Same two-button toggle as audio, applied to music.
    /// </summary>
    private static void MusicAction(ConfigItem config)
    {
        bool enabled = GameManager.Instance.isMusicOn();
        Button btn0 = config.m_Buttons[0];
        Button btn1 = config.m_Buttons[1];
        btn0.gameObject.SetActive(enabled);
        btn1.gameObject.SetActive(!enabled);
        btn0.onClick.AddListener(delegate {
            GameManager.Instance.TurnOnMusic(false);
            btn0.gameObject.SetActive(false);
            btn1.gameObject.SetActive(true);
        });
        btn1.onClick.AddListener(delegate {
            GameManager.Instance.TurnOnMusic(true);
            btn1.gameObject.SetActive(false);
            btn0.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Opens the language menu through the static instance.
    /// </summary>
    private static void ChangeLanguageAction(ConfigItem config)
    {
        config.m_Buttons[0].onClick.AddListener(delegate {
            instance.m_LanguageMenu.Show();
        });
    }

    /// <summary>
    /// Same two-button toggle, applied to notifications.
    /// </summary>
    private static void ConfigNotifAction(ConfigItem config)
    {
        bool enabled = GameManager.Instance.isNotificationEnabled();
        Button btn0 = config.m_Buttons[0];
        Button btn1 = config.m_Buttons[1];
        btn0.gameObject.SetActive(enabled);
        btn1.gameObject.SetActive(!enabled);
        btn0.onClick.AddListener(delegate {
            GameManager.Instance.EnableNotification(false);
            btn0.gameObject.SetActive(false);
            btn1.gameObject.SetActive(true);
        });
        btn1.onClick.AddListener(delegate {
            GameManager.Instance.EnableNotification(true);
            btn1.gameObject.SetActive(false);
            btn0.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Opens a fixed support page in the browser; the skill and privacy rows below follow the same
    /// pattern.
    /// </summary>
    private static void HelpAction(ConfigItem config)
    {
        config.m_Buttons[0].onClick.AddListener(() =>
        {
            Application.OpenURL("https://support.example/helps/helps-for-power-company/");
        });
    }

    private static void SkillAction(ConfigItem config)
    {
        config.m_Buttons[0].onClick.AddListener(() =>
        {
            Application.OpenURL("https://support.example/helps/tips-for-power-company/");
        });
    }

    private static void PrivacyAction(ConfigItem config)
    {
        config.m_Buttons[0].onClick.AddListener(() =>
        {
            Application.OpenURL("https://support.example/privacy-policy/");
        });
    }

    /// <summary>
    /// Opens the statistics menu through the static instance.
    /// </summary>
    private static void StatisticsAction(ConfigItem config)
    {
        config.m_Buttons[0].onClick.AddListener(delegate {
            instance.m_StatisticsMenu.Show();
        });
    }
}
