/*
 * Keeps this button's object active only when running inside the Unity editor.
 */
using UnityEngine;

public class clearCacheBtn : MonoBehaviour {

	void Start () {
        if (Application.isEditor)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
	}
	
}
