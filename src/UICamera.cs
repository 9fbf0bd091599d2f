using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The camera of the UI canvases; it stays for the whole game.</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public static UICamera Instance;

	void Awake()
	{
		if (Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>Whether the pointer is over a UI element now.</summary>
	public bool isHitUI
	{
		get
		{
			return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
		}
	}
}
