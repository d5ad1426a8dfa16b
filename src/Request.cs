/*
 * Sends the activation code typed in the input field to the activation server and activates the
 * app when the reply matches exactly. SendCode rejects an empty field and allows one request at a
 * time through the request field, which SendRequest clears when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Request : MonoBehaviour
{
    public InputField text;
    public Text errorText;
    const string url = "https://activation.example/cmsgames/Access.php";
    private Coroutine request;
    const string AcceptResponse = "Code Accept";

    public void SendCode()
    {
        if (string.IsNullOrEmpty(text.text))
        {
            errorText.text = "Enter code";
        }
        else if (request == null)
        {
            request = StartCoroutine(SendRequest());
        }
        else
        {
            Debug.Log("coroutine in work");
        }
    }

    IEnumerator SendRequest()
    {
        // Http post method sending request
        List<IMultipartFormSection> myForm = new List<IMultipartFormSection>
        {
            new MultipartFormDataSection("code", text.text)
        };

        // The code is sent as the multipart form field "code". A network or HTTP error, a
        // non-matching body and the exact "Code Accept" body each set a different errorText. Only
        // the accepted case calls LoginControl.Activate, which stores the flag and loads the main
        // scene.
        UnityWebRequest www = UnityWebRequest.Post(url, myForm);

        Debug.Log("Sending activation code request");
        yield return www.SendWebRequest();
        Debug.Log("Request sent, answer recieved");

        // Error checking
        if (www.isNetworkError || www.isHttpError)
        {
            errorText.text = "Connection Error. Please, try again";
        }
        else if (www.downloadHandler.text == AcceptResponse)
        {
            errorText.text = "Login correct";
            LoginControl.Activate();
        }
        else
        {
            errorText.text = "Invalid login or password";
        }

        request = null;
    }


}
