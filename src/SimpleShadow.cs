/*
 * Fakes a ground shadow with a separate instantiated object kept on the y=0 plane under this
 * object and refreshed each LateUpdate. A dot shadow shrinks and fades with height; a capsule
 * shadow shifts and stretches toward the way the object leans. When dynamic shadows are
 * configured, the component removes itself and creates nothing. The shadow follows this
 * component's enabled state and is destroyed with it.
 */
using UnityEngine;
#pragma warning disable 0414

public class SimpleShadow : MonoBehaviour
{

    public GameObject shadowPrefab;
    private GameObject _shadow;


    private Material _shadowMat;

    private Plane _plane;

    public bool isCapsule;

    float _tall = 0;

    public bool needUpdateRotation = false;
    public float maxHeight = 20;
    Ray _ray = new Ray();
    void Start()
    {
        if (GameConfig.useDynamicShadow)
        {
            // The return matters: Destroy takes effect later, so Start would otherwise still build
            // the shadow.
            Destroy(this);
            return;
        }
        _shadow = GameObject.Instantiate(shadowPrefab);
        _shadowMat = _shadow.GetComponentInChildren<MeshRenderer>().material;

        _plane = new Plane(Vector3.up, Vector3.zero);

        // _tall is set but never read.
        _tall = 1.45f;

        // Positions the shadow at once, before the first regular LateUpdate.
        LateUpdate();
    }

    void LateUpdate()
    {
        if (isCapsule)
        {
            setCapsuleShadow();
        }
        else
        {
            setDotShadow();
        }

    }

    void OnEnable()
    {
        if (_shadow != null)
        {
            _shadow.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (_shadow != null)
        {
            _shadow.SetActive(false);
        }
    }

    public bool shadowEnable
    {
        set
        {
            if (_shadow != null)
            {
                _shadow.SetActive(value);
            }
        }
    }

    void setDotShadow()
    {
        _ray.origin = transform.position;
        _ray.direction = Vector3.down;
        float enter;

        _plane.Raycast(_ray, out enter);
        Vector3 tempPos = _ray.GetPoint(enter);

        // Raised 0.01 so it sits just above the ground plane.
        _shadow.transform.position = tempPos + new Vector3(0, 0.01f, 0);
        float tempShadowDis = Mathf.Abs(_shadow.transform.position.y - transform.position.y);

        // At height 0 the value is 1; at 10 with maxHeight 20 it is 0.5, giving scale 0.75. Above
        // maxHeight it stays 0, at half size.
        float proportion = (maxHeight - tempShadowDis) / maxHeight;
        if (proportion > 1)
        {
            proportion = 1;
        }
        else if (proportion < 0)
        {
            proportion = 0;
        }
        _shadow.transform.localScale = (proportion * 0.5f + 0.5f) * Vector3.one;
        // Alpha uses the same 0.5 to 1 range as the scale, so higher objects get fainter shadows.
        _shadowMat.color = new Color(1f, 1f, 1f, proportion * 0.5f + 0.5f);

        if (needUpdateRotation)
        {
            Vector3 myRotation = transform.rotation.eulerAngles;
            Vector3 shadowRotation = _shadow.transform.localRotation.eulerAngles;
            shadowRotation.y = myRotation.y;
            _shadow.transform.localRotation = Quaternion.Euler(shadowRotation);
            // Applied after the height scale, so an object scaled 2x on x gets a shadow twice as
            // large.
            _shadow.transform.localScale *= transform.localScale.x;
        }
    }

    void setCapsuleShadow()
    {

        _ray.origin = transform.position;
        _ray.direction = Vector3.down;
        float enter;

        _plane.Raycast(_ray, out enter);
        Vector3 tempPos = _ray.GetPoint(enter);

        _shadow.transform.position = tempPos + new Vector3(0, 0.01f, 0);
        // The horizontal part of the object's up axis: zero when upright and growing with tilt.
        Vector3 dir = Vector3.ProjectOnPlane(transform.up, _plane.normal);
        _shadow.transform.position += dir;

        // Upright gives a width of 1.2; an up axis lying flat gives 2.4.
        _shadow.transform.localScale = new Vector3((1 + dir.magnitude) * 1.2f, 1, 1);
        // Below length 0.1 the lean gives no stable heading, so the previous rotation is kept.
        if (dir.sqrMagnitude > 0.01f)
        {
            _shadow.transform.rotation = Quaternion.LookRotation(dir) * Quaternion.Euler(new Vector3(0, 90, 0));
        }
    }


    void OnDestroy()
    {
        // The shadow was instantiated without a parent, so it must be destroyed here.
        if (_shadow != null)
        {
            Destroy(_shadow);
        }
        _shadow = null;
    }

}
