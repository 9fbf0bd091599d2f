/*
 * Stores match replays as gzip-compressed XML files in a replays folder under the app's persistent
 * data path. saveReplay wraps a ReplayData in a CompleteReplayData named by getName, serializes it
 * with XmlSerializer, compresses it with GZip and writes it; loadReplay reverses these steps.
 * getReplayList finds files by extension and builds a ReplaySimpleData from each file name. The
 * listing therefore depends on the name format that getName produces. isFull compares that count
 * with MAX_REPLAYS.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;

using UnityEngine;
using UnityEngine.SceneManagement;

internal class CookieForReplay
{
	public static int REPLAY_VER = 1;

	public static string EXTENSION_STR = ".rp0";
	public static int MAX_REPLAYS = 50;

	public static string folderPath
	{
		get
		{
			return Application.persistentDataPath + "/replays/";
		}
	}

    public static bool saveReplay(ReplayData data)
    {
        // Null data, or a replay with fewer than 30 frames, returns false without touching the
        // disk.
        if (data == null || data.frames.Count < 30)
        {
            return false;
        }
        CompleteReplayData d = new CompleteReplayData();

        d.name = getName(REPLAY_VER, data.time, data.team1, data.team2);
        d.data = data;

        string path = folderPath + d.name;

        string dir = Path.GetDirectoryName(path);

        // An old file is looked for only when the folder already existed, since a newly created
        // folder is empty.
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }else if (File.Exists(path))
        {
            File.Delete(path);
        }
        try
        {
            byte[] bytes = SerializeObject(d, typeof(CompleteReplayData));
            if (Application.isEditor)
            {
                Debug.Log("before " + bytes.Length);
            }
            bytes = GZip.Compress(bytes);

            if (Application.isEditor)
            {
                Debug.Log("after " + bytes.Length);
            }

            // OpenOrCreate does not truncate an existing file, which is why any file at this path
            // was deleted first.
            using (FileStream f = new FileStream(path, FileMode.OpenOrCreate))
            {
                f.Write(bytes, 0, bytes.Length);
                f.Flush();
                f.Close();
            }

            if (Application.isEditor)
            {
                Debug.Log(path);
            }

            return true;
        }
        catch (Exception e)
        {
            // Any failure in serializing, compressing or writing is logged and reported as false.
            Debug.LogWarning(e.Message);
        }

        return false;
    }

    public static List<ReplaySimpleData> getReplayList()
    {
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        DirectoryInfo folder = new DirectoryInfo(folderPath);

        // Each matching file name must follow getName's pattern, because the ReplaySimpleData
        // constructor parses it by position.
        FileInfo[] files = folder.GetFiles("*" + EXTENSION_STR);

        List<ReplaySimpleData> fs = new List<ReplaySimpleData>();
        foreach (FileInfo f in files)
        {
            fs.Add(new ReplaySimpleData(f.Name));
        }

        return fs;
    }
    public static Boolean isFull
    {
		get
		{			
			// Each read of this property lists the directory again.
			return getReplayList().Count >= MAX_REPLAYS;
		}
	}

    public static CompleteReplayData loadReplay(string name)
	{		
		string path = folderPath + name;
				
		// A missing file gives null, which callers check before using the result.
		if(!File.Exists(path))
		{			
			return null;
		}					
						
		Byte[] bytes = File.ReadAllBytes(path);					
		bytes = GZip.Decompress(bytes);

        return DeserializeObject(bytes, typeof(CompleteReplayData)) as CompleteReplayData;
	}

	public static void deleteReplay(string name)
    {
		
		string path = folderPath + name;	
				
		if (File.Exists(path))
		{
			File.Delete(path);
		}	
	}	

	/// <summary>
	/// Fields are joined with underscores: version, seconds since a fixed reference date, time,
	/// team1 and team2. For example, version 1, 5000 s, time 90 and teams 3 and 7 give
	/// "R_1_5000_90_3_7.rp0".
	/// </summary>
	public static string getName(int ver,int time = 0,int team1 = 0,int team2=0)
	{
		// Casting to uint drops the fractional seconds.
		uint dateInSec = (uint)(DateTime.Now - DateTime.Parse("2015-1-1")).TotalSeconds;

		string name = "R_" + ver + "_" + dateInSec + "_" + time + "_" + team1 + "_" + team2;

        return name + EXTENSION_STR;
	}

    public static byte[] SerializeObject(object pObject, Type ty)
    {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(ty);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;

        return memoryStream.ToArray();
    }

    public static object DeserializeObject(Byte[] bytes, Type ty)
	{
		XmlSerializer xs = new XmlSerializer(ty);
		MemoryStream memoryStream = new MemoryStream(bytes);
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.XmlResolver = null;
        // With XmlResolver set to null, the reader resolves no external resources while parsing.
        XmlReader reader = XmlReader.Create(memoryStream, settings);
        return xs.Deserialize(reader);
    }
}
