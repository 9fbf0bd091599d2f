/*
 * Shows a difficulty level as a row of child images. Children at positions up to the value get the
 * good sprite and the rest the bad one, so a value of 3 over five children gives three good and
 * two bad.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyBar : MonoBehaviour
{
	public Sprite good;
	public Sprite bad;

	// Use this for initialization
	void Start ()
	{
	}

	public int difficulty {
		set {
			for (int i =0; i<this.transform.childCount; i++) {
				this.transform.GetChild (i).GetComponent<Image> ().sprite = (i + 1 <= value) ? good : bad;
			}

		}
	}
}
