/*
 * Loads one named replay on a temporary GameObject and passes its ReplayData to a callback. Start
 * shows a StageLoading screen and then picks a path. On iOS and in the editor it reads the file
 * directly through CookieForReplay.loadReplay. Elsewhere it fetches the file through WWW with a
 * file URL, then decompresses and deserializes it across separate frames. On failure the callback
 * receives null and the loading screen is destroyed. The callback is cleared after it runs and on
 * destroy, so it fires at most once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class ReplayLoader : MonoBehaviour {

    public Action<ReplayData> callBack;

    public string replayName;    

    private StageLoading loading;

    public static ReplayLoader create(string replayName,Action<ReplayData> callBack)
    {
        ReplayLoader loader = new GameObject().AddComponent<ReplayLoader>();

        loader.replayName = replayName;
        loader.callBack = callBack;

        return loader;
    }

    void Start()
    {
        GC.Collect();
        loading = StageLoading.create();

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.isEditor)
        {
            StartCoroutine(loadForIOS());
        }
        else
        {
            StartCoroutine(Load());
        }
        
    }
    
    IEnumerator Load()
    {
        string path = getPlatformPath(CookieForReplay.folderPath + replayName);
        Debug.Log(path);
        WWW www = new WWW(path);

        yield return www;

        if (www != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                byte[] bytes = www.bytes;

                // Each yield of null moves the next heavy step (decompressing, then parsing) to a
                // later frame.
                yield return null;

                bytes = GZip.Decompress(bytes);

                yield return null;
                CompleteReplayData replay = CookieForReplay.DeserializeObject(bytes, typeof(CompleteReplayData)) as CompleteReplayData;

                if (callBack != null)
                {
                    callBack(replay.data);
                }
            }
            else
            {
                Debug.LogWarning(www.error);

                if (callBack != null)
                {
                    callBack(null);
                }

                Destroy(loading.gameObject);
            }
            

            callBack = null;
        }        
    }

    IEnumerator loadForIOS()
    {
        // Waiting 0.1 s lets frames render, including the loading screen, before the synchronous
        // read blocks.
        yield return new WaitForSeconds(0.1f);

        CompleteReplayData replay = CookieForReplay.loadReplay(replayName);

        if (callBack != null)
        {
            callBack(replay != null ? replay.data : null);
        }

        callBack = null;

        // The loading screen is destroyed here only when nothing was loaded.
        if (replay == null)
        {
            Destroy(loading.gameObject);
        }
    }

    void OnDestroy()
    {
        callBack = null;
    }

    private string getPlatformPath(string path)
    {
        if (Application.isEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            return "file:///" + path;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return "file:///" + path;
        }        

        return path;
    }
}
