/*
 * Button that switches its target to automatic mode for `m_Duration` seconds. While the countdown
 * runs it hides itself and shows the time left as mm:ss, then switches automatic mode off and
 * reappears.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof(Button))]
public class ButtonAutomatic : MonoBehaviour
{
    [HideInInspector]
    public Automaticable m_Target;

    public Text m_CountingDown;

    public float m_Duration = 60f;

    Button m_Button;

    // Use this for initialization
    void Start ()
    {
        m_Button = GetComponent<Button>();

        m_Button.onClick.AddListener (delegate {
            m_Target.SetAutomatic(true);
            HideButton(true);
            StartCoroutine(CountingDown(m_Duration));
        });

    }

    IEnumerator CountingDown(float duration)
    {
        m_CountingDown.gameObject.SetActive(true);

        // Ticks once a second; for example 75 shows "01:15", then "01:14", down to "00:01".
        while (duration > 0)
        {
            float min = Mathf.Floor(duration / 60f);
            float sec = duration % 60f;

            string minutes = min.ToString("00");
            string seconds = sec.ToString("00");

            m_CountingDown.text = minutes + ":" + seconds;
            yield return new WaitForSeconds(1f);
            --duration;
        }

        // Runs only after the full countdown, so automatic mode lasts about `m_Duration` seconds.
        m_Target.SetAutomatic(false);

        m_CountingDown.gameObject.SetActive(false);

        HideButton(false);
    }

    /// <summary>
    /// Disables the Button, its Image and the child RawImage instead of deactivating the
    /// GameObject, because deactivating it would stop the countdown coroutine running on it.
    /// </summary>
    void HideButton(bool hide)
    {
        m_Button.enabled = !hide;

        GetComponent<Image> ().enabled = !hide;
        GetComponentInChildren<RawImage>().enabled = !hide;
    }
}
