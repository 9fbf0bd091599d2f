using UnityEngine;
using System.Collections.Generic;

public class TestList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    List<int> a = new List<int>{1,2,3 };
        // b is its own copy, so the two writes below don't touch each other.
        List<int> b = new List<int>(a);
        b[0] = 10;
        a[1] = 20;
        Debug.Log("a");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
