/*
 * Hides its object once the league has no skill points, the skills are full, or the
 * "addSkillPointsTuto" key exists in PlayerPrefs (SkillRender.onClickAdd sets it); it never shows
 * the object again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowWhenHaveSkillPoints : MonoBehaviour
{
	private LeagueStatusVO vo;
	private string key = "addSkillPointsTuto";

	void Start()
	{
		vo = CookieForLeague.currentLeagueData;
		if (vo.skillPoints<=0||vo.isSkillFull||PlayerPrefs.HasKey(key))
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (vo.skillPoints<=0||vo.isSkillFull||PlayerPrefs.HasKey(key))
		{
			gameObject.SetActive(false);
		}
	}
	
}
