/*
 * Keeps a single ad helper alive across scenes that initialises Unity Ads and shows rewarded or
 * full-screen ads. It does nothing when Cookie.isAuthorizedVersion is set. A rewarded ad's
 * callback is stored until the show result arrives, and is run only when the ad finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class UAManager : MonoBehaviour
{

    public static UAManager instance;

    private Action onRewardHandler;
    private string androidGameId = "YOUR_ANDROID_GAME_ID";
    private string iosGameId = "YOUR_IOS_GAME_ID";

    void Awake()
    {
        // A later copy disables and destroys itself, so instance stays the first one.
        if (instance != null)
        {
            enabled = false;
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        init();

    }

    void init()
    {
        string id = androidGameId;
        // Initialises only on platforms that support ads and only once.
        if (Advertisement.isSupported && !Advertisement.isInitialized)
            Advertisement.Initialize(id);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                debugInfo("The ad was successfully shown.");
                if (onRewardHandler != null)
                {
                    // The callback runs once and is cleared; after Skipped or Failed it stays
                    // stored until the next showRewardAD replaces it.
                    onRewardHandler();
                    onRewardHandler = null;
                }
                break;
            case ShowResult.Skipped:
                debugInfo("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                debugInfo("The ad failed to be shown.");
                break;
        }
    }

    public void showRewardAD()
    {
        showRewardAD(() =>
        {
            debugInfo("award video finish");
        });
    }

    public void showRewardAD(Action callBack)
    {
        if (Cookie.isAuthorizedVersion)
            return;
        if (isRewardADLoaded)
        {
            // Stored before Show, so the result callback can find it; a second call before a
            // result overwrites the earlier callback.
            onRewardHandler = callBack;
            ShowOptions options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo",options);
        }
        else
        {
            debugInfo("reward video not ready");
        }
    }

    public void showFullAD()
    {
        if (Cookie.isAuthorizedVersion)
            return;
        if (isFullADLoaded)
        {
            Advertisement.Show();
        }
        else
        {
            debugInfo("full video not ready");
        }
    }

    public bool isRewardADLoaded
    {
        get
        {
            // Readiness of the "rewardedVideo" placement; showRewardAD only shows when this is
            // true.
            return Advertisement.IsReady("rewardedVideo");
        }
    }

    public bool isFullADLoaded
    {
        get
        {
            // Readiness of the default placement used by showFullAD.
            return Advertisement.IsReady();
        }
    }

    private void debugInfo(string msg)
    {
        Debug.Log(msg);
    }
}
