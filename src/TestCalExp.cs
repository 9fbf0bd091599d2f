/*
 * Logs the experience value for 0 to 59 goals, one line each.
 */
using UnityEngine;

public class TestCalExp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    for(int i=0;i<60;i++)
        {
            Debug.Log(i+"    " + CalExpUtil.getExpByGoals(i));
        }
	}
	
}
