using UnityEngine;

/// <summary>A dashed line between two points whose dashes scroll.</summary>
public class DashLine : MonoBehaviour
{
	public float scrollSpeed;

	private float _offset;

	/// <summary>The line is a strip along its z axis, stretched from one point to the other.</summary>
	public void setPos(Vector3 from, Vector3 to)
	{
		Vector3 dir = to - from;
		transform.position = (from + to) / 2f;
		if (dir.sqrMagnitude > 0)
		{
			transform.rotation = Quaternion.LookRotation(dir);
		}
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, dir.magnitude);
	}

	void Update()
	{
		_offset -= scrollSpeed * Time.deltaTime;
		GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0, _offset));
	}
}
