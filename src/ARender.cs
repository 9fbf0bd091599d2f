/*
 * A base component for list item renderers that reacts to UI pointer events and redraws itself
 * lazily. Setting data stores the object and calls onSetData at once. It also raises a flag that
 * Update turns into a single refreshView call on a later frame, so several sets in one frame cause
 * one redraw. A click does nothing while canClick is false. Otherwise it runs onClickRender, then
 * asks a parent SimpleVList, if there is one, to refresh selection for this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ARender : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool canClick = true;

    #region EVENT

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (!canClick)
        {
            return;
        }
        onClickRender();

        // Runs after onClickRender, and only when needUpdateSelectRender is set and the parent
        // actually carries a SimpleVList.
        if (needUpdateSelectRender && transform.parent.GetComponent<SimpleVList>() != null)
        {
            transform.parent.GetComponent<SimpleVList>().refreshSelectedRender(gameObject);
        }
    }
    public bool clickEffect;
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        onMouseDown();
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        onMouseUp();
    }

    #endregion
    [HideInInspector]
    public int renderOrder;

    private object _data;
    public bool needUpdateSelectRender;
    protected bool _needRefreshView;

    void Update()
    {
        if (_needRefreshView)
        {
            // The flag is cleared before refreshView runs, so a data set made inside refreshView
            // raises it again for the next frame.
            _needRefreshView = false;

            refreshView();
        }
    }
    public object data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;

            _needRefreshView = true;

            onSetData();
        }
    }

    protected virtual void onSetData()
    {

    }

    protected virtual void refreshView()
    {
        // Overrides that call base also clear the flag, so a direct call does not lead to a second
        // redraw from Update.
        _needRefreshView = false;
    }

    public virtual void onClickRender()
    {
        Debug.Log("Render Click");
    }

    public virtual void onSelect()
    {

    }

    public virtual void onDisSelect()
    {

    }

    #region mouse events
    protected virtual void onMouseDown()
    {

    }

    protected virtual void onMouseUp()
    {

    }
    #endregion

}
