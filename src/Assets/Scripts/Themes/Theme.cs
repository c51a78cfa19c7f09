/*
 * A serializable key/value list that ThemeManager reads from a theme JSON file.
 */
using System.Xml.Serialization;

[System.Serializable]
public class Theme
{
	public ThemeConstume[] constumes;
}

[System.Serializable]
public class ThemeConstume {
	public string key;
	public string value;
}
