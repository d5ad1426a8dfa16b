/*
 * Slides a UI RectTransform between an open position (OriginPos) and a closed one (ClosePos), and
 * records open elements with the shared Navigation. Open and Hide go through BeginCoroutine, which
 * refuses to start while a move is running; only when it starts do they update isOpen and push or
 * pop the Navigation stack. While a move runs, Navigation.MoveActive is true, and input handlers
 * check it before acting. Start computes ClosePos from CloseSide, the element's rect and
 * ClosePercentage, and runs again two frames after each resolution change.
 */
using System;
using System.Collections;
using UnityEngine;

public class ElementInfo : MonoBehaviour, IMoveElement, INavigation
{
    public string Name;

    [Range(0.1f, 2)] public float MoveSpeed = 1;

    public Vector2 OriginPos;
    public Vector2 ClosePos;

    public bool isScene = true;

    public Side CloseSide = Side.Right;
    public float ClosePercentage = 110;

    public RectTransform Element;

    public Coroutine Coroutine { get; protected set; }

    public GameObject Content;

    public bool isOpen;

    public virtual void Open()
    {
        if (BeginCoroutine(true))
        {
            isOpen = true;
            PushToList();
        }
    }

    public virtual void OpenWithoutPuttingToStack()

    {
        if (BeginCoroutine(true))
        {
            isOpen = true;
        }
    }

    public void HideWithoutPoppingFromStack()
    {
        if (BeginCoroutine(false))
        {
            isOpen = false;
        }
    }

    public void Hide()
    {
        if (BeginCoroutine(false))
        {
            isOpen = false;
            PopFromList();
        }
    }


    /// <summary>
    /// Coroutine doubles as the busy flag. A second Open or Hide while a move runs gets false here,
    /// and the caller then leaves isOpen and the stack unchanged.
    /// </summary>
    protected virtual bool BeginCoroutine(bool isOpen)
    {
        if (Coroutine == null)
        {
            Coroutine = StartCoroutine(MoveElement(isOpen));
            return true;
        }

        return false;
    }

    protected IEnumerator MoveElement(bool isOpen)
    {
        var time = 0f;
        var desiredPos = Vector2.zero;
        if (isOpen)
        {
            desiredPos = OriginPos;
        }
        else
        {
            desiredPos = ClosePos;
        }

        CoroutineStart();
        // Scene elements (isScene true) skip the animation and snap after one frame. Otherwise
        // each frame lerps from the current position toward the target with a factor that grows by
        // deltaTime*MoveSpeed, so the motion eases out and ends within about 1/MoveSpeed seconds,
        // e.g. 0.5 s at MoveSpeed 2.
        if (!isScene)
        {
            while (time < 1 && Vector2.Distance(Element.anchoredPosition, desiredPos) >= 0.01f)
            {
                yield return new WaitForEndOfFrame();

                time = time + Time.deltaTime * MoveSpeed;


                Element.anchoredPosition = Vector2.Lerp(Element.anchoredPosition, desiredPos, Mathf.Clamp(time, 0, 1));
            }
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }

        // Snapping sets the exact target even when the loop stopped on the time limit or on the
        // 0.01 distance threshold.
        Element.anchoredPosition = desiredPos;
        CoroutineEnd();
    }


    protected virtual void CoroutineEnd()
    {
        Coroutine = null;
        Navigation.sharedInstance.MoveActive = false;
    }

    protected virtual void CoroutineStart()
    {
        Navigation.sharedInstance.MoveActive = true;
    }

    public void ChangeState()
    {
        if (!isOpen)
        {
            Open();
        }
        else
        {
            Hide();
        }
    }

    public virtual ElementInfo PopFromList()
    {
        Navigation.sharedInstance.PopElement(this);
        return this;
    }

    public virtual void PushToList()
    {
        Navigation.sharedInstance.AddElement(this);
    }

    public virtual void Awake()
    {
        Element = gameObject.GetComponent<RectTransform>();
        Name = gameObject.name;
        ResizeWindow.OnResolutionChanged += OnResolutionChange;
    }

    private void OnResolutionChange()
    {
        StartCoroutine(ChangeHidePositions());
    }

    public virtual void Start()
    {
        ClosePos = PanelPlacer.GetPanelHidePosition(CloseSide, Element.rect, ClosePercentage);
        GetComponent<RectTransform>().anchoredPosition = isOpen ? OriginPos : ClosePos;
    }

    IEnumerator ChangeHidePositions()
    {
        // Two frames pass before Start runs again, giving the layout time to settle. Start then
        // recomputes ClosePos and snaps the element to its open or closed position.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Start();
    }
}
