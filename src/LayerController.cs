/*
 * On Start, an already activated app goes straight to the main scene. Otherwise it builds the
 * layer mediator and both layers, links them, and adds a Shop wired to the buy and restore buttons
 * and the price text, then starts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayerController : MonoBehaviour
{
    [SerializeField] GameObject InputLayer, ActivationLayer;
    [SerializeField] Button BackButton, RestoreButton, BuyButton, EnterCodeButton;
    InputLayersController inputLayersController;
    Shop shop;

    [SerializeField] Text BuyPrice;
    void Start()
    {
        if (LoginControl.CheckActivate()) 
        {
            LoginControl.LoadAppScene();
            return;
        }
        inputLayersController = new InputLayersController();

        InputLayer inputLayer = new InputLayer(inputLayersController, InputLayer, BackButton);
        ActivationLayer activationLayer = new ActivationLayer(inputLayersController, ActivationLayer,
            EnterCodeButton, RestoreButton, BuyButton);

        // The mediator is linked to the layers only after both exist, because each layer's
        // constructor needs the mediator.
        inputLayersController.ActivationLayer = activationLayer;
        inputLayersController.InputLayer = inputLayer;


        shop = gameObject.AddComponent<Shop>();
        shop.Init(BuyButton, RestoreButton, BuyPrice);
        shop.onStart();
    }
}
