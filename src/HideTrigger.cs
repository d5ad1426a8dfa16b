/*
 * Lets drags and clicks move a PopupInfo between its hidden-to-title position and its open
 * position. All input is ignored while Navigation reports a move in progress.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideTrigger : MonoBehaviour, IDragHandler, IPointerClickHandler
{
    public SwipeDirection OpenSwipe = SwipeDirection.Null;
    public SwipeDirection CloseSwipe = SwipeDirection.Null;

    public PopupInfo popup;

    public void OnDrag(PointerEventData eventData)
    {
        if (Navigation.sharedInstance.MoveActive)
        {
            return;
        }

        // A drag in CloseSwipe hides the popup only while it is shown, and OpenSwipe reopens it
        // only while it is hidden. Reopening does not add it to the Navigation stack.
        if (!popup.isHide && SwipeManager.sharedInstance.swipeDir == CloseSwipe)
        {
            popup.HideToTitle();
            return;
        }


        if (popup.isHide && SwipeManager.sharedInstance.swipeDir == OpenSwipe)
        {
            popup.OpenWithoutPuttingToStack();
            return;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Navigation.sharedInstance.MoveActive)
        {
            return;
        }

        if (!popup.isHide)
        {
            popup.HideToTitle();
            return;
        }

        popup.OpenWithoutPuttingToStack();
    }
}
