/*
 * Message element: Open(message) fills the text and then opens through ElementInfo; Awake also
 * stores the static instance.
 */
using UnityEngine.UI;

public class MessageBox : ElementInfo
{
    public static MessageBox instance;

    public Text MessageText;

    public override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public void Open(string message)
    {
        MessageText.text = message;
        Open();
    }
}
