/*
 * On Escape, invokes the configured event and plays the click sound unless the parent canvas is
 * disabled or an Alert exists; by default it then clears the event and disables itself, firing
 * once.
 */
using UnityEngine;

public class BackWhenClickESC : MonoBehaviour {
	
	[SerializeField]
	public UnityEngine.Events.UnityEvent callBack;

	/// <summary>
	/// 当退出后 disable callback ， 只能退出一次
	/// </summary>
	public bool disableWhenESC = true;


	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GetComponentInParent<Canvas>()!=null && !GetComponentInParent<Canvas>().enabled)
			{
				return;
			}

			if(Alert.instance!=null)
			{
				return;
			}


			if(callBack!=null)
			{
				callBack.Invoke();
				SoundManager.playSound (SoundManager.instance.btnClickSound);
			}

			if(disableWhenESC)
			{
				callBack = null;
				enabled = false;
			}
		}
	}
}
