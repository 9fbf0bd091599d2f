/*
 * Scrolls the mesh's main texture diagonally by 0.0165 UV per second on each axis and draws it on
 * the tuto sorting layer.
 */
using UnityEngine;

public class ScrollBg : MonoBehaviour {
    MeshRenderer render;
    Material mat;
    Vector2 offset = new Vector2();
    string texName = "_MainTex";

    void Start()
    {
        render = GetComponent<MeshRenderer>();
        mat = render.material;
        render.sortingLayerName = "tuto";
    }

    void Update()
    {
        // After 10 seconds the offset is (0.165, -0.165).
        offset.y -= Time.deltaTime * 0.0165f;
        offset.x += Time.deltaTime*0.0165f;
        mat.SetTextureOffset(texName, offset);

    }
}
