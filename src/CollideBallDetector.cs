/*
 * Once the ball has been shot, records the parent player of this trigger as the last one to touch
 * the ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollideBallDetector : MonoBehaviour
{
	
	void OnTriggerEnter(Collider other)
	{
		if (GameSession.instance.shooted && other.gameObject.CompareTag("ball"))
		{
			BasePlayer player = GetComponentInParent<BasePlayer>();
			if(player != null)
			{
				GameSession.instance.lastHitBallPlayer = player.gameObject;
			}
		}
    }
}
