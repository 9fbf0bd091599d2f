/*
 * Relays a ball entering or staying inside this trigger to registered callbacks, each receiving
 * this trigger; touchPoint is carried along for handlers to read, and both lists are cleared on
 * destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BallTrigger : MonoBehaviour {
    public TouchPoint touchPoint;
	public List<Action<BallTrigger>> onHitBallHandler = new List<Action<BallTrigger>>();
    public List<Action<BallTrigger>> onHitBallStayHandler = new List<Action<BallTrigger>>();

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
			// Handlers are copied first, so a handler that adds or removes entries during the call
			// does not disturb this loop; every handler present at entry runs.
			List<Action<BallTrigger>> handlers = new List<Action<BallTrigger>>();
			onHitBallHandler.ForEach(delegate(Action<BallTrigger> p) {
				handlers.Add(p);
			});
			for(int i=0;i<handlers.Count;i+=1){
				handlers[i](this);
			}

        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
            List<Action<BallTrigger>> handlers = new List<Action<BallTrigger>>();
            onHitBallStayHandler.ForEach(delegate (Action<BallTrigger> p) {
                handlers.Add(p);
			});
			for (int i = 0; i < handlers.Count; i += 1) {
				handlers [i] (this);
			}
        }
    }

    private void OnDestroy()
    {
        onHitBallHandler.Clear();
        onHitBallStayHandler.Clear();
    }
}
