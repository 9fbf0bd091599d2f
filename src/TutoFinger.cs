/*
 * Shows only the child sprite named "sprite" plus the index and hides every other child
 * SpriteRenderer; for example, aniDex 2 shows sprite2.
 */
using UnityEngine;

public class TutoFinger : MonoBehaviour {

	public void playAni(int aniDex){
		SpriteRenderer[] sprites = transform.GetComponentsInChildren<SpriteRenderer> ();
		for (int i=0; i<sprites.Length; i++) {
			if(sprites[i].gameObject.name == "sprite" + aniDex){
				sprites[i].enabled = true;
			}else{
				sprites[i].enabled = false;
			}
		}
	}
	
}
