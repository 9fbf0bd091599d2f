using UnityEngine;

public class SwithReplayCamHint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // The key is stored on the first tap, so the hint shows only until the player has tapped
	    // once.
	    if(PlayerPrefs.HasKey("SwithReplayCamHint"))
        {
            this.gameObject.SetActive(false);
        }
        else
        {
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonDown(0))
        {
            PlayerPrefs.SetInt("SwithReplayCamHint", 1);
            this.gameObject.SetActive(false);
        }
	}
}
