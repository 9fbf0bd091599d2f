using UnityEngine;
using UnityEngine.UI;

/// <summary>A short pop-up for a new academy best; it goes by itself and stops nothing.</summary>
public class NewRecordView : MonoBehaviour
{
	public static NewRecordView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/NewRecordView");
		GameObject go = Instantiate(prefab);
		return go.GetComponent<NewRecordView>();
	}

	void Start()
	{
		transform.Find("Panel/Text").GetComponent<Text>().text = LM.getText("newRecord_", GameSession.goalNum);
		SoundManager.playSound(SoundManager.instance.newRecord);
		Destroy(gameObject, 2f);
	}
}
