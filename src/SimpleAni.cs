/*
 * Flipbook animation by toggling GameObjects. Each AniSnap is a named list of frame objects with
 * its own interval. A tick coroutine shows one frame at a time and hides the previous one. playAni
 * picks a snap by name or index and restarts ticking; forceSetAni shows a chosen frame directly. A
 * non-looping run stops with its last frame still visible, then calls the completion callback
 * once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[System.Serializable]
public class AniSnap
{
    public List<GameObject> list;
    public string name;
    public bool preView;
    public bool defaultPreviewAni;
    /// <summary>
    /// Seconds each frame stays visible.
    /// </summary>
    public float interval = 0.2f;
}

public class SimpleAni : MonoBehaviour
{

    private int _frame = 0;
    public bool paused;
    private GameObject _currentAniObj;
    private System.Action _onCompleteCallBack;
    private bool _loop;
    public List<AniSnap> aniList = new List<AniSnap>();
    /// <summary>
    /// Index of the playing snap; -1 before any play.
    /// </summary>
    private int _dex = -1;
    private Coroutine _cor;
    /// <summary>
    /// Copied from the snap when play starts; tick waits this long per frame.
    /// </summary>
    private float interval = 0.1f;
    private AniSnap _previewSnap;
    private float _startPreviewTime;
    private int _previewFrame;
    private bool previewEnabled = false;
    void hideAllAni()
    {
        foreach (var ani in aniList)
        {
            for (int i = 0; i < ani.list.Count; i++)
            {
                ani.list[i].gameObject.SetActive(false);
            }
        }
    }

    public void playAni(string name, bool loop = false, System.Action onCompleteCallBack = null)
    {
        int index = -1;
        // The loop does not break, so with duplicate names the last match wins.
        for (int i = 0; i < aniList.Count; i++)
        {
            var ani = aniList[i];
            if (ani.name == name)
            {
                index = i;
            }
        }

        // An unknown name logs only in the editor and leaves the current animation running.
        if (index == -1)
        {
            if (Application.isEditor)
            {
                Debug.LogError("cant find ani " + name);
            }
        }
        else
        {
            playAni(index, loop, onCompleteCallBack);
        }
    }

    public void playAni(int dex, bool loop = false, System.Action onCompleteCallBack = null)
    {

        // Hides every frame only when nothing is tracked as shown yet; later switches hide just
        // the tracked frame.
        if (_currentAniObj == null)
        {
            hideAllAni();
        }

        // Asking for the running index is ignored, even after a non-looping run has ended, and the
        // new loop flag and callback are dropped.
        if (dex == _dex)
        {
            return;
        }
        interval = aniList[dex].interval;

        paused = false;
        _onCompleteCallBack = onCompleteCallBack;
        _loop = loop;
        _dex = dex;
        _frame =0;
        // Stopping first keeps a single tick coroutine alive.
        stopTick();

        _cor = StartCoroutine(tick());
    }

    public int currentAni
    {
        get
        {
            return _dex;
        }
    }

    public string currentAniName
    {
        get
        {
            // Empty string before any play or when the index is out of range.
            if (currentAni >= 0 && currentAni < aniList.Count)
            {
                return aniList[currentAni].name;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public int currentFrame
    {
        get
        {
            return _frame;
        }
    }

    public GameObject getCurrentAniObj()
    {
        return _currentAniObj;
    }

    /// <summary>
    /// Returns the parent instead of the frame when the frame has a ClothManager and the parent has
    /// no SimpleAni.
    /// </summary>
    public GameObject getCurrentAniParentObj()
    {
        if (_currentAniObj == null)
        {
            return null;
        }
        if (_currentAniObj.GetComponent<ClothManager>() != null)
        {
            Transform parent = _currentAniObj.transform.parent;
            if (parent.GetComponent<SimpleAni>() == null)
            {
                return parent.gameObject;
            }
        }
        return _currentAniObj;
    }

    IEnumerator tick()
    {
        while (true)
        {
            // While paused, waits one frame at a time without advancing _frame.
            if (paused)
            {
                yield return null;
            }
            else
            {
                List<GameObject> list = aniList[_dex].list;
                if (_currentAniObj != null)
                {
                    _currentAniObj.SetActive(false);
                }

                _currentAniObj = list[_frame].gameObject;
                _currentAniObj.SetActive(true);
                // The frame advances only after the wait, so the first frame shows at once.
                yield return new WaitForSeconds(interval);
                _frame++;

                if (_frame >= list.Count)
                {
                    if (_loop)
                    {
                        // Looping wraps to frame 0 without calling the callback.
                        _frame = 0;
                    }
                    else
                    {

                        // Callback is cleared before its call so it cannot fire twice, and a callback
                        // that the call itself sets for a next animation is kept.
                        stopTick();
                        if (_onCompleteCallBack != null)
                        {
                            var callBack = _onCompleteCallBack;
                            _onCompleteCallBack = null;
                            callBack();
                        }
                        yield break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A bad index or empty list does nothing. Leaves _dex, _frame and the tick untouched, so a
    /// running animation replaces this frame at its next step.
    /// </summary>
    public void forceSetAni(int aniDex, int aniFrame)
    {
        if (aniDex < 0 || aniDex >= aniList.Count)
        {
            return;
        }

        List<GameObject> list = aniList[aniDex].list;
        if (list == null || list.Count <= 0)
        {
            return;
        }

        if (_currentAniObj != null)
        {
            _currentAniObj.SetActive(false);
        }
        else
        {
            hideAllAni();
        }
        if (aniFrame >= list.Count)
        {
            // Frames past the end clamp to the last, so frame 7 in a 5-frame list shows index 4.
            aniFrame = list.Count - 1;
        }
        _currentAniObj = list[aniFrame].gameObject;
        _currentAniObj.SetActive(true);

    }


    void stopTick()
    {
        if (_cor != null)
        {
            StopCoroutine(_cor);
            _cor = null;
        }
    }

    /// <summary>
    /// Drops the callback so it cannot run after destruction.
    /// </summary>
    void OnDestroy()
    {
        _onCompleteCallBack = null;
    }

    void OnValidate()
    {
    }

    void preview()
    {
        if (Time.realtimeSinceStartup - _startPreviewTime >= _previewSnap.interval)
        {
            _startPreviewTime = Time.realtimeSinceStartup;
            _previewFrame++;
            if (_previewFrame >= _previewSnap.list.Count)
            {
                _previewFrame = 0;
            }
        }

        for (int i = 0; i < _previewSnap.list.Count; i++)
        {
            if (i == _previewFrame)
            {
                _previewSnap.list[i].gameObject.SetActive(true);
            }
            else
            {
                _previewSnap.list[i].gameObject.SetActive(false);
            }
        }
    }
}
