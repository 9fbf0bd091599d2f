/*
 * Saves a ReplayData to disk as a coroutine. It repeats the steps of CookieForReplay.saveReplay
 * but yields a frame between them to spread out the work. It checks the 30-frame minimum, builds
 * the name and path, and prepares the folder. It then serializes to XML, gzips the result and
 * writes the file, reporting true or false through callBack. A failed write reports false. The
 * component lives on a new GameObject made by create, and its callback is dropped after use or
 * when destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

public class ReplaySaver : MonoBehaviour {

    public Action<bool> callBack;
    public ReplayData data;

    public static ReplaySaver create(ReplayData data,Action<bool> callBack)
    {
        ReplaySaver s = new GameObject().AddComponent<ReplaySaver>();

        s.data = data;
        s.callBack = callBack;

        return s;
    }
        // Use this for initialization
        void Start () {
        StartCoroutine(save());
	}

    IEnumerator save()
    {
        // The first yield moves all saving work past the frame in which Start ran.
        yield return null;

        bool sucess = true;
        // Null or too-short data reports false right away and writes nothing.
        if (data == null || data.frames.Count < 30)
        {
            if (callBack != null)
            {
                callBack(false);
            }
            yield break;
        }

        CompleteReplayData d = new CompleteReplayData();
        d.name = CookieForReplay.getName(CookieForReplay.REPLAY_VER, data.time, data.team1, data.team2);
        d.data = data;

        string path = CookieForReplay.folderPath + d.name;

        string dir = System.IO.Path.GetDirectoryName(path);

        if (!System.IO.Directory.Exists(dir))
        {
            System.IO.Directory.CreateDirectory(dir);
        }
        else if (System.IO.File.Exists(path))
        {
            System.IO.File.Delete(path);
        }

        yield return null;

        byte[] bytes = CookieForReplay.SerializeObject(d, typeof(CompleteReplayData));

        if (Application.isEditor)
        {
            Debug.Log("before " + bytes.Length);
        }

        yield return null;

        bytes = GZip.Compress(bytes);

        if (Application.isEditor)
        {
            Debug.Log("after " + bytes.Length);
        }

        yield return null;

        try
        {
            // The earlier delete matters because OpenOrCreate keeps existing bytes beyond the new
            // length.
            using (System.IO.FileStream f = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate))
            {
                f.Write(bytes, 0, bytes.Length);
                f.Flush();
                f.Close();
            }
        }
        catch (Exception)
        {
            sucess = false;
        }
        
        if (Application.isEditor)
        {
           Debug.Log(path);
        } 
        
        if (callBack != null)
        {
            callBack(sucess);
        }

        callBack = null;
    }

    void OnDestroy()
    {
        callBack = null;
    }
}
