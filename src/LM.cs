/*
 * Looks up localized strings in the lang/lang XML resource. The table is built on the first
 * getText for the current language column and dropped when CURRENT_LANG changes, so the next
 * lookup rebuilds it. Unknown keys return the key itself. The parameter overload replaces #0#, #1#
 * and so on with the arguments.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XmlParser;

/// <summary>多语言</summary>
public class LM
{
    static Dictionary<string, LangVO> m_pDictionary;
    /// <summary>
    /// Indexed by language ID; each name must match a child element of the XML entries, and an ID
    /// outside the array throws on lookup.
    /// </summary>
    public static string[] LANG_ARR = new string[]{"zh", "en","cn"};
    private static int _currentLang = 1;
    public static int CURRENT_LANG 
    {
        get
        {
            return _currentLang;
        }
        set
        {
            _currentLang = value;
            m_pDictionary = null;
        }
    }

    static string getLangNameByID(int nID)
    {
		return LANG_ARR[nID];
    }
	
	public static string currentLangName {
		get{
			return getLangNameByID(CURRENT_LANG);
		}
	}
    static void SetSource()
    {
		m_pDictionary = new Dictionary<string, LangVO>();
		string strCurrLang = getLangNameByID(CURRENT_LANG);
		string data = Resources.Load<TextAsset>("lang/lang").text;
		XMLParser parser = new XMLParser();
		XMLNode root = parser.Parse(data);
		XMLNodeList langList = root.GetNodeList("Langs>0>lang");
		for (int nIndex = 0; nIndex < langList.Count; nIndex++)
		{
			XMLNode node = langList[nIndex] as XMLNode;
			LangVO vo = new LangVO();
			vo.key = node.GetValue("id>0>_text");
			vo.str = node.GetValue(strCurrLang + ">0>_text");
			// A later entry with the same id overwrites an earlier one.
			m_pDictionary[vo.key] = vo;
    	}
	}
    /**
	 * Get language string
	 */
	public static string getText(string strKey)
	{
		if (m_pDictionary == null)
			SetSource();
		if (m_pDictionary.ContainsKey(strKey))
		{
			return m_pDictionary[strKey].str;
		}
		return strKey;
	}
    /**
	 * Get language string(Support Parameter)
	 */
	public static string getText(string strKey, params object[] arrParam)
	{
        if(arrParam != null && arrParam.Length >0)
        {
            string text = getText(strKey);
            for(int i=0;i<arrParam.Length;i++)
            {
                // E.g. text "Season #0# round #1#" with arguments (2, 5) gives "Season 2 round 5".
                text = text.Replace("#"+i+"#",arrParam[i].ToString());
            }
            return text;
        }
        else
        {
            return getText(strKey);
        }
	}
}
