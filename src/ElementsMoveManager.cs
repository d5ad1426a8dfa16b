/*
 * Keeps the last instance to run Awake as a static shared reference and looks up the configured
 * ElementInfo panels by name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class ElementsMoveManager : MonoBehaviour
{
    public static ElementsMoveManager sharedInstance;

    public ElementInfo[] UIElements;

    void Awake()
    {
        sharedInstance = this;
    }

    /// <summary>
    /// Linear search that returns the first element whose Name matches, or null if none does.
    /// ElementInfo.Awake sets Name to its GameObject name.
    /// </summary>
    public ElementInfo GetPanelUIElement(string Name)
    {
        foreach (var el in UIElements)
        {
            if (el.Name == Name)
            {
                return el;
            }
        }
        return null;
    }

    /// <summary>
    /// Reuses the object's EventTrigger or adds one. Each call appends a new entry, so registering
    /// the same callback twice makes it run twice.
    /// </summary>
    void AttachEvent(GameObject Element, EventTriggerType eventType, Action<BaseEventData> callback)
    {
        EventTrigger trigger = Element.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = Element.AddComponent<EventTrigger>();
        }
        AddEventTriggerListener(trigger, eventType, callback);
    }

    public void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventType, Action<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        entry.callback.AddListener((data) => { callback(data); });
        trigger.triggers.Add(entry);
    }
}
