/*
 * On each drag event, opens or hides the linked ElementInfo depending on SwipeManager's current
 * swipe direction. OpenSwipe is checked first, so when both are left at Null, a Null direction
 * opens the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeTrigger : ElementTrigger, IDragHandler
{
    public SwipeDirection OpenSwipe = SwipeDirection.Null;
    public SwipeDirection CloseSwipe = SwipeDirection.Null;

    public void OnDrag(PointerEventData eventData)
    {
        Trigger();
    }

    public override void Trigger()
    {
        base.Trigger();
        if (SwipeManager.sharedInstance.swipeDir == OpenSwipe)
        {
            Element.Open();
        }
        else if (SwipeManager.sharedInstance.swipeDir == CloseSwipe)
        {
            Element.Hide();
        }
    }
}
