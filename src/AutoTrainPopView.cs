/*
 * Popup that offers auto-training through either a rewarded video or a purchase. create loads the
 * prefab and stores the callback. A finished ad sets a preference flag, runs the callback and
 * destroys the popup, while buying opens the purchase view and destroys the popup at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AutoTrainPopView : MonoBehaviour
{
    public Action onWatchAd;

    public static AutoTrainPopView create(Action onWatchAd)
    {
        GameObject perfab = Resources.Load<GameObject>("ui/league/AutoTrainPopView");
        GameObject go = Instantiate<GameObject>(perfab);
        AutoTrainPopView view = go.GetComponent<AutoTrainPopView>();
        view.onWatchAd = onWatchAd;
        return view;
    }

    void Start()
    {
    }

    public void onVideo()
    {
        // When no reward ad is loaded, the player only sees an alert and the popup stays open.
        if (UAManager.instance != null &&  UAManager.instance.isRewardADLoaded)
        {
            UAManager.instance.showRewardAD(onAdComplete);
            GAManager.LogEvent("league","watchAwardADForTrain");
        }
        else
        {
            Alert.create(LM.getText("noAdsForNow"));
        }
    }

	void onAdComplete()
	{
		PlayerPrefs.SetInt ("watchAdForAutoTrain1", 1);

		if (onWatchAd != null)
		{
			onWatchAd();
		}
		Destroy(gameObject);
	}

    public void onPurchase()
    {
        PurchaseView.create(false);
        Destroy(gameObject);
    }

    public void onClose()
    {
        GetComponentInChildren<UIZoomEffect>().hide(true);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    void OnDestroy()
    {
        onWatchAd = null;
    }
}
