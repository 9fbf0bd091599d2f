using UnityEngine;
using UnityEngine.UI;

public class HistoryPageRender : ARender {

	// Use this for initialization
	void Start () {
        // Each page is 50 units narrower than the canvas, e.g. 750 wide for an 800-wide canvas.
        GetComponent<LayoutElement>().preferredWidth = GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x - 50;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
