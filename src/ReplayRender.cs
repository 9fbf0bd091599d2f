/*
 * A list row for one replay, fed a ReplaySimpleData through ARender.data. refreshView writes the
 * date, then shows the two team icons or the challenge image. It also dims the play button for
 * replays of an old version. play either offers deletion of an outdated replay through an Alert or
 * asks the parent ReplayView to play it. delete removes the file and tells ReplayView at once. It
 * then plays a hide effect and shrinks the row's layout height to zero before destroying it.
 * _isDeleting blocks repeated play or delete during that animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ReplayRender : ARender
{
    private bool _isDeleting;

    protected override void refreshView()
    {
        base.refreshView();
        ReplaySimpleData d = data as ReplaySimpleData;
        transform.Find("Panel/timeTxt").GetComponent<Text>().text = d.date;

        // A team id of 0 on either side shows the challenge image. Otherwise each team's icon path
        // is looked up by id through TeamsConfigProxy and loaded from Resources.
        if (d.team1 == 0 || d.team2 == 0)
        {
            transform.Find("Panel/challangeImg").gameObject.SetActive(true);
            transform.Find("Panel/leagueInfo").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Panel/challangeImg").gameObject.SetActive(false);
            transform.Find("Panel/leagueInfo").gameObject.SetActive(true);
            transform.Find("Panel/leagueInfo/team1").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(d.team1).icon);
            transform.Find("Panel/leagueInfo/team2").GetComponent<Image>().sprite = Resources.Load<Sprite>(TeamsConfigProxy.instance.getTeamVOByID(d.team2).icon);
        }

        transform.Find("Panel/bg").gameObject.SetActive(!d.avialiable);
        transform.Find("Panel/control/playBtn").GetComponent<Image>().color = d.avialiable ? Color.white : new Color(1, 1, 1, 0.5f);
    }
    public void play()
    {
        if (_isDeleting)
        {
            return;
        }
        ReplaySimpleData d = data as ReplaySimpleData;
        if (!d.avialiable)
        {
            // The Alert is given delete as its callback, so the outdated replay can be removed
            // from here.
            Alert.create(LM.getText("oldReplay"), delete);
            return;
        }
        GetComponentInParent<ReplayView>().playSingle(d.name);
        
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    public void delete()
    {
        if (_isDeleting)
        {
            return;
        }
        _isDeleting = true;
        ReplaySimpleData d = data as ReplaySimpleData;

        CookieForReplay.deleteReplay(d.name);

        // Shortens the effect by 20%, for example 0.5 s to 0.4 s. The _isDeleting guard keeps this
        // from compounding.
        GetComponentInChildren<FBSocreRenderEffect>().duration *= 0.8f;
        GetComponentInChildren<FBSocreRenderEffect>().hide();
        GetComponentInChildren<CanvasGroup>().interactable = false;

        StartCoroutine(hide());

        SoundManager.playSound(SoundManager.instance.btnClick);

        GetComponentInParent<ReplayView>().onDeleteReplay();
    }

    IEnumerator hide()
    {
        yield return new WaitForSeconds(0.45f);

        float h = GetComponent<LayoutElement>().preferredHeight;

        int steps = 10;
        for (int i = 0; i <= steps; i++)
        {
            yield return null;

            // With steps = 10 and h = 120, the height goes 120, 108, …, 12, 0, one step per frame
            // after a 0.45 s pause.
            float height = (steps - i) * 1.0f / steps * h;

            GetComponent<LayoutElement>().preferredHeight = height;
        }
        Destroy(gameObject);
    }
}
