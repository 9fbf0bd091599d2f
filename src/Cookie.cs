/*
 * Static accessors over PlayerPrefs for level stars, unlocking, best academy goal, cloth choices,
 * language and flags, each giving a default when its key is absent.
 */
using UnityEngine;

public class Cookie {
	public static void setPageStar (int page, int star)
	{
		// Only a higher star count is written, so a page keeps its best: 3 then 2 leaves 3.
		if(star > getPageStar (page))
		{
			PlayerPrefs.SetInt ("pageStar"+page, star);
		}
	}

	public static int getPageStar (int page)
	{
		if(PlayerPrefs.HasKey("pageStar"+page))
		{
			return PlayerPrefs.GetInt("pageStar"+page);
		}
		
		return 0;
	}

	public static bool unlocked (int page) {
		if(page == 1){
			return true;
		}
		
		// Page 1 is always open; page n opens once page n-1 has at least one star.
		return getPageStar (page - 1) > 0;
	}

	public static int bestAcademyGoal {
		get{
			int fromApple = 0;
			int fromApp42 = 0;

			if(PlayerPrefs.HasKey("academyGoal_train")){
				fromApp42 = PlayerPrefs.GetInt("academyGoal_train");
			}

			return Mathf.Max(fromApple, fromApp42);
		}

		set{
			PlayerPrefs.SetInt("academyGoal_train", value);
		}
	}

	public static bool isReviewd {
		get{
			// True once the key holds any non-empty string.
			return string.IsNullOrEmpty(PlayerPrefs.GetString("PREVIEW"))?false:true;
		}
		set{
			PlayerPrefs.SetString("PREVIEW", "true");
		}
	}

	public static bool choosedCloth {
		get{
			return string.IsNullOrEmpty(PlayerPrefs.GetString("choosedCloth"))?false:true;
		}
		set{
			PlayerPrefs.SetString("choosedCloth", "true");
		}
	}

	public static int friendCloth {
		get{
			if(!PlayerPrefs.HasKey("friendCloth"))
			{
				// Unset cloth choices default to kit 1 for friends and 2 for enemies, so the sides
				// differ on first run.
				return 1;
			}
			return PlayerPrefs.GetInt("friendCloth");
		}
		set{
			PlayerPrefs.SetInt("friendCloth", value);
		}
	}

	public static int enemyCloth {
		get{
			if(!PlayerPrefs.HasKey("enemyCloth"))
			{
				return 2;
			}
			return PlayerPrefs.GetInt("enemyCloth");
		}
		set{
			PlayerPrefs.SetInt("enemyCloth", value);
		}
	}

	/// <summary>
	/// GetInt yields 0 when the key is absent.
	/// </summary>
	public static int langID {get{return PlayerPrefs.GetInt("langID");}set{PlayerPrefs.SetInt("langID", value);}}

    static string isAuthorizedVersionStr = "isAuthorizedVersion";

    public static bool isAuthorizedVersion
    {
        get
        {
            if (!PlayerPrefs.HasKey(isAuthorizedVersionStr))
            {
                return false;
            }

            // Stored as 1 or 0; any other stored value reads as false.
            return PlayerPrefs.GetInt(isAuthorizedVersionStr) == 1;
        }

        set
        {
            if (value)
            {
                PlayerPrefs.SetInt(isAuthorizedVersionStr, 1);
            }
            else
            {
                PlayerPrefs.SetInt(isAuthorizedVersionStr, 0);
            }
        }
    }
}
