/*
 * The serializable list of all skills. It is loaded from PlayerPrefs under SKILLS or, when nothing
 * is saved, from the bundled Config/skills text, and saved back as JSON.
 */
using UnityEngine;

[System.Serializable]
public class Skills
{
    public Skill[] skills;

	public static readonly string KEY = "SKILLS";

	public static Skills Load() {
		return LoadFromPrefs (KEY);
	}

	public static Skills LoadFromPrefs(string key) {
		string data = PlayerPrefs.GetString (key);
		if( string.IsNullOrEmpty(data) ) {
			TextAsset asset = Resources.Load<TextAsset>("Config/skills");
			if (asset == null || asset.text == null) {
				// Returns null when neither a saved string nor the resource text exists.
				return null;
			}
			data = asset.text;
		}
		return JsonUtility.FromJson<Skills> (data);
	}

	public static void Save(Skills data) {
		SaveToPrefs (KEY, data);
	}

	public static void SaveToPrefs(string key, Skills data) {
		string jsonData = JsonUtility.ToJson (data);
		PlayerPrefs.SetString (key, jsonData);
	}
}
