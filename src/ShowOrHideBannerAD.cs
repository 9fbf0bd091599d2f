/*
 * Exposes a needShow flag, false by default, settable in the Inspector.
 */
using UnityEngine;

public class ShowOrHideBannerAD : MonoBehaviour
{
    public bool needShow = false;

    void Start()
    {
    }
}
