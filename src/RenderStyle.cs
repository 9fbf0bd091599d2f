/*
 * Stripes list rows: even renderOrder gets the base green, odd gets it 1.2x brighter; multiplying
 * also scaled alpha, so alpha is reset to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderStyle : MonoBehaviour
{

	void Start()
	{
		Color oddBgColor = new Color ((47f)/255, (114f)/255, (15f)/255);
		Color evenBgColor = oddBgColor * 1.2f;
		evenBgColor.a = 1;
		GetComponent<Image> ().color = GetComponentInParent<ARender> ().renderOrder % 2 == 0 ? oddBgColor : evenBgColor;
	}
}
