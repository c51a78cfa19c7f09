/*
 * A singleton that survives scene loads. It gets the theme and sub-theme from the stage name,
 * loads that theme's key/value table from StreamingAssets and plays the theme's music. SetTheme
 * reloads the table, which raises OnThemeChanged, then switches the music only when the track
 * changes or nothing is playing. Whether music is on is stored as a NOMUSIC flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour {
	public static ThemeManager instance;

	public delegate void OnThemeChangedAction();

	public event OnThemeChangedAction OnThemeChanged;

	public string m_Theme = "country";
	public string m_SubTheme = "0";

	public string ThemeName {
		get { return m_Theme + "_" + m_SubTheme; }
	}

	//theme constume dict
	Dictionary<string, string> themeConstume;

	AudioSource m_AudioSource;
	string		m_MusicName;

	void Awake() {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
			return;
		}

		m_AudioSource = GetComponent<AudioSource> ();

		DontDestroyOnLoad (gameObject);
	}

	void Start() {
		Reset ();
	}

	public void Reset() {
		var stage = GameManager.Instance.Stage;
		if (stage.Contains ("Country")) {
			// Each Substring length matches the prefix it skips; for example, "City2" gives theme
			// "city" and sub-theme "2".
			SetTheme ("country", stage.Substring (7));
		} else if (stage.Contains ("City")) {
			SetTheme ("city", stage.Substring (4));
		} else if (stage.Contains ("Future")) {
			SetTheme ("future", stage.Substring (6));
		}
	}

	public void LoadThemeConstumeData(string filename) {
		themeConstume = new Dictionary<string, string> ();
		string filePath = Path.Combine (Application.streamingAssetsPath, filename);
		string dataAsJson = null;
		if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.Android) {
			WWW www = new WWW (filePath);
			while (!www.isDone) {
				// Wait until File is completely loaded.
			}
			dataAsJson = www.text;
		} else {
			dataAsJson = File.ReadAllText (filePath);
		}

		if (dataAsJson == null || dataAsJson.Length == 0) {
			Debug.Log ("Theme constume file not found!");
			return;
		}
		
		Theme theme = JsonUtility.FromJson<Theme> (dataAsJson);
		for( int i=0; i<theme.constumes.Length; i++ )
		{
			// Dictionary.Add throws if a key appears twice in the file.
			themeConstume.Add (theme.constumes [i].key, theme.constumes [i].value);
		}

		if (OnThemeChanged != null) {
			OnThemeChanged ();
		}
	}

	public string GetThemeConstumeData(string key) {
		if (themeConstume != null && themeConstume.ContainsKey (key)) {
			string value = themeConstume [key];
			// Keys containing "?" depend on the sub-theme. With sub-theme "2", the value "bg_?"
			// becomes "bg_2" and the value "bg" becomes "bg2".
			if (key.Contains ("?")) {
				if (value.Contains ("?")) {
					value = value.Replace ("?", m_SubTheme);
				} else {
					value += m_SubTheme;
				}
			}
			return value;
		}
		return null;
	}

	public void SetTheme(string theme, string subTheme) {
		m_Theme = theme;
		m_SubTheme = subTheme;

		LoadThemeConstumeData ("theme_" + theme + ".json");

		string musicFile = GetThemeConstumeData("music");
		if ( musicFile != m_MusicName || !m_AudioSource.isPlaying ) 
		{
			m_MusicName = musicFile;
			// When the theme has no music entry, the name is cleared and the current clip is left
			// as it is.
			if (musicFile == null) {
				return;
			}

			AudioClip clip = Resources.Load<AudioClip> (musicFile);

            m_AudioSource.Stop();
			m_AudioSource.clip = clip;

			if (isMusicOn ())
				m_AudioSource.Play ();
		}
	}

	public bool isMusicOn() {
		return !PlayerPrefsExt.GetBool (Key.NOMUSIC);
	}

	public void TurnOnMusic(bool on = true) {
		// Starts playback only when music was off, and stops it whenever on is false, before
		// saving the flag.
		if (on && !isMusicOn ()) {
			m_AudioSource.Play ();
		} else if( !on ) {
			m_AudioSource.Stop ();
		}
		PlayerPrefsExt.SetBool (Key.NOMUSIC, !on);
	}
}
