/*
 * Shows a tutorial highlight by copying a target UI object onto a guide overlay and routing a tap
 * on that copy to the real button. GuideItem describes the target and builds the copy. GuideHelper
 * is a singleton hidden in Awake that can first show a localized message and wait for a tap before
 * presenting the copy. It hides itself when the copy is tapped.
 */
using System.Collections.Generic;
using System;
using Unity;
using UnityEngine;
using UnityEngine.UI;

public class GuideItem
{
    public GameObject gameObject;
    public string msgKey;
    public Button button;
    public List<Type> components;
    public bool hideOrigin;

    public GuideItem(Button btn, string key = null, List<Type> comps = null, bool hide = false)
    {
        gameObject = btn.gameObject;
        msgKey = key;
        button = btn;
        components = comps;
        hideOrigin = hide;
    }

    public GuideItem(GameObject go, string key, Button btn, List<Type> comps = null, bool hide = false)
    {
        gameObject = go;
        msgKey = key;
        button = btn;
        components = comps;
        hideOrigin = hide;
    }

    public GameObject Clone(Transform transform)
    {
        // The copy keeps its world position under the overlay.
        var go = GameObject.Instantiate(gameObject, transform, true);

        if (hideOrigin)
            gameObject.SetActive(false);
        // Floating arrows in the copy are switched on, including inactive ones.
        foreach (var a in go.GetComponentsInChildren<FloatingArrow>(true))
            a.gameObject.SetActive(true);
        if (components != null)
        {
            // Listed component types are disabled on the copy's root so their own behaviour does
            // not run; the real button is invoked instead.
            foreach (var c in components)
            {
                var m = go.GetComponent(c) as MonoBehaviour;
                if (m != null)
                    m.enabled = false;
            }
        }
        // The copy's root must carry an Image, which is turned on.
        go.GetComponent<Image>().enabled = true;
        return go;
    }
}

public class GuideHelper : MonoBehaviour
{
    public static GuideHelper instance;

    [SerializeField]
    Image m_Image;

    Text m_Message;
    Button m_Button;

    void Awake()
    {
        instance = this;
        m_Message = GetComponentInChildren<Text>();
        m_Button = GetComponent<Button>();
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }

    void ShowGuide(GuideItem item)
    {
        m_Image.gameObject.SetActive(false);

        var guide = item.Clone(transform);

        var b = guide.GetComponent<Button>();
        b.enabled = true;
        // Listeners copied from the original are removed, so a tap runs only the sequence below.
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(() => {
            // Reactivates the original in case hideOrigin hid it, closes the overlay, forwards the
            // click and removes the copy.
            item.gameObject.SetActive(true);
            Dismiss();
            if (item.button != null) {
                item.button.onClick.Invoke();
            }
            Destroy(guide);
        });
        foreach (var t in guide.GetComponentsInChildren<SpriteRenderer>())
        {
            t.sortingLayerName = "Foreground";
            // Raises the copy's sprites above other foreground sprites.
            t.sortingOrder += 60;
        }
    }

    public bool Show(GuideItem item)
    {
        // A second request while a guide is open is refused.
        if (isShowing())
            return false;

        if (item.msgKey != null)
        {
            GameManager.Instance.ClosePopup();
            MenuController.DismissCurrent();
            m_Message.text = LocalizationManager.instance.GetLocalizedValue(item.msgKey);
            m_Image.gameObject.SetActive(true);
            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(() => {
                // Once the copy is shown the message image is off, so further taps on the overlay
                // create no more copies.
                if (m_Image.gameObject.activeSelf)
                    ShowGuide(item);
            });
        }
        else
        {
            ShowGuide(item);
        }
        gameObject.SetActive(true);
        return true;
    }

    public bool isShowing()
    {
        return gameObject.activeSelf;
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }
}
