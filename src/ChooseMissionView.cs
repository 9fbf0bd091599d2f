using UnityEngine;

public class ChooseMissionView : MonoBehaviour
{
	public static ChooseMissionView create()
	{
		throw new System.NotImplementedException();
	}
}
