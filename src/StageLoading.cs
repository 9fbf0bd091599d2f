/*
 * Instantiates the ui/StageLoading prefab from Resources and returns its StageLoading component.
 */
using UnityEngine;

public class StageLoading : MonoBehaviour
{
    public static StageLoading create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/StageLoading");
        GameObject go = GameObject.Instantiate(prefab);
        return go.GetComponent<StageLoading>();
    }
}
