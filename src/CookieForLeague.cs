/*
 * Persists league save slots in PlayerPrefs as XML strings. A slot index maps to a key in
 * LEAGUE_DATA_NAMES. setCurrentLeauge records that key and caches its deserialized LeagueStatusVO
 * in _data, which currentLeagueData exposes and saveCurrentLeague writes back under the same key.
 * createLeagueData serializes a VO with XmlSerializer, stores it and remembers its key as the last
 * used one. The OLD_ keys are only checked for and deleted, never read.
 */
using System.Xml.Serialization;
using System.Xml;
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

class CookieForLeague
{


	/// <summary>
	/// PlayerPrefs key under which the key name of the most recently written slot is kept.
	/// </summary>
	private static string lastUsedLeagueNameKey = "lastUsedLeagueName";

	/// <summary>
	/// Stays empty until setCurrentLeauge runs, and saveCurrentLeague writes under whatever key
	/// this holds.
	/// </summary>
	public static string current_league_name = string.Empty;

	public static List<string> LEAGUE_DATA_NAMES = new List<string> () {
		"NEW_LEAGUE_DATA1",
		"NEW_LEAGUE_DATA2",
		"NEW_LEAGUE_DATA3"
	};
	public static List<string> OLD_LEAGUE_DATA_NAMES = new List<string> () {
		"LEAGUE_DATA1",
		"LEAGUE_DATA2",
		"LEAGUE_DATA3"
	};

	/// <summary>
	/// Reads null, not an empty string, when no slot has been written or after deleteOldData.
	/// </summary>
	public static string lastUsedLeagueName {
		get {
			if (PlayerPrefs.HasKey (lastUsedLeagueNameKey)) {
				return PlayerPrefs.GetString (lastUsedLeagueNameKey);
			}
			return null;
		}
		set {
			PlayerPrefs.SetString (lastUsedLeagueNameKey, value);
		}
	}

	public static LeagueStatusVO getLeagueData (string name)
	{
		// PlayerPrefs.GetString gives an empty string for a missing key, so an unused slot makes
		// this return null.
		string value = retrive (name);
		if (!string.IsNullOrEmpty (value)) {
			return DeserializeObject (value, typeof(LeagueStatusVO)) as LeagueStatusVO;
		}
		return null;
	}


	public static bool haveDataInSlot (int dex)
	{
		string name = getNameBySlotIndex (dex);
		string jsonString = retrive (name);

		// A slot counts as filled only when its stored string is non-empty.
		return string.IsNullOrEmpty (jsonString) ? false : true;
	}



	public static void setCurrentLeauge (int slotDex)
	{
		setCurrentLeauge (getNameBySlotIndex (slotDex));
	}

	public static  void setCurrentLeauge (string name)
	{
		current_league_name = name;
		// Holds a freshly deserialized object, or null for an empty slot; edits to it reach
		// storage only through saveCurrentLeague.
		_data = getLeagueData (current_league_name);
		Debug.LogWarning ("set current league " + current_league_name);
	}

	public static void saveCurrentLeague ()
	{
		// Goes through createLeagueData, so this also updates lastUsedLeagueName.
		createLeagueData (currentLeagueData, current_league_name);
	}

	private static LeagueStatusVO _data;

	public static LeagueStatusVO currentLeagueData {
		get {
			return _data;
		}
	}

	public static void createLeagueData (LeagueStatusVO vo, string name)
	{
		string jsonString = SerializeObject (vo, typeof(LeagueStatusVO));
		save (name, jsonString);
		lastUsedLeagueName = name;
	}



	public static string getNameBySlotIndex (int dex)
	{
		// Only indexes 0 to 2 exist, and any other index throws ArgumentOutOfRangeException.
		return LEAGUE_DATA_NAMES [dex];
	}

	public static void save (string key, string value)
	{
		PlayerPrefs.SetString (key, value);
	}

	public static string retrive (string key)
	{
		return PlayerPrefs.GetString (key);
	}

	public static void delete (string key)
	{
		PlayerPrefs.DeleteKey (key);
	}


	public static bool haveOldData {
		get {
			// True when any one of the three legacy keys is present.
			return PlayerPrefs.HasKey (OLD_LEAGUE_DATA_NAMES [0]) ||
			PlayerPrefs.HasKey (OLD_LEAGUE_DATA_NAMES [1]) ||
			PlayerPrefs.HasKey (OLD_LEAGUE_DATA_NAMES [2]);
		}
	}

	public static void deleteOldData ()
	{
		for (int i=0; i<OLD_LEAGUE_DATA_NAMES.Count; i++) {
			string key = OLD_LEAGUE_DATA_NAMES [i];
			if (PlayerPrefs.HasKey (key)) {
				PlayerPrefs.DeleteKey (key);
			}
		}
		// The last-used key is removed as well, so lastUsedLeagueName reads null afterwards.
		PlayerPrefs.DeleteKey (lastUsedLeagueNameKey);
	}






	/// <summary>
	/// Serializes an object.
	/// </summary>
	/// <param name="pObject"></param>
	/// <param name="ty"></param>
	public static string SerializeObject (object pObject, Type ty)
	{
		string XmlizedString = null;
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream ();
		XmlSerializer xs = new System.Xml.Serialization.XmlSerializer (ty);
		XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter (memoryStream, Encoding.UTF8);
		xs.Serialize (xmlTextWriter, pObject);
		// Takes the bytes the serializer wrote through the writer and decodes them as UTF-8 to
		// produce the XML text.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString (memoryStream.ToArray ());
		return XmlizedString;
	}

	/// <summary>
	/// Deserializes an xml string
	/// </summary>
	/// <param name="pXmlizedString"></param>
	/// <param name="ty"></param>
	/// <returns></returns>
	public static object DeserializeObject (string pXmlizedString, Type ty)
	{
		XmlSerializer xs = new XmlSerializer (ty);
		MemoryStream memoryStream = new MemoryStream (StringToUTF8ByteArray (pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter (memoryStream, Encoding.UTF8);
		// Parses the XML from the UTF-8 bytes of the input string and returns an object, which
		// callers cast to the requested type.
		return xs.Deserialize (memoryStream);
	}

	public static string UTF8ByteArrayToString (byte[] characters)
	{
		
		UTF8Encoding encoding = new UTF8Encoding ();
		string constructedString = encoding.GetString (characters);
		return (constructedString);
	}
	
	public static byte[] StringToUTF8ByteArray (string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding ();
		byte[] byteArray = encoding.GetBytes (pXmlString);
		return byteArray;
	}

}
