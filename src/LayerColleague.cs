/*
 * Abstract mediator pair. A LayerColleague wraps one layer GameObject and forwards messages to its
 * LayerMediator, passing itself so the mediator can tell which layer sent them.
 */
using UnityEngine;
using UnityEngine.UI;
using Messages;  
public abstract class LayerMediator
{
    public abstract void Send(string msg, LayerColleague colleagueSender);
}

public abstract class LayerColleague
{ 
    protected LayerMediator Mediator;
    protected GameObject Layer;

    public LayerColleague(LayerMediator Mediator, GameObject Layer)
    {
        this.Mediator = Mediator;
        this.Layer = Layer;
    }

    public virtual void Send(string message)
    {
        Mediator.Send(message, this);
    }

    public abstract void Notify(string message);
}
