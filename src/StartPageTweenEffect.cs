/*
 * Animates the start page with DOTween. appear scales the logo up and slides each button,
 * staggered by 0.2 seconds, to its end x. hide slides the buttons back to their start x, blanks
 * the logo and removes a full-page native ad object if present. Buttons and their start and end
 * markers are matched by index.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class StartPageTweenEffect : MonoBehaviour
{
    public GameObject[] btnArr = new GameObject[0];
    public Transform[] btnStartPosArr = new Transform[0];
    public Transform[] btnEndPosArr = new Transform[0];

    public GameObject tilePrefab;
    public RectTransform tileBgRect;

    GameObject[,] tileArr = new GameObject[0, 0];
    bool _appeared;


    float _tileW = 50;
    float _tileH = 50;

    // Use this for initialization
    void Start()
    {


        StartCoroutine(appear());
    }


    IEnumerator appear()
    {
        transform.Find("Panel/logo").transform.localScale = Vector3.zero;
        transform.Find("Panel/logo").DOScale(1, 1.2f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.05f);
        for (int i = 0; i < btnArr.Length; i++)
        {

            // btnEndPosArr needs an entry for every button index.
            btnArr[i].transform.DOLocalMoveX(btnEndPosArr[i].localPosition.x, 1).SetDelay(i * 0.2f).SetEase(Ease.OutBack).OnStart(() =>
            {


            }); ;
        }



       
        yield return 1f;
        // Set last, so hide is ignored until appear has run through its steps.
        _appeared = true;
    }

    Vector3 UIPosToWorldPos(Vector3 pos, Transform trans)
    {
        return trans.TransformPoint(pos);
    }


    public void hide()
    {
        if (!_appeared)
        {
            return;
        }
        StartCoroutine(disappear());
    }

    IEnumerator disappear()
    {

        transform.Find("Panel/logo").transform.localScale = Vector3.zero;
        for (int i = 0; i < btnArr.Length; i++)
        {

            // Stagger matches appear, so buttons leave in the same order they arrived.
            btnArr[i].transform.DOLocalMoveX(btnStartPosArr[i].localPosition.x, 1).SetDelay(i * 0.2f).SetEase(Ease.OutSine).OnStart(() =>
            {

            }); ;
        }
        yield return 0.1f;
        // Found by its instance name, so only a child with exactly that name under Panel is
        // removed.
        Transform go = transform.Find("Panel/NativeAD_FullPage(Clone)");
        if (go != null)
        {
            Destroy(go.gameObject);
        }


    }

}
