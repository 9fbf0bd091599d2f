using UnityEngine;

/// <summary>Base of the game's cameras; light is the light that goes with the camera.</summary>
public abstract class ABaseCam : MonoBehaviour
{
	public Light light;
}
