/*
 * Runs the purchase panel. Buy and restore go through Purchaser while a loading indicator shows,
 * and Purchaser's onClose event closes the panel through onDone. Closing hides the panel with the
 * zoom effect. On destroy the view can reopen StartPageView, and it unsubscribes from Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PurchaseView : MonoBehaviour
{
	private bool hiding = false;
	public bool needRestroStartPageWhenDestroy = false;
	private bool _destroyed = false;
	
	public static PurchaseView create(bool needRestroStartPageWhenDestroy = false)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/PurchaseView");
		GameObject view = Instantiate(prefab);

		PurchaseView p = view.GetComponent<PurchaseView>();
		p.needRestroStartPageWhenDestroy = needRestroStartPageWhenDestroy;
		return p;
	}

	void Start()
	{
		// The restore button is shown only on iPhone.
		transform.Find("Panel/verPanel/bottom/restoreBtn").gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		loading = false;
	}

	public void onBuy()
	{
		// If the store is not initialized, the player gets a platform-specific alert and nothing
		// is bought.
		if (!Purchaser.instance.IsInitialized())
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Alert.create(LM.getText("purchaseNotReady"), null, null, false);
			}
			else
			{
				Alert.create(LM.getText("purchaseNotReady2"), null, null, false);
			}
			return;
		}

		if (Purchaser.instance != null)
		{
			loading = true;
			Purchaser.instance.onClose += onDone;
			Purchaser.instance.BuyNonConsumable();
		}
	}

	public void onRestore()
	{
		if (!Purchaser.instance.IsInitialized())
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Alert.create(LM.getText("purchaseNotReady"), null, null, false);
			}
			else
			{
				Alert.create(LM.getText("purchaseNotReady2"), null, null, false);
			}
			return;
		}

		if (Purchaser.instance != null)
		{
			loading = true;
			Purchaser.instance.onClose += onDone;
			Purchaser.instance.RestorePurchases();
		}
	}
	
	void onDone()
	{
		// The event can fire after this view is gone, so a destroyed view ignores it.
		if(_destroyed)
			return;
		
		onClose();
	}
	
	public void onClose()
	{
		// The hiding flag makes closing happen once, so a second close neither restarts the hide
		// effect nor replays the click sound.
		if (hiding)
			return;
		
		hiding = true;
		GetComponentInChildren<UIZoomEffect>().hide();
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}
	
	void OnDestroy()
	{
		if (needRestroStartPageWhenDestroy)
		{
			StartPageView.create();
		}

		if (Purchaser.instance != null)
		{
			Purchaser.instance.onClose -= onDone;
		}

		_destroyed = true;
	}
	
	private bool loading
	{
		set
		{
			transform.Find("Panel/loading").gameObject.SetActive(value);
		}
	}
}
