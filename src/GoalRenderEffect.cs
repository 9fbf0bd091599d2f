/*
 * Flashes a row when it appears. After 0.3 seconds the row shakes for two seconds while the
 * background alternates between the first two colors ten times. It then sets the goal color, turns
 * the Text yellow and removes this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class GoalRenderEffect : MonoBehaviour
{
	public LayoutElement le;

	public Text nameTxt;

	public Color goalColor;

	public Color[] colors;

	public Image _bg;

	// Use this for initialization
	void Start ()
	{
		Invoke ("shake", 0.3f);
		nameTxt.gameObject.SetActive (false);
	}

	private void shake ()
	{
		if (!this.enabled) {
			return;
		}
		this.transform.DOShakePosition (2f, new Vector3 (8f,8f), 50, 90, false);
		StartCoroutine (changeColor ());
	}

	private IEnumerator changeColor ()
	{
		Color orgColor = this._bg.color;
		for (int i = 0; i < 10; i++) {
			// Only colors[0] and colors[1] are used, so the array needs at least two entries.
			this._bg.color = colors [i % 2];
			yield return new WaitForSeconds (0.1f);
		}
		this._bg.color = goalColor;
		this.GetComponent<Text> ().color = Color.yellow;
		Destroy (this);
	}
}
