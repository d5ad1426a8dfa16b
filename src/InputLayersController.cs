/*
 * Switches between an activation screen and a code-input screen through a mediator. Each layer's
 * button calls Send with Action.ChangeLayer, and InputLayersController hides the sending layer and
 * shows the other one through Notify. The layers hold no reference to each other, only to the
 * mediator, so the controller's ActivationLayer and InputLayer fields must be assigned before any
 * button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Messages;
public class InputLayersController : LayerMediator
{
    public LayerColleague ActivationLayer;
    public LayerColleague InputLayer;

    public override void Send(string msg, LayerColleague colleagueSender)
    {
        Debug.Log(msg+" "+colleagueSender.GetType());
        // Messages other than ChangeLayer, and senders that are neither of the two assigned
        // layers, fall through and do nothing.
        if (msg == Action.ChangeLayer)
        {
            if(ActivationLayer == colleagueSender)
            {
                ActivationLayer.Notify(Commands.Hide);
                InputLayer.Notify(Commands.Show);
                return;
            }
            if(InputLayer == colleagueSender)
            {
                ActivationLayer.Notify(Commands.Show);
                InputLayer.Notify(Commands.Hide);
                return;
            }
        }
    }
}

public class InputLayer : LayerColleague
{
    Button BackButton;
    /// <summary>
    /// Registers Back on the button's click, so pressing it asks the mediator to switch back to the
    /// activation layer.
    /// </summary>
    public InputLayer(LayerMediator Mediator, GameObject Layer, Button BackButton) : base(Mediator, Layer)
    {
        this.BackButton = BackButton;
        this.BackButton.onClick.AddListener(Back);
    }

    void Back()
    {
        Send(Action.ChangeLayer);
    }

    /// <summary>
    /// Hide and Show map to SetActive false and true; any other message is ignored.
    /// </summary>
    public override void Notify(string message)
    {
        if(message ==Commands.Hide)
        {
            Layer.SetActive(false);
            return;
        }
        if(message == Commands.Show)
        {
            Layer.SetActive(true);
        }
    }
}

public class ActivationLayer : LayerColleague
{
    Button EnterCodeButton,RestoreButton,BuyButton;
    public ActivationLayer(LayerMediator Mediator, GameObject Layer, Button enterCodeButton,Button restoreButton,Button buyButton) : base(Mediator,Layer)
    {
        EnterCodeButton = enterCodeButton;
        RestoreButton = restoreButton;
        BuyButton = buyButton;

        EnterCodeButton.onClick.AddListener(EnterCodeButtonClick);
    }
    public override void Notify(string message)
    {
        if(message == Commands.Hide)
        {
            Layer.SetActive(false);
            return;
        }
        if(message == Commands.Show)
        {
            Layer.SetActive(true);
        }
    }

    void EnterCodeButtonClick()
    {
        Send(Action.ChangeLayer);
    }
}
