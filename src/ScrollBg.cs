using UnityEngine;

public class ScrollBg : MonoBehaviour {
    MeshRenderer render;
    Material mat;
    Vector2 vec = new Vector2();
    string t = "_MainTex";

    void Start()
    {
        render = GetComponent<MeshRenderer>();
        // Accessing material makes a per-renderer copy, so the scroll offset affects only this
        // object.
        mat = render.material;
        render.sortingLayerName = "tuto";
    }

    void Update()
    {
        // Drifts diagonally at about 0.0165 texture units per second on each axis.
        vec.y -= Time.deltaTime * 0.0165f;
        vec.x += Time.deltaTime*0.0165f;
        mat.SetTextureOffset(t, vec);

    }
}
