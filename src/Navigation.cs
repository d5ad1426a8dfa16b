/*
 * Keeps the open elements in order of opening and lets Back hide the last one, unless MoveActive
 * is set or none is open. AddElement appends, PopElement removes the first match wherever it sits,
 * and Start calls LoginControl.AskRating once the scene starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Navigation : MonoBehaviour
{
    public static Navigation sharedInstance;

    public bool MoveActive;

    public GameObject MenuGroup;

    public List<ElementInfo> Elements = new List<ElementInfo>();

    void Awake()
    {
        sharedInstance = this;
    }

    void Start()
    {
        LoginControl.AskRating();
    }

    public void AddElement(ElementInfo element)
    {
        Elements.Add(element);
    }

    public void PopElement(ElementInfo element)
    {
        Elements.Remove(element);
    }

    public void Back()
    {
        if (!MoveActive && Elements.Count > 0)
        {
            Elements[Elements.Count - 1].Hide();
        }
    }
}
