using Ads;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button's rewarded video: ShowRewardedViedo plays it, OnAdFinished runs when it was watched to the end.
/// </summary>
[RequireComponent(typeof(Button))]
public class RewardedVideoButton : MonoBehaviour
{
    public delegate void OnAdFinishedAction();

    public OnAdFinishedAction OnAdFinished;

    public Button button { get { return GetComponent<Button>(); } }

    public static bool IsPlaying()
    {
        return RewardedVideoAd.IsShowing;
    }

    public void ShowRewardedViedo()
    {
        if (IsPlaying())
        {
            return;
        }
        CombineRewardedVideoButton.isShowing = true;
        RewardedVideoAd.Show(() =>
        {
            if (OnAdFinished != null)
            {
                OnAdFinished();
            }
        });
    }
}

public static class CombineRewardedVideoButton
{
    /// <summary>A video is on screen: the application pause it causes is not the player leaving.</summary>
    public static bool isShowing;
}
