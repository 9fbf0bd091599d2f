/*
 * Sets the chosen language id in Cookie.langID and LM.CURRENT_LANG, then reloads the match and
 * news language data.
 */
using UnityEngine;

public class SwitchLangCommand{	
	public void excute(int langID){
		Cookie.langID = langID;
        LM.CURRENT_LANG = langID;
        MatchLangConfProxy.instance.setSource();
		NewsLangConfig.instance.reset();
	}	
}
