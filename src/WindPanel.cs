/*
 * Shows the level's wind, read from replay data or the level config: the arrow points its way and
 * the fan spins with its speed.
 */
using UnityEngine;

public class WindPanel : MonoBehaviour {

	public Vector3 windVel;
	public GameObject arrow;
	public GameObject fan;

	float _magnitude;

	private Quaternion _targetQ;

	// Use this for initialization
	void Start () {
		windVel = Vector3.zero;

		if(GameSession.isReplay){
			windVel = ReplayManager.data.windVel;
		}else{
			windVel = LevelManager.instance.getDataByLevel(GameSession.level).windVel;
		}

		_magnitude = windVel.magnitude;
		// 57.29578 turns radians into degrees; wind (0,0,1) gives 90.
		_targetQ = Quaternion.Euler(new Vector3(0, 0,Mathf.Atan2(windVel.z,windVel.x)*57.29578f));
		arrow.transform.localRotation = _targetQ;
		gameObject.SetActive (_magnitude>0);
	}
	void Update(){
		fan.transform.Rotate(Vector3.forward, _magnitude*Time.deltaTime*110);
	}
}
