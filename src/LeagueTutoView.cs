using UnityEngine;

public class LeagueTutoView : MonoBehaviour
{
	public static LeagueTutoView create()
	{
		throw new System.NotImplementedException();
	}
}
