/*
 * List row that shows one leaderboard entry: name, date, score, place, a downloaded avatar, and a
 * fading medal for the top places. The entry comes from the ARender base data as an FBScoreVO.
 * Awake hides the three medals, and Start fills the texts, starts the avatar download and
 * schedules the medal.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using DG.Tweening;

public class FBScoreRender : ARender 
{
	public FBScoreVO scoreData
	{
		get
		{
			return data as FBScoreVO;
		}
	}
	
	void Awake()
	{
		transform.Find("Panel/medal1").gameObject.SetActive(false);
		transform.Find("Panel/medal2").gameObject.SetActive(false);
		transform.Find("Panel/medal3").gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		if(scoreData != null)
		{
			transform.Find("Panel/nameTxt").GetComponent<Text>().text = scoreData.name;
			transform.Find("Panel/dateTxt").GetComponent<Text>().text = scoreData.date;
			transform.Find("Panel/scoreInfo/scoreTxt").GetComponent<Text>().text = scoreData.score.ToString();
			transform.Find("Panel/orderTxt").GetComponent<Text>().text = scoreData.order.ToString();
			
			StartCoroutine(loadIcon());
			
			// Later places appear later: order 1 shows its medal at 0.97 s, order 2 at 1.09 s and
			// order 3 at 1.21 s.
			if(scoreData.order <= 3)
			{
				Invoke("showMedal", 0.85f + scoreData.order*0.12f);
			}
		}
	}
	
	void showMedal()
	{
		GameObject medal = transform.Find("Panel/medal" + scoreData.order).gameObject;
		medal.SetActive(true);
		// The medal starts fully transparent and tweens to opaque white over 0.25 s.
		medal.GetComponent<Image>().color = new Color(0,0,0,0);
		medal.GetComponent<Image>().DOColor(Color.white, 0.25f);
	}
	
	private IEnumerator loadIcon()
 	{
		WWW www = new WWW(scoreData.icon);
		
		yield return www;
		
        if (string.IsNullOrEmpty(www.error))
        {
            // The 2x2 size is only a starting size, because LoadImageIntoTexture resizes the
            // texture to the downloaded image.
            Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            www.LoadImageIntoTexture(tex);
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
            
			// Very small images are thrown away, for example an 8x8 result. The sprite and texture
			// are destroyed, and the icon keeps its current sprite.
			if(tex.width <= 10  || tex.height < 10) {
				Destroy(sprite);
				Destroy(tex);
			} else {
				transform.Find("Panel/icon").GetComponent<Image>().sprite = sprite;
			}
        }
		else
        {
			if(scoreData.isFBAccount) {
				Debug.Log("load fb icon error :" + www.error);
			} else  {
				Debug.Log("load iimg icon error :" + www.error);
			}
        }
		// The request is released on both the success path and the error path.
		www.Dispose();
	}
}
