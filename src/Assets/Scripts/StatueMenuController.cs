/*
 * Manages the statue menu for the current stage. Start binds each StatueItem to the Statue at its
 * index, loads each saved state from the stage's prefs, and re-applies the statue stored as in
 * use. Building spends super cash and then uses the statue. Using a statue spawns or reuses a
 * single StatueController in the scene, persists the choice, and replaces the cash increase factor
 * with 1 + cashUp. Unusing it destroys the instance and removes the factor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class StatueMenuController : MenuController
{
    public Button m_ButtonBuild, m_ButtonConfig;
    public StatueItem m_Current;
    public StatueItem[] m_Items;

    public Transform m_StatueSpawnPoint;
    public GameObject m_StatuePrefab;

    private StatueController m_Statue;

    private AudioSource m_AudioSource;

    public void Start()
    {
        m_AudioSource = GetComponent<AudioSource>();

        string stagename = GameManager.Instance.Stage;
        for (var i = 0; i < m_Items.Length; i++)
        {
            // A fresh local for each iteration, so every click lambda acts on its own item.
            var item = m_Items[i];
            item.m_Model = Statue.GetStatue(stagename, i);
            item.m_Model.state = PlayerPrefsExt.For(stagename).GetInt(Key.STATUE + item.m_Model.id.ToString());

            item.m_ButtonBuild.onClick.AddListener(() =>
            {
                BuildStatue(item.m_Model);
                item.Reset();
            });
            item.m_ButtonUse.onClick.AddListener(() =>
            {
                UseStatue(item.m_Model);
                item.Reset();
            });

            item.Reset();
        }
        int statueInUse = PlayerPrefsExt.For(stagename).GetInt(Key.STATUE);
        if (statueInUse != 0)
        {
            // The stored in-use id is used minus one as an index into m_Items, so item i must hold
            // the statue whose id is i + 1.
            Statue statue = m_Items[statueInUse - 1].m_Model;
            if (statue.state == Statue.STATE.INUSE)
            {
                // Restores the saved choice silently, without the build sound.
                UseStatue(statue, false);
            }
            else
            {
                m_Current.gameObject.SetActive(false);
            }
        }
    }

    void BuildStatue(Statue statue)
    {
        // Only unbuilt statues can be bought; a statue that is not enough to afford opens the
        // diamond-less dialog and changes nothing.
        if (statue.state != Statue.STATE.UNBUILD) { return; }
        if (GameManager.Instance.TotalSuperCash < statue.price)
        {
            CashLessDialog.CreateDiamondLessDialog().Show();
            return;
        }

        GameManager.Instance.TotalSuperCash -= statue.price;
        statue.state = Statue.STATE.INUSE;
        PlayerPrefsExt.For(GameManager.Instance.Stage).SetInt(Key.STATUE + statue.id.ToString(), statue.state);

        GameManager.Instance.LogEvent("BUILD_STATUE", new Dictionary<string, string> { { "stage", GameManager.Instance.Stage }, { "typeid", statue.id.ToString() } });

        GameManager.Instance.ShowRateMenu(0.6f);

        UseStatue(statue);
    }

    void UseStatue(Statue statue, bool playAudio = true)
    {
        // Choosing the statue already shown does nothing, so double clicks neither spend nor
        // re-apply anything.
        if (m_Current.m_Model != statue)
        {
            m_Current.m_Model = statue;
            float increase = 1.0f;
            if (statue != null)
            {
                PlayerPrefsExt.For(GameManager.Instance.Stage).SetInt(Key.STATUE, statue.id);

                // Listeners are cleared before adding, so the unuse button never stacks one
                // handler per selection.
                m_Current.m_ButtonUnuse.onClick.RemoveAllListeners();
                m_Current.m_ButtonUnuse.onClick.AddListener(() => { UseStatue(null); });

                // A single statue instance is created once and then reused, with only its statue
                // id swapped.
                if (m_Statue == null)
                {
                    m_Statue = Instantiate(m_StatuePrefab, m_StatueSpawnPoint).GetComponent<StatueController>();
                }
                m_Statue.transform.localPosition = Vector3.zero;
                m_Statue.SetStatue(statue.id);
                m_Statue.gameObject.SetActive(true);

                m_ButtonConfig.enabled = true;
                m_ButtonBuild.gameObject.SetActive(false);

                // The increase factor is 1 + cashUp; for example, cashUp 0.25 gives 1.25.
                increase += statue.cashUp;

                if (isShowing()) { Dismiss(); }

                if (playAudio)
                {
                    GameManager.Instance.PlayAudioSource(m_Statue.m_AudioSource, 1f, false);
                }

                // Removes the previous factor before setting the new one, so switching statues
                // replaces the bonus instead of adding to it.
                GameManager.Instance.RemoveCashIncFactor(true);
                GameManager.Instance.SetCashIncFactor(increase, 0);
            }
            else
            {
                PlayerPrefsExt.DeleteKey(GameManager.Instance.Stage + Key.STATUE);
                if (m_Statue != null)
                {
                    Destroy(m_Statue.gameObject);
                    m_Statue = null;
                    m_ButtonConfig.enabled = false;
                    m_ButtonBuild.gameObject.SetActive(true);

                    // The factor is removed only when a statue instance existed.
                    GameManager.Instance.RemoveCashIncFactor(true);
                }
            }

            // With a null model this hides the current-statue row.
            m_Current.Reset();
        }
    }
}
