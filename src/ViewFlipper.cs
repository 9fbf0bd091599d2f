using UnityEngine;
using UnityEngine.UI;

/// <summary>Shows one page (one render of the SimpleVList inside its ScrollRect) at a time.</summary>
public class ViewFlipper : MonoBehaviour
{
	private int _currentRenderDex;

	public int currentRenderDex
	{
		get
		{
			return _currentRenderDex;
		}
		set
		{
			SimpleVList list = GetComponentInChildren<SimpleVList>();
			int pages = list == null ? 0 : list.GetComponentsInChildren<ARender>().Length;
			_currentRenderDex = Mathf.Clamp(value, 0, Mathf.Max(0, pages - 1));
			ScrollRect scroll = GetComponent<ScrollRect>();
			if (scroll != null)
			{
				scroll.horizontalNormalizedPosition = pages > 1 ? _currentRenderDex / (float)(pages - 1) : 0;
			}
		}
	}
}
