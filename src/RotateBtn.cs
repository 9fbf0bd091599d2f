/*
 * Turns the button half a turn about its z axis on each click, adding 180 degrees to its current
 * rotation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class RotateBtn : MonoBehaviour
{
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(onClick);
	}
	
	public void onClick()
	{
		StartCoroutine(rotate());
	}
	
	IEnumerator rotate()
	{
		GetComponent<Button>().enabled = false;
		Quaternion target = transform.localRotation * Quaternion.Euler(0, 0, 180);
		transform.DOLocalRotate(target.eulerAngles, 0.35f);
		// Waiting slightly longer than the 0.35 second tween keeps the button disabled until the
		// turn ends.
		yield return new WaitForSeconds(0.351f);
		GetComponent<Button>().enabled = true;
	}

	void OnDestroy()
	{
		if (GetComponent<Button>() != null)
		{
			GetComponent<Button>().onClick.RemoveListener(onClick);
		}
	}
}
