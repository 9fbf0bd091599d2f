using UnityEngine;

public class NewRecordView : MonoBehaviour
{
	public static NewRecordView create()
	{
		throw new System.NotImplementedException();
	}
}
