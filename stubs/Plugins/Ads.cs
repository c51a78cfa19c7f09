// Stand-in for a rewarded-video ad network: no ad is fetched. Show "plays" a video for a few seconds of
// game time while the application is paused behind it, as a full-screen ad pauses the game on a device,
// then reports it watched to the end.
using System;
using UnityEngine;

namespace Ads
{
    public static class RewardedVideoAd
    {
        internal const float Duration = 3f;

        static Player s_Player;

        public static bool IsShowing { get { return s_Player; } }

        public static void Show(Action onFinished)
        {
            var go = new GameObject("RewardedVideoAd");
            GameObject.DontDestroyOnLoad(go);
            s_Player = go.AddComponent<Player>();
            s_Player.m_OnFinished = onFinished;
            Host.Pause(true);
        }

        class Player : MonoBehaviour
        {
            public Action m_OnFinished;

            void Start() { Invoke("Finish", Duration); }

            void Finish()
            {
                s_Player = null;
                Destroy(gameObject);
                Host.Pause(false);
                m_OnFinished();
            }
        }
    }
}
