/*
 * Popup announcing the player's next goal or assist. create picks which one to show. Start fills
 * the text, shows the matching icon and destroys the popup after 3.5 seconds, or destroys it at
 * once when no match simulator exists.
 */
using UnityEngine;

public class GoalOrAssistView : MonoBehaviour
{
	public GameObject goalIcon;
	public GameObject assistIcon;

	public bool _isGoal = true;

	public static GoalOrAssistView create (bool isGoal)
	{
		GameObject asset = Resources.Load<GameObject> ("ui/GoalOrAssistView");
		GameObject go = GameObject.Instantiate (asset);
		GoalOrAssistView view = go.GetComponent<GoalOrAssistView> ();
		view._isGoal = isGoal;
		return view;
	}

	void Start ()
	{
		if (MatchSimulator.instance == null) {
			Destroy (this.gameObject);
			return;
		}

		if (_isGoal) {
			// Shows the current count plus one, e.g. one goal so far displays 2.
			GetComponentInChildren<UnityEngine.UI.Text> ().text =
				LM.getText ("goaladd_", MatchSimulator.instance.result.playerGoals + 1);
		} else {
			GetComponentInChildren<UnityEngine.UI.Text> ().text =
				LM.getText ("assistadd_", MatchSimulator.instance.result.assist + 1);
		}
		
		goalIcon.SetActive (_isGoal);
		assistIcon.SetActive (!_isGoal);

		Destroy (this.gameObject, 3.5f);
	}
}
