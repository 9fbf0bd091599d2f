/*
 * Shows the ad banner when this object starts, unless a replay is playing.
 */
using UnityEngine;

public class ShowBannerHere : MonoBehaviour {

	void Start () {
	    if(ADManager.instance !=null)
        {
            ADManager.instance.bannerVisible = !GameSession.isReplay;
        }
	}

    void OnDestroy()
    {
    }
}
