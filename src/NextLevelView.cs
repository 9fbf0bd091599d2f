using UnityEngine;

public class NextLevelView : MonoBehaviour
{
	public static NextLevelView create()
	{
		throw new System.NotImplementedException();
	}
}
