using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The end of a challenge page. Won: its stars, kept with Cookie.setPageStar, and the next page,
/// a retry or the menu. Out of lives: a retry or the menu.
/// </summary>
public class NextLevelView : MonoBehaviour
{
	private int _page;

	public static NextLevelView create()
	{
		GameObject prefab = Resources.Load<GameObject>("ui/NextLevelView");
		GameObject go = Instantiate(prefab);
		return go.GetComponent<NextLevelView>();
	}

	void Start()
	{
		_page = LevelManager.instance.getDataByLevel(GameSession.level).page;
		// The page ends on a goal when its last level is won, and on a miss when no life is left.
		bool won = GameSession.instance.isGoal;
		transform.Find("Panel/win").gameObject.SetActive(won);
		transform.Find("Panel/lose").gameObject.SetActive(!won);
		transform.Find("Panel/btns/nextBtn").gameObject.SetActive(won && LevelManager.instance.getDataByPage(_page + 1).Count > 0);
		if (won)
		{
			int star = pageStar;
			Cookie.setPageStar(_page, star);
			for (int i = 1; i <= 3; i++)
			{
				transform.Find("Panel/win/star" + i).gameObject.SetActive(i <= star);
			}
			SoundManager.playSound(SoundManager.instance.star);
		}
	}

	/// <summary>Three stars for a page won with every life kept, two with three or more left, one otherwise.</summary>
	private int pageStar
	{
		get
		{
			int life = GameSession.instance.life;
			if (life >= GameSession.maxLife)
			{
				return 3;
			}
			return life >= 3 ? 2 : 1;
		}
	}

	public void onNext()
	{
		new StartChallengeCommand().excute(_page + 1);
	}

	public void onRetry()
	{
		new StartChallengeCommand().excute(_page);
	}

	public void onMenu()
	{
		SceneManager.LoadScene("StartScene");
	}
}
