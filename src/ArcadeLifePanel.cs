/*
 * Shows the session's life count as "x" plus the number, only in academy mode outside replays. It
 * registers with the session's life-change handler list at Start and removes itself on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ArcadeLifePanel : MonoBehaviour
{
    public GameObject lifeAddEffect;

    private int oldLife;
    public Text txt;
    void Start()
    {
        if (GameSession.mode != GameMode.ACADEMY)
        {
            gameObject.SetActive(false);
            return;
        }

        if (GameSession.isReplay)
        {
            gameObject.SetActive(false);
            return;
        }

        oldLife = GameSession.instance.life;
        onLifeChange();
        GameSession.instance.onLifeChangeHander.Add(onLifeChange);

    }

    void onLifeChange()
    {
        txt.text = "x" + GameSession.instance.life;

        // The comparison uses the life recorded at Start, so the add effect appears once life
        // rises above that starting value.
        if (GameSession.instance.life > oldLife)
        {
            lifeAddEffect.SetActive(true);
        }
    }

    void OnDestroy()
    {
        if (GameSession.instance != null)
        {
            GameSession.instance.onLifeChangeHander.Remove(onLifeChange);
        }
    }
}
