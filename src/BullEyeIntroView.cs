/*
 * Loads and shows an intro view that pauses the game by setting timeScale to 0 in Awake; close
 * restores it to 1 and destroys the view.
 */
using UnityEngine;

public class BullEyeIntroView : MonoBehaviour
{

    void Awake()
    {
        Time.timeScale = 0;
    }

    public static BullEyeIntroView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/BullEyeIntroView");
        GameObject g = Instantiate(prefab);
        return g.GetComponent<BullEyeIntroView>();
    }

    public void close(){
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
