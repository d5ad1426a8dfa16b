/*
 * Toggles the linked ElementInfo on each pointer click: OnPointerClick calls Trigger, which runs
 * the base hook and then ChangeState.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class ClickTrigger : ElementTrigger, IPointerClickHandler
{
    public bool OpenOnClick = true, CloseOnClick = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        Trigger();
    }
    public override void Trigger()
    {
        base.Trigger();
        Element.ChangeState();
    }
}
