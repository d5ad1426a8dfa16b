/*
 * Panel version of ElementInfo that takes its title from the first child Text. On the first Open
 * of any alert-enabled panel it shows a load-time notice; the flag is static, so all panels share
 * it. It then opens and activates the Navigation menu group.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInfo : ElementInfo
{
    public Text PanelTitle;
    private static bool alertShown = false;

    public bool showAlertText = false;

    public override void Awake()
    {
        base.Awake();
        PanelTitle = GetComponentInChildren<Text>();
    }

    public override void Open()
    {
        if (alertShown == false && showAlertText)
        {
            MessageBox.instance.Open("Please allow up to 20 seconds for each track to load");
            alertShown = true;
        }
        base.Open();
        Navigation.sharedInstance.MenuGroup.SetActive(true);

    }
}
