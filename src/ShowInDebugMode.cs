using UnityEngine;

public class ShowInDebugMode : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Hides the object on start in every case.
        this.gameObject.SetActive(false);
	}
}
