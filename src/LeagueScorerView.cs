using UnityEngine;

public class LeagueScorerView : MonoBehaviour
{
	public static LeagueScorerView create()
	{
		throw new System.NotImplementedException();
	}
}
