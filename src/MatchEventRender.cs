using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One commentary row of a simulated match: the minute and the words, coloured by the kind of row.
/// A goal row flashes (its GoalRenderEffect). The row before a goal attempt's shot draws the
/// attempt's icon from its button to itself.
/// </summary>
public class MatchEventRender : MonoBehaviour
{
	public Color goalColor;
	public Color missColor;
	public Color shootColor;
	public Color normalColor;

	public void setData(MatchEventVO vo, string desc, bool isGoalEvent, bool isMissEvent, bool isShootEvent, bool isPreshotEvent)
	{
		transform.Find("timeTxt").GetComponent<Text>().text = vo.fullTime + "'";
		Text txt = transform.Find("Text").GetComponent<Text>();
		txt.text = desc;
		txt.color = isGoalEvent ? goalColor : isMissEvent ? missColor : isShootEvent || isPreshotEvent ? shootColor : normalColor;
		txt.GetComponent<GoalRenderEffect>().enabled = isGoalEvent;
		SoundManager.playSound(SoundManager.instance.matchRender);
		if (isPreshotEvent && vo.isGoalAttempt)
		{
			GetComponentInParent<MatchSimulateView>().onUseGoalAttempt(transform.position, () =>
			{
				SoundManager.playSound(SoundManager.instance.goalAttemptUse);
			});
		}
	}
}
