/*
 * Swaps this object's sprite for the current theme's, looked up by key and loaded from Resources,
 * onto an Image if present or else a SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeController : MonoBehaviour {

    public string key;

    private Image m_Image;
    private SpriteRenderer m_Sprite;

	void Start () {
        m_Image = GetComponent<Image>();
        if (m_Image==null)
        {
            m_Sprite = GetComponent<SpriteRenderer>();
        }

        OnThemeChanged();
    }

    private void OnDestroy()
    {
    }

    private void OnThemeChanged()
    {
        // An inactive object, an unknown key or a missing resource leaves the existing sprite
        // unchanged.
        if (!gameObject.activeSelf)
            return;
        string file_name = ThemeManager.instance.GetThemeConstumeData(key);
        if (file_name == null)
            return;
        Sprite sprite = Resources.Load<Sprite>(file_name);
        if (sprite == null)
            return;
        if (m_Image != null)
            m_Image.sprite = sprite;
        else if (m_Sprite != null)
            m_Sprite.sprite = sprite;
    }
}
