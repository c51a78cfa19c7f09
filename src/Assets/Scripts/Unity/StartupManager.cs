/*
 * Holds the startup scene until LocalizationManager reports its data as loaded, polling once per
 * frame, then loads MenuScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

namespace Unity
{
    public class StartupManager : MonoBehaviour
    {
        IEnumerator Start()
        {
            while (!LocalizationManager.instance.GetIsReady())
            {
                yield return null;
            }
            SceneManager.LoadScene("MenuScreen");
        }
    }
}
