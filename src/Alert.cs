/*
 * Builds a modal message box from the ui/Alert prefab, fills its text, shows or hides the cancel
 * button and stores the two callbacks. onOk or onCancel runs the matching callback and then
 * destroys the box, and Escape takes the cancel path.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public partial class Alert : MonoBehaviour
{
	public System.Action okHandler;
	public System.Action cancelHandler;
	
	public static Alert create(string desc, System.Action okHandler = null, System.Action cancelHandler = null, bool haveCancelBtn = false)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/Alert");
		GameObject go = Instantiate(prefab);
		
		Alert p = go.GetComponent<Alert>();
		p.transform.Find("Panel/Text").GetComponent<Text>().text = desc;
		p.transform.Find("Panel/btns/cancelBtn").gameObject.SetActive(haveCancelBtn);
		p.okHandler = okHandler;
		p.cancelHandler = cancelHandler;
		return p;
	}
	
	public void onOk()
	{
		if (okHandler != null)
		{
			okHandler();
		}
		Destroy(gameObject);
	}

	public void onCancel()
	{
		if (cancelHandler != null)
		{
			cancelHandler();
		}
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		cancelHandler = null;
		okHandler = null;
		instance = null;
	}

	public static Alert instance;
	private CanvasGroup _canvasGroup;
	private void Start()
	{
		// The panel fades in over 0.25 seconds only at normal time scale; otherwise instance stays
		// unset and the panel alpha is left as the prefab has it.
		if (Time.timeScale == 1)
		{
			instance = this;
			_canvasGroup = transform.Find("Panel").GetComponent<CanvasGroup>();
			_canvasGroup.alpha = 0f;
			show();
		}
	}

	void show()
	{
		_canvasGroup.DOFade(1f, 0.25f);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			onCancel();
			SoundManager.playSound(SoundManager.instance.btnClickSound);
		}
	}
}
