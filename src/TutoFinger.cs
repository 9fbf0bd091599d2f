using UnityEngine;

public class TutoFinger : MonoBehaviour {

	/// <summary>
	/// Enables only the child sprite named "sprite"+aniDex and hides the rest.
	/// </summary>
	public void playAni(int aniDex){
		SpriteRenderer[] s = transform.GetComponentsInChildren<SpriteRenderer> ();
		for (int i=0; i<s.Length; i++) {
			if(s[i].gameObject.name == "sprite" + aniDex){
				s[i].enabled = true;
			}else{
				s[i].enabled = false;
			}
		}
	}
	
}
