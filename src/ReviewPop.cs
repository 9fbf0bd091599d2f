/*
 * Asks for a rating once. When a session starts in the academy at level 36 or higher with no
 * review recorded, it shows an alert whose confirm action opens a store page: one on Android and
 * another on every other platform.
 */
using UnityEngine;

public class ReviewPop : MonoBehaviour
{

    void Start()
    {
        Debug.Log("level : " + GameSession.level.ToString());
        if (GameSession.mode == GameMode.ACADEMY && GameSession.level >= 36 && Cookie.isReviewd == false)
        {
            // Set before the alert appears, so it never shows again whatever the player picks.
            Cookie.isReviewd = true;


            if (Application.platform == RuntimePlatform.Android)
            {

                Alert.create(LM.getText("review5Stars"), () =>
                {
             Application.OpenURL("https://play.google.com/store/apps/details?id=com.welvatix.sap");
                }, null, true);
            }
            else
            {
                Alert.create(LM.getText("review5Stars"), () =>
                {

                Application.OpenURL("https://itunes.apple.com/us/app/soccer-top-scorer/id1176538690");
                }, null, true);

            }



        }
    }


}
