/*
 * Takes most of the energy out of the ball whenever it hits this object. Ball contacts are found
 * by layer.
 */
using UnityEngine;

public class ReduceBallVelWhenCollide : MonoBehaviour {
	private int ballLayter;

	void Start () {
		// The layer index is resolved by name once, at start, and not on every collision.
		ballLayter = LayerMask.NameToLayer ("ball");
	}

	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			if (contact.otherCollider.gameObject.layer == ballLayter) {
				// Speed is divided by a random 5–8, so a 20 unit/s ball leaves at 2.5–4, and spin
				// drops to a fifth. The loop breaks so the ball is slowed only once per collision.
				contact.otherCollider.gameObject.GetComponent<Rigidbody> ().velocity /= Random.Range(5f, 8f);
				contact.otherCollider.gameObject.GetComponent<Rigidbody> ().angularVelocity *= 0.2f;
				break;
			}
		}
	}
}
