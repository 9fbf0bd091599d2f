/*
 * Persistent banner exposed through a static instance set in Awake; visible toggles its Panel
 * child until the object is destroyed, after which the _destroyed flag makes the setter do
 * nothing.
 */
using UnityEngine;
using DG.Tweening;

public class TestBanner : MonoBehaviour {

	public static TestBanner instance;

	public static TestBanner create(){
		GameObject skin = Resources.Load<GameObject>("ui/league/TestBanner");
		GameObject go= GameObject.Instantiate(skin);
		return go.GetComponent<TestBanner>();
	}

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public bool visible{set{
			if(!_destroyed){
				transform.Find("Panel").gameObject.SetActive(value);
			}
		}}

	bool _destroyed;

	void OnDestroy(){
		_destroyed = true;
	}
}
