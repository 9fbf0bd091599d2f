using UnityEngine;
using System.Collections.Generic;

public class TestList : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    List<int> original = new List<int>{1,2,3 };
        // copy is its own list, so the two writes below don't touch each other.
        List<int> copy = new List<int>(original);
        copy[0] = 10;
        original[1] = 20;
        Debug.Log("a");
	}
	
	// Update is called once per frame
	void Update () {
	}
}
