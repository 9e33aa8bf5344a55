using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;

/// <summary>
/// Ads singleton that wraps the Unity Ads SDK: an interstitial placement and a rewarded placement.
/// </summary>
public class UnityAdsManager : MonoBehaviour
{
    private static UnityAdsManager instance;

    [SerializeField] private string gameId;
    [SerializeField] private bool testMode;
    [SerializeField] private string interstitialPlacement = "video";
    [SerializeField] private string rewardedPlacement = "rewardedVideo";

    public static UnityAdsManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Advertisement.Initialize(gameId, testMode);
        DontDestroyOnLoad(gameObject);
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady(interstitialPlacement))
        {
            Advertisement.Show(interstitialPlacement);
        }
    }

    /// <summary>
    /// Shows the rewarded placement and calls the callback that matches its result. Each callback
    /// may be null; a placement that is not ready counts as failed.
    /// </summary>
    public void ShowRewardedAd(UnityAction onFinished, UnityAction onSkipped = null, UnityAction onFailed = null)
    {
        if (!Advertisement.IsReady(rewardedPlacement))
        {
            OnRewardedResult(ShowResult.Failed, onFinished, onSkipped, onFailed);
            return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = result => OnRewardedResult(result, onFinished, onSkipped, onFailed);
        Advertisement.Show(rewardedPlacement, options);
    }

    private void OnRewardedResult(ShowResult result, UnityAction onFinished, UnityAction onSkipped, UnityAction onFailed)
    {
        UnityAction callback = onFailed;

        switch (result)
        {
            case ShowResult.Finished:
                callback = onFinished;
                break;
            case ShowResult.Skipped:
                callback = onSkipped;
                break;
        }

        if (callback != null)
        {
            callback.Invoke();
        }
    }
}
