/*
 * Places a target at a random local x and y, inset from the edges by half its collider's width,
 * and keeps z unchanged.
 */
using UnityEngine;

class BullEyePlace
{
    public void setRandomPos(GameObject bullyEye)
    {
        float size = bullyEye.GetComponentInChildren<Collider>().bounds.size.x/2;
        float x = Random.Range(size+0.1f, 7.8f - size-0.1f);
        float y = Random.Range(size,2.7f- size);
         
        y = Mathf.Max(y, size + 0.35f);
        bullyEye.transform.localPosition = new Vector3(x, y, bullyEye.transform.localPosition.z);
    }

   
}
