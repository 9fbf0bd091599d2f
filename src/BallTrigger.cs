using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Forwards ball trigger enter and stay events to registered handlers.
/// </summary>
public class BallTrigger : MonoBehaviour {
    public TouchPoint touchPoint;
	public List<Action<BallTrigger>> onHitBallHandler = new List<Action<BallTrigger>>();
    public List<Action<BallTrigger>> onHitBallStayHandler = new List<Action<BallTrigger>>();

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
			// Handlers are copied before being called so a handler may add or remove handlers
			// without breaking the loop.
			List<Action<BallTrigger>> arr = new List<Action<BallTrigger>>();
			onHitBallHandler.ForEach(delegate(Action<BallTrigger> p) {
				arr.Add(p);
			});
			for(int i=0;i<arr.Count;i+=1){
				arr[i](this);
			}

        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
            List<Action<BallTrigger>> arr = new List<Action<BallTrigger>>();
            onHitBallStayHandler.ForEach(delegate (Action<BallTrigger> p) {
                arr.Add(p);
			});
			for (int i = 0; i < arr.Count; i += 1) {
				arr [i] (this);
			}
        }
    }

    /// <summary>
    /// Clearing drops references to handlers so they are not kept alive by a destroyed trigger.
    /// </summary>
    private void OnDestroy()
    {
        onHitBallHandler.Clear();
        onHitBallStayHandler.Clear();
    }
}
