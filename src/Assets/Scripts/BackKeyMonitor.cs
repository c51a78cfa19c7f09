using UnityEngine;

/// <summary>
/// The device's back key (Escape on Android) closes the top menu.
/// </summary>
public class BackKeyMonitor : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameManager.Instance.DismissTopMenu();
        }
    }
}
