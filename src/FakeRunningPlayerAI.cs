/*
 * Uses a separate runner object to show the real player running in. The real player is hidden and
 * its shadow turned off. This runner is placed diagonally behind it and moved linearly with
 * DOTween to 0.2 units behind the real position over the level's ball arrival time. On every tween
 * update the real player is moved onto the runner and copies its current animation frame. On
 * arrival the runner is destroyed after 0.03 s and, one frame later, the real player's shadow is
 * turned back on.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FakeRunningPlayerAI : BaseAI
{
    public GameObject realPlayer;

    private void Start()
    {
        this.showRealPlayer(false);
        GetComponent<BasePlayer>().disableAni = true;
        GetComponent<BasePlayer>().run();
        LevelData config = LevelManager.instance.getDataByLevel(GameSession.level);
        // Because * and > bind before ?:, the sideways offset is +1 when the random factor times
        // the level ball x is positive and -1 otherwise. Example: ballPos.x = 2 gives (1,0,-1).
        Vector3 pos = Vector3.back +
                      new Vector3(UnityEngine.Random.Range(0f, 1.5f) * config.ballPos.x > 0f ? 1f : -1f, 0f, 0f);
        // The start is scaled by arrival time. Example: a normalized (0.707,0,-0.707) with
        // ballComeTime 1 places the runner 3.5 units away.
        this.transform.position = this.realPlayer.transform.position + pos.normalized * config.ballComeTime * 3.5f;
        this.transform.rotation = Quaternion.LookRotation(this.realPlayer.transform.position - transform.position);
        // The real player is given the runner's facing so the two match when the runner is
        // removed.
        this.realPlayer.transform.rotation = this.transform.rotation;
        this.transform.DOMove(this.realPlayer.transform.position - Vector3.forward*0.2f, config.ballComeTime).OnComplete(
            delegate()
            {
                StartCoroutine(this.onArrive());
            }).SetEase(Ease.Linear).OnUpdate(this.onUpdate);
        // Physics and collision are off so only the tween moves the runner.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().enabled = false;
    }

    private void onUpdate()
    {
        realPlayer.transform.position = transform.position;
        var ani = GetComponentInChildren<SimpleAni>();
        // Copies the runner's animation name and frame so the hidden real player is in step when
        // shown.
        realPlayer.GetComponentInChildren<SimpleAni>().forceSetAni(ani.currentAni, ani.currentFrame);
    }

    private IEnumerator onArrive()
    {
        // Destruction is delayed slightly, and the real player is shown one frame after this call.
        Destroy(this.gameObject,0.03f);
        yield return null;
        this.showRealPlayer(true);
    }

    private void showRealPlayer(bool value)
    {
        realPlayer.GetComponent<BasePlayer>().disableAni = true;
        if (!value)
        {
            realPlayer.GetComponentInChildren<SimpleAni>().playAni("invisible", false, null);
            realPlayer.GetComponent<SimpleShadow>().enabled = false;
        }
        else
        {
            realPlayer.GetComponent<SimpleShadow>().enabled = true;
        }
    }

    void forceArrive()
    {
        // Runs the same arrival path straight away, without waiting for the tween to finish.
        this.StartCoroutine(this.onArrive());
    }
}
