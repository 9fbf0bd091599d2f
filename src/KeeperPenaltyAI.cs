/*
 * Penalty keeper setup. Awake takes move and jump limits from APlayer, places the keeper 1.5 units
 * from _door on negative z at the same x, locks tilt and turns it away from the ball. Once a shot
 * is in play, Update hands control to another AI: either a sideways dive under KeeperFlyAI or
 * KeeperAI with reactMultipiler 0.
 */
using UnityEngine;

public class KeeperPenaltyAI : BaseAI
{
    public float maxMoveSpd = 4;
    public float maxJumpSpd = 10;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        // A third of the player's maximum speed.
        maxMoveSpd = GetComponent<APlayer>().maxSpd / 3;
        maxJumpSpd = GetComponent<APlayer>().maxFlySpd;
        init();

    }

    void init()
    {
        // Keeps the current height and moves only x and z.
        transform.position = new Vector3(_door.transform.position.x, transform.position.y, _door.transform.position.z - 1.5f);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        // LookRotation of the negated offset turns the keeper's forward away from the ball.
        transform.rotation = Quaternion.LookRotation( - (_ball.transform.position - transform.position) );
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameSession.instance.shooted)
        {
            // Dive speed is 45–85% of maxJumpSpd with a random left or right sign. The z spin is
            // set opposite to that sign.
            float spd = Random.Range(0.45f, 0.85f) * maxJumpSpd;
            float spdX = Random.Range( 0, 1f ) > 0.5f ? 1: -1;
            if ( Random.Range( 0f, 1f ) > 1.5f )
            {
                GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                transform.GetComponent<Rigidbody>().velocity = new Vector3(spd * spdX, Random.Range(0.65f, 1.5f) * 1.5f, 0);
                transform.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, - 1 * Random.RandomRange(1.5f, 3 ) * spdX );
                setAI<KeeperFlyAI>();
            }
            else
            {
                var ai = setAI<KeeperAI>();
                ai.reactMultipiler = 0f;
            }

        }
    }


}
