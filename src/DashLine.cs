using UnityEngine;

/// <summary>A dashed line between two points whose dashes scroll.</summary>
public class DashLine : MonoBehaviour
{
	public float scrollSpeed;

	public void setPos(Vector3 from, Vector3 to)
	{
		throw new System.NotImplementedException();
	}
}
