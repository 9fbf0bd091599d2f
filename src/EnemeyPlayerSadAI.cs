/*
 * Plays a post-goal reaction once the enemy has landed and slowed down. It moves to a ground-only
 * collision layer, waits until grounded with squared speed at most 0.8, and then picks a single
 * reaction. The last player to hit the ball does selfGoal. Of the others, about 40% walk away in a
 * coroutine and the rest play disapoint. While walking, the player keeps steering toward its
 * velocity and turns aside when it collides.
 */
using System.Collections;
using UnityEngine;

public class EnemeyPlayerSadAI : BaseAI
{
    private bool _isBadGuy;
    private bool _needWalk;
    private Vector3 _walkDir;
    private bool _isReady;
    private bool _needUpdate = true;
	
	// Use this for initialization
	void Start () {
        _isBadGuy = GameSession.instance.lastHitBallPlayer == gameObject;
        _needWalk = UnityEngine.Random.Range(0f, 1f) > 0.6f;
        gameObject.layer = LayerMask.NameToLayer("onlyCollideGround");
	}
	
	// Update is called once per frame
    void Update()
    {
        adjustMoveRotation();
        if (!isReady()){return;}
        if (!_needUpdate){return;}

        // Horizontal speed is damped by 2% here. Every branch below clears _needUpdate, so this
        // runs on only one ready frame.
        Vector3 v = GetComponent<Rigidbody>().velocity;
        v.x *= 0.98f;
        v.z *= 0.98f;
        GetComponent<Rigidbody>().velocity = v;
        
        if (_isBadGuy)
        {
            v.x *= 0f;
            v.z *= 0f;
            GetComponent<BasePlayer>().selfGoal();
            _needUpdate = false;
            return;
        }
        if (!_needWalk)
        {
            v.x *= 0f;
            v.z *= 0f;
            GetComponent<BasePlayer>().disapoint();
            _needUpdate = false;
            return;
        }
        if (_needWalk)
        {
            // Walk direction is mostly toward -z with random sideways lean: x = 0 gives (0,0,-1),
            // while x = 10 normalizes to about (0.995,0,-0.0995), almost sideways.
            _walkDir = new Vector3(UnityEngine.Random.Range(-10f, 10f), 0, -1).normalized;
            GetComponent<BasePlayer>().walk();
            _needUpdate = false;
            StartCoroutine(walk());
            return;
        }
    }

    private IEnumerator walk()
    {
        GetComponent<BasePlayer>().disableAni = true;
        while (true)
        {
            // Velocity is set every frame, so physics pushes do not slow the walk.
            GetComponent<Rigidbody>().velocity = _walkDir * 1.5f;
            adjustMoveRotation();
            yield return null;
        }
    }

    private bool isReady()
    {
        if (!GetComponent<APlayer>().ground){ return false;}
        // Once ready, _isReady latches, so a later speed-up does not make the player unready
        // again.
        if (GetComponent<Rigidbody>().velocity.sqrMagnitude > 0.8f && !_isReady)
        {
            return false;    
        }
        _isReady = true;
        return true;
    }
    
    private void adjustMoveRotation()
    {
        Vector3 v = GetComponent<Rigidbody>().velocity;
        v.y = 0;
        if (v != Vector3.zero && GetComponent<APlayer>().ground)
        {
            // Turns smoothly toward the flat velocity at a rate of deltaTime*6, and only while
            // grounded, so airborne tumbling keeps its rotation.
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(v), Time.deltaTime * 6f);
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // Only the first contact is used. The walk direction is reversed and then turned 90°
            // either way, e.g. (0,0,-1) becomes (0,0,1) and then a sideways axis.
            _walkDir = Quaternion.Euler(0, UnityEngine.Random.Range(0f,1f) >0.5f?90:-90 , 0) * -_walkDir;
            break;
        }
    }
}
