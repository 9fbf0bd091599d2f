/*
 * Fills a list with five numbers, then one frame later flips the view to its first page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestFlipPages : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () {
        GetComponentInChildren<SimpleVList>().dataProvider = new List<object>{1,2,3,4,5};

        yield return null;
        GetComponentInChildren<ViewFlipper>().currentRenderDex = 0;
        yield return null;
    }

}
