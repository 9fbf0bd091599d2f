/*
 * Delays the base show effect by 1.15 seconds. Once shown, it turns on the parent's vertical
 * layout and turns off the parent's layout element. Hiding first cancels a pending show and runs
 * the base hide only after showing finished.
 */
using DG.Tweening;
using UnityEngine;

public class HistroyRenderEffect : FBSocreRenderEffect
{
    protected override void Start()
    {
        Invoke("show", 1.15f);
    }

    protected override void onShown()
    {
        if (_hide) return;

        base.onShown();
        _shown = true;
        transform.parent.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled = true;
        transform.parent.GetComponent<UnityEngine.UI.LayoutElement>().enabled = false;
    }
        
    public override void hide()
    {
        CancelInvoke("show");
        _hide = true;
        if (_shown) base.hide();
    }
    private bool _hide = false;
    private bool _shown =false;

    public bool hided { get { return _hide; } }
}
