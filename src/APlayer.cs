/*
 * Shared base for field players and keepers. Awake caches the animation component on the "body"
 * child and the index of the "ground" layer. Collisions keep the ground flag in step with contact
 * against that layer. Subclasses override Awake, Start, OnCollisionEnter and isFriend, and read
 * ground in their animation choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class APlayer : MonoBehaviour {
	
	protected bool _isFriend;
	public bool isFirstPlayer;
	public bool isKeeper;
	public bool disableAni;
	public float maxSpd = 5;
	public float maxFlySpd = 10;
	protected SimpleAni _ani;
	protected int groundLayer;
	public bool canRotate = true;
	/// <summary>The kit ids this player can wear (kits 1 to 20).</summary>
	public List<int> idList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };

	/// <summary>
	/// Starts true, so a newly placed player counts as grounded before its first collision.
	/// </summary>
	public bool ground = true;

	public virtual bool isFriend {
		get {
			return _isFriend;
		}
		set {
			_isFriend = value;
		}
	}
	protected virtual void Awake(){
		_ani = transform.Find ("body").GetComponent<SimpleAni>();
		groundLayer = LayerMask.NameToLayer ("ground");
	}

	protected virtual void Start () {
		
		
	}

	protected virtual void OnCollisionEnter (Collision collision) {
			foreach (var item in collision.contacts) {
				if (item.otherCollider.gameObject.layer == groundLayer) {				
					// On touching ground the vertical velocity is zeroed, so the body lands
					// without rebounding; the loop stops at the first ground contact.
					var v = GetComponent<Rigidbody> ().velocity;
					v.y = 0;
					GetComponent<Rigidbody> ().velocity = v;
					ground = true;
					break;
				}
			}
	}

	void OnCollisionExit(Collision collisionInfo) {
		if (collisionInfo.transform.gameObject.layer == groundLayer) {
				ground = false;
		}
	}
}
