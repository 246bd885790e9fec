// Stand-in of the MoPub Unity SDK's MoPubManager: the events through which the SDK reports results.
// The hidden "MoPubManager" object, made on first use and kept across scenes, raises each result on
// a frame after its request, as the native SDK answers later.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnSdkInitializedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    static MoPubManager instance;

    internal static void EmitSdkInitialized(string adUnitId)
    {
        Later(() => Raise(OnSdkInitializedEvent, e => e(adUnitId)));
    }

    internal static void EmitInterstitialLoaded(string adUnitId, Action markLoaded)
    {
        Later(() =>
        {
            markLoaded();
            Raise(OnInterstitialLoadedEvent, e => e(adUnitId));
        });
    }

    internal static void EmitInterstitialDismissed(string adUnitId)
    {
        Later(() => Raise(OnInterstitialDismissedEvent, e => e(adUnitId)));
    }

    internal static void EmitRewardedVideoLoaded(string adUnitId, Action markLoaded)
    {
        Later(() =>
        {
            markLoaded();
            Raise(OnRewardedVideoLoadedEvent, e => e(adUnitId));
        });
    }

    internal static void EmitRewardedVideoFailedToPlay(string adUnitId, string error)
    {
        Later(() => Raise(OnRewardedVideoFailedToPlayEvent, e => e(adUnitId, error)));
    }

    // The video played to its end: the reward, then the close.
    internal static void EmitRewardedVideoCompleted(string adUnitId, string label, float amount)
    {
        Later(() =>
        {
            Raise(OnRewardedVideoReceivedRewardEvent, e => e(adUnitId, label, amount));
            Raise(OnRewardedVideoClosedEvent, e => e(adUnitId));
        });
    }

    // Listeners on objects destroyed with an earlier run of the player (tests) hear nothing.
    static void Raise<T>(T handler, Action<T> call) where T : Delegate
    {
        if (handler == null)
            return;
        foreach (T d in handler.GetInvocationList())
            if (!(d.Target is UnityEngine.Object o) || o != null)
                call(d);
    }

    static void Later(Action action)
    {
        if (instance == null)
        {
            // A new object means a new run of the player: results for the old one are dropped.
            pending.Clear();
            var go = new GameObject("MoPubManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<MoPubManager>();
        }
        pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    void Update()
    {
        foreach (KeyValuePair<int, Action> p in pending.ToArray())
            if (p.Key < Time.frameCount)
            {
                pending.Remove(p);
                p.Value();
            }
    }
}
