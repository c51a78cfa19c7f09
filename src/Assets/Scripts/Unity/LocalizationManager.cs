/*
 * Loads localized strings from a JSON file in StreamingAssets into a key-value dictionary and
 * serves lookups by key. One persistent instance survives scene loads. It picks the saved locale,
 * or else zh, ja or en from the system language. SetLocale saves the locale, reloads the file
 * "localizedText_<locale>.json" and raises OnLanguageChanged so listeners can redraw. isReady
 * turns true after the first successful load, which is what StartupManager waits for.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Unity
{
    [System.Serializable]
    public class LocalizationData
    {
        public LocalizationItem[] items;
    }

    [System.Serializable]
    public class LocalizationItem
    {
        public string key;
        public string value;
    }

    public class LocalizationManager : MonoBehaviour
    {
        public delegate void OnLanguageChangedAction();

        public event OnLanguageChangedAction OnLanguageChanged;

        [HideInInspector]
        public string m_Locale = "en";

        public static LocalizationManager instance;

        private Dictionary<string, string> localizedText;
        private bool isReady = false;
        /// <summary>
        /// This field has no assignment in this class, so a missing key yields null.
        /// </summary>
        private string missingTextString;


        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);

            // PlayerPrefs.GetString returns an empty string when the key was never saved, which
            // leads to the system-language branch.
            m_Locale = PlayerPrefs.GetString(Key.LOCALE);
            if (m_Locale == null || m_Locale.Length == 0)
            {
                if (Application.systemLanguage == SystemLanguage.Chinese)
                {
                    SetLocale("zh");
                }
                else if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    SetLocale("ja");
                }
                else
                {
                    SetLocale("en");
                }
            }
            else
            {
                SetLocale(m_Locale);
            }
        }

        /// <summary>
        /// Loads in the localized text.
        /// </summary>
        /// <param name="fileName">File name.</param>
        public void LoadLocalizedText(string fileName)
        {
            // The dictionary is replaced before reading, so an empty or unreadable file leaves it
            // empty while isReady keeps any earlier true value.
            localizedText = new Dictionary<string, string>();
            string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
            string dataAsJson = null;

            // android only:
            if (Application.platform == RuntimePlatform.Android)
            {
                // On Android, StreamingAssets sits inside the compressed package and must be read
                // through WWW rather than File. The while loop blocks the calling frame until the
                // download finishes.
                var loadingRequest = new WWW(filePath);
                while (!loadingRequest.isDone) { }
                dataAsJson = loadingRequest.text;
            }
            else
            {
                dataAsJson = File.ReadAllText(filePath);
            }

            if (dataAsJson == null || dataAsJson.Length == 0)
            {
                Debug.Log("Localized data not found!");
                return;
            }

            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.items.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, which aborts the load before isReady
                // is set.
                localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
            }

            Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");

            isReady = true;
        }

        /// <summary>
        /// Gets the value of specified key.
        /// Return missing text if key does not exist.
        /// </summary>
        /// <param name="key">The key of the value to get.</param>
        public string GetLocalizedValue(string key)
        {
            string result = missingTextString;
            // Requires a prior LoadLocalizedText call; Awake makes that call for the kept
            // instance.
            if (localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether localization data has been loaded.
        /// </summary>
        /// <returns><c>true</c> if this instance is ready; otherwise, <c>false</c>.</returns>
        public bool GetIsReady()
        {
            return isReady;
        }

        public void SetLocale(string locale)
        {
            // PlayerPrefs is written only when the locale changes, but the file is reloaded and
            // the event raised on every call.
            if (m_Locale != locale)
            {
                m_Locale = locale;
                PlayerPrefs.SetString(Key.LOCALE, m_Locale);
            }

            LoadLocalizedText("localizedText_" + m_Locale + ".json");

            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }
    }
}
