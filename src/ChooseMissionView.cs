using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The challenge's pages: each shows its stars and stays locked until the page before has a star;
/// an open page starts its first level.
/// </summary>
public class ChooseMissionView : MonoBehaviour
{
	public static ChooseMissionView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/ChooseMissionView");
		GameObject go = Instantiate(prefab);
		return go.GetComponent<ChooseMissionView>();
	}

	void Start()
	{
		foreach (int page in LevelManager.instance.pageDic.Keys)
		{
			Transform p = transform.Find("Panel/pages/page" + page);
			p.Find("lock").gameObject.SetActive(!Cookie.unlocked(page));
			int star = Cookie.getPageStar(page);
			for (int i = 1; i <= 3; i++)
			{
				p.Find("star" + i).gameObject.SetActive(i <= star);
			}
		}
	}

	public void onChoosePage(int page)
	{
		if (!Cookie.unlocked(page))
		{
			Alert.create(LM.getText("pageUnlockAlert_", page - 1));
			return;
		}
		// Taps are refused while the first level loads.
		GetComponent<GraphicRaycaster>().enabled = false;
		new StartChallengeCommand().excute(page);
	}

	public void onBack()
	{
		Destroy(gameObject);
		StartPageView.create();
	}
}
