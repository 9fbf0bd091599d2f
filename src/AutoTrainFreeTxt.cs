/*
 * Hides its own game object as soon as it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoTrainFreeTxt : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }
}
