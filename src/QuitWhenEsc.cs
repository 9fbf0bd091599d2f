/*
 * Attaches a per-frame Update that does nothing to its object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitWhenEsc : MonoBehaviour {
	void Update () {
	}
}
