/*
 * ElementInfo version with a third resting position, HidePos, where only the title shows.
 * HideToTitle slides there through the separate HideDown coroutine and sets isHide. Any Open or
 * Hide that starts a move clears isHide, swaps the button sprite and stops HideDown. HideDown does
 * not set Coroutine or MoveActive, so a normal move can interrupt it. Start forces isScene false
 * so popups always animate, and it places an open popup at HidePos while isHide is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : ElementInfo
{
    public bool isHide = true;

    public Side HideSide = Side.Down;
    public Vector2 HidePos;
    public float HidePercentage = 80;

    public Sprite CloseSprite;
    public Sprite OpenSprite;

    public Image SwitchButton;

    private Coroutine HideCoroutine;

    public void HideToTitle()
    {
        // Refused while a normal move runs, because Coroutine is then non-null.
        if (Coroutine == null)
        {
            isHide = true;
            ChangeButtonSprite(OpenSprite);
            HideCoroutine = StartCoroutine(HideDown());
        }
    }

    protected override bool BeginCoroutine(bool isOpen)
    {
        if (base.BeginCoroutine(isOpen))
        {
            isHide = false;
            ChangeButtonSprite(CloseSprite);
            if (HideCoroutine != null)
            {
                StopCoroutine(HideCoroutine);
                HideCoroutine = null;
            }

            return true;
        }

        return false;
    }

    IEnumerator HideDown()
    {
        var time = 0f;
        var desiredPos = HidePos;

        while (time < 1 && Vector2.Distance(Element.anchoredPosition, desiredPos) >= 0.01f)
        {
            yield return new WaitForEndOfFrame();

            time = time + Time.deltaTime * MoveSpeed;


            Element.anchoredPosition = Vector2.Lerp(Element.anchoredPosition, desiredPos, Mathf.Clamp(time, 0, 1));
        }
    }

    void ChangeButtonSprite(Sprite sprite)
    {
        SwitchButton.sprite = sprite;
    }

    public override void Start()
    {
        isScene = false;
        base.Start();
        HidePos = PanelPlacer.GetPanelHidePosition(HideSide, Element.rect, HidePercentage);
        if (isOpen && isHide)
        {
            Element.anchoredPosition = HidePos;
        }
    }
}
