/*
 * Picks the mesh material by game mode: the bolt material in league, the normal one in academy,
 * and no change in any other mode.
 */
using UnityEngine;

public class BullEyeMatSet : MonoBehaviour
{
    public Material normalMat;
    public Material boltMat;
    
    // Use this for initialization
    void Start ()
    {
        if (GameSession.mode == GameMode.LEAGUE)
        {
            GetComponent<MeshRenderer>().material = boltMat;
        }
        else if (GameSession.mode == GameMode.ACADEMY)
        {
            GetComponent<MeshRenderer>().material = normalMat;
        }
	}
	
}
