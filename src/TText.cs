/*
 * On Awake, replaces the attached Text's content with the localized string for key when key is
 * set, then sets its line spacing to 1.35.
 */
using UnityEngine;
using UnityEngine.UI;

public class TText : MonoBehaviour 
{
	private Text _txt;
	public string key = string.Empty;
	private string  arial = "Arial.ttf";
	void Awake () 
	{
		_txt = GetComponent<Text>();
		if(_txt != null && !string.IsNullOrEmpty(key))
		{
			GetComponent<Text>().text = LM.getText(key);
		}
		setFont();
	}
	
	private void setFont()
	{
		if(_txt == null)
			return;
		_txt.lineSpacing=1.35f;
	}
}
