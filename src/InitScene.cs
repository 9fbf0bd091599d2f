using UnityEngine;

/// <summary>Sets up the kick scene: level data, camera, ball, keeper and players.</summary>
public class InitScene : MonoBehaviour
{
	public static InitScene instance;

	public ACam forwardCam;

	public ACam enableCam { get; set; }
}
