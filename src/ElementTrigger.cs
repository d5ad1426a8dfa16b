/*
 * Base component that links a trigger to its target ElementInfo; Trigger is an empty hook for
 * subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class ElementTrigger : MonoBehaviour
{
    public ElementInfo Element;

    public virtual void Trigger()
    {
    }
}
