using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list that makes one render (an ARender made from renderPrefab) per item of its data provider, as its children.
/// Setting the provider rebuilds the renders at the end of the frame; refreshView rebuilds them at once.
/// </summary>
public class SimpleVList : MonoBehaviour
{
	public class DataItem
	{
		public int index;
		public object data;
	}

	public GameObject renderPrefab;

	private List<object> _dataProvider;
	private List<ARender> _renders = new List<ARender>();
	private bool _needRefresh;

	public List<object> dataProvider
	{
		get
		{
			return _dataProvider;
		}
		set
		{
			_dataProvider = value;
			_needRefresh = true;
		}
	}

	public void append(DataItem item)
	{
		if (_dataProvider == null)
		{
			_dataProvider = new List<object>();
		}
		_dataProvider.Add(item);
		_needRefresh = true;
	}

	void LateUpdate()
	{
		if (_needRefresh)
		{
			refreshView();
		}
	}

	public void refreshView()
	{
		_needRefresh = false;
		foreach (ARender r in _renders)
		{
			if (r != null)
			{
				Destroy(r.gameObject);
			}
		}
		_renders.Clear();
		if (_dataProvider == null)
		{
			return;
		}
		for (int i = 0; i < _dataProvider.Count; i++)
		{
			GameObject o = Instantiate(renderPrefab);
			o.transform.SetParent(transform, false);
			o.transform.SetAsLastSibling();
			ARender render = o.GetComponent<ARender>();
			DataItem item = _dataProvider[i] as DataItem;
			render.renderOrder = item != null ? item.index : i;
			render.data = item != null ? item.data : _dataProvider[i];
			_renders.Add(render);
		}
	}

	public void refreshSelectedRender(GameObject render)
	{
		foreach (Transform child in transform)
		{
			ARender r = child.GetComponent<ARender>();
			if (r == null)
			{
				continue;
			}
			if (r.gameObject == render)
			{
				r.onSelect();
			}
			else
			{
				r.onDisSelect();
			}
		}
	}
}
