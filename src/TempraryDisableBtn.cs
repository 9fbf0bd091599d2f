/*
 * Makes the Button on this object non-interactable for 3 seconds after Start, then re-enables it
 * and removes this component. Without a Button, the component removes itself at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempraryDisableBtn : MonoBehaviour {

	void Start () {
        if (GetComponent<Button>() == null)
        {
            Destroy(this);
            return;
        }
		GetComponent<Button> ().interactable = false;
		// Invoke finds reset by name, so renaming that method stops the button ever being
		// re-enabled.
		Invoke ("reset", 3);
	}

	void reset(){
        GetComponent<Button> ().interactable = true;
		Destroy (this);
	}

}
