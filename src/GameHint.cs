/*
 * Spawns the GameHint prefab with a message and colour; create stores them on the component and
 * Start copies them into the first child Text, so they can still be changed before the first
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHint : MonoBehaviour {
	public string desc;
	public Color color;


	public static GameHint create(string desc,Color color){
		GameObject res = Resources.Load<GameObject> ("ui/GameHint");
		GameObject go = Instantiate (res);
		go.GetComponent<GameHint> ().desc = desc;
		go.GetComponent<GameHint> ().color = color;
		return go.GetComponent<GameHint> ();
	}
	void Start () {
		GetComponentInChildren<Text> ().text = desc;
		GetComponentInChildren<Text> ().color = color;
	}

}
