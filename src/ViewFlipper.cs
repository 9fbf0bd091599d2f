using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one page (one render of the SimpleVList inside its ScrollRect) at a time; a swipe across
/// the screen turns to the next or the previous page.
/// </summary>
public class ViewFlipper : MonoBehaviour
{
	private int _currentRenderDex;
	private Vector3 _downPos;

	public int currentRenderDex
	{
		get
		{
			return _currentRenderDex;
		}
		set
		{
			int pages = pageNum;
			_currentRenderDex = Mathf.Clamp(value, 0, Mathf.Max(0, pages - 1));
			ScrollRect scroll = GetComponent<ScrollRect>();
			if (scroll != null)
			{
				scroll.horizontalNormalizedPosition = pages > 1 ? _currentRenderDex / (float)(pages - 1) : 0;
			}
		}
	}

	/// <summary>The pages are the list's own renders, not the renders inside a page.</summary>
	private int pageNum
	{
		get
		{
			SimpleVList list = GetComponentInChildren<SimpleVList>();
			int pages = 0;
			if (list != null)
			{
				foreach (Transform child in list.transform)
				{
					if (child.gameObject.activeSelf && child.GetComponent<ARender>() != null)
					{
						pages++;
					}
				}
			}
			return pages;
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_downPos = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// A swipe of a tenth of the screen's width: to the left shows the next page.
			float dx = Input.mousePosition.x - _downPos.x;
			if (Mathf.Abs(dx) > Screen.width * 0.1f)
			{
				currentRenderDex += dx < 0 ? 1 : -1;
			}
		}
	}
}
