/*
 * Celebration effect used only in academy mode; in any other mode the object disables itself.
 * Otherwise the sprites start transparent and 6.5 units low. LateUpdate polls GameSession each
 * frame. On a goal, or on a loss when watchGoal is false, it fades the sprites in and raises them,
 * lowers them again after a second, and stops polling.
 */
using UnityEngine;
using DG.Tweening;

public class GoalEffect : MonoBehaviour
{
	public SpriteRenderer[] spriteArr;
	public bool watchGoal = true;

	private bool _needUpdate = true;

	void LateUpdate ()
	{
		if (!_needUpdate) {
			return;
		}
		// While a bull's-eye hit is set, neither effect plays.
		if (GameSession.instance.hitBullEye) {
			return;
		}
		if (watchGoal && GameSession.instance.isGoal) {
			// 播放 amigo
			Invoke ("show", 0);
			Invoke ("hide", 1.0f);
			// Cleared so the effect plays only once per object.
			_needUpdate = false;
			SoundManager.playSound (SoundManager.instance.academyGoalSound);
		} else if ((!watchGoal) && GameSession.instance.isLose) {
			// 播放 悲伤的 amigo
			SoundManager.playSound (SoundManager.instance.academyLoseSound, 0, 0.65f);
			Invoke ("show", 0);
			Invoke ("hide", 1.0f);
			_needUpdate = false;
		}
	}
	void show ()
	{
		for (int i = 0; i < spriteArr.Length; i++) {
			spriteArr [i].DOFade (1, 0.3f);
			spriteArr [i].transform.DOLocalMoveY (spriteArr [i].transform.localPosition.y + 6.5f, 0.3f);
		}
	}

	void hide ()
	{
		for (int i = 0; i < spriteArr.Length; i++) {
			spriteArr [i].DOFade (0, 0.3f);
			spriteArr [i].transform.DOLocalMoveY (spriteArr [i].transform.localPosition.y - 6.5f, 0.3f);
		}
	}

	// Use this for initialization
	void Start ()
	{
		if (GameSession.mode != GameMode.ACADEMY) {
			this.gameObject.SetActive (false);
		} else {
			for (int i = 0; i < spriteArr.Length; i++) {
				spriteArr [i].color = new Color (1, 1, 1, 0);
				spriteArr [i].transform.localPosition = spriteArr [i].transform.localPosition + new Vector3 (0, -6.5f, 0);
			}
		}
	}
}
