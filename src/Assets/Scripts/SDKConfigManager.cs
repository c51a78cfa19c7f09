/*
 * A singleton that survives scene loads and, in Awake, reads an SDK settings JSON file from
 * StreamingAssets into an SDKConfig. On first launch it picks the release or debug file at random
 * and stores the choice in PlayerPrefs, so later launches reuse it. If the file text is empty, the
 * config stays null.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class SDKConfig {
	public string admob_appid_ios;
	public string admob_appid_android;
	public string adcolony_appid_ios;
	public string adcolony_appid_android;
	public string[] adcolony_zoneid_ios;
	public string[] adcolony_zoneid_android;
	public string flurry_apikey_ios;
	public string flurry_apikey_android;
	public string facebook_pageid;
	public string appirater_appid;
	public string email;
}

public class SDKConfigManager : MonoBehaviour {
	public static SDKConfigManager Instance;

	SDKConfig m_Config;

	public SDKConfig config {
		get { return m_Config; }
	}

	// Use this for initialization
	void Awake () {
		// A second instance destroys its own GameObject and leaves the first in place.
		if (Instance) {
			Destroy(this.gameObject);
			return ;
		}

		Instance = this;

		LoadSDKConfig();

		DontDestroyOnLoad (this.gameObject);
	}

	void LoadSDKConfig() {
        Debug.unityLogger.logEnabled = false;

		var debug = PlayerPrefs.GetInt("CDEBUG");
		if (debug < 1) {
			// The integer Random.Range excludes its upper bound, so this stores 1 or 2.
			debug = Random.Range(0, 2) + 1; //1-release, 2-debug
			PlayerPrefs.SetInt("CDEBUG", debug);
		}
		var configFile = "sdk_config_release.json";
		if (debug > 1) {
			configFile = "sdk_config_debug.json";
		}

		string filePath = System.IO.Path.Combine (Application.streamingAssetsPath, configFile);
		string dataAsJson = null;
		// On WebGL and Android, StreamingAssets are read through WWW, and this loop waits until
		// the read completes, blocking the frame.
		if (Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.Android) {
			WWW www = new WWW (filePath);
			while (!www.isDone) {
				// Wait until File is completely loaded.
			}
			dataAsJson = www.text;
		} else {
			dataAsJson = File.ReadAllText (filePath);
		}

		if (string.IsNullOrEmpty (dataAsJson)) {
			Debug.Log ("SDK Config not found!");
			return;
		}

		m_Config = JsonUtility.FromJson<SDKConfig> (dataAsJson);
	}

	/// <summary>
	/// The AdMob and AdColony accessors return the Android entries on every platform.
	/// </summary>
	public string AdMob_APPID {
		get { return m_Config.admob_appid_android; }
	}

	public string AdColony_APPID {
		get { return m_Config.adcolony_appid_android; }
	}

	public string[] AdColony_ZONEID {
		get { return m_Config.adcolony_zoneid_android; }
	}

	public string Facebook_PageID {
		get { return m_Config.facebook_pageid; }
	}

	public string Appirater_AppID {
		get { return m_Config.appirater_appid; }
	}

	public string EMailAddress {
		get { return m_Config.email; }
	}
}
