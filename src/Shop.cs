/*
 * Init must run before onStart, which shows the product's price and wires the buy and restore
 * buttons. Both results go to OnResult, which activates the app through LoginControl when paid and
 * otherwise only logs. Each onStart call adds another listener to each button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    private const string ProductId = "full_version";

    private Button buyButton, restoreButton;
    private Text price;

    public void Init(Button buy, Button restore, Text price)
    {
        buyButton = buy;
        restoreButton = restore;
        this.price = price;
    }

    public void onStart()
    {
        price.text = AppStore.GetPrice(ProductId);
        buyButton.onClick.AddListener(() => AppStore.Purchase(ProductId, OnResult));
        restoreButton.onClick.AddListener(() => AppStore.Restore(OnResult));
    }

    void OnResult(bool paid)
    {
        if (paid)
        {
            LoginControl.Activate();
        }
        else
        {
            Debug.Log("Not paid: the app stays locked");
        }
    }
}
