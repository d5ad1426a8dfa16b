/*
 * Posts the locally stored sound list and an audio type of "OGG" to URL. It passes the response
 * text to Callback, or ErrorAnswer on a network or HTTP error, so Callback runs once the request
 * finishes either way. GetBytes is not supported.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System;

public class SoundListDownloader : IFetchData<string>
{
    /// <summary>
    /// Public so SoundReciever can tell an error reply from a list.
    /// </summary>
    public const string ErrorAnswer = "Server error. Try again later.";
    private readonly string AudioListPrefsKey;
    private readonly string URL;

    public SoundListDownloader(string AudioListKey, string URL)
    {
        AudioListPrefsKey = AudioListKey;
        this.URL = URL;
    }

    public IEnumerator GetData(Action<string> Callback)
    {
        // Http post method sending request

        List<IMultipartFormSection> myForm = new List<IMultipartFormSection>();

        var ConvertAudioType = "OGG";

        var CurrentList = GetAudioList(AudioListPrefsKey);

        var Value = "";

        myForm.Add(new MultipartFormDataSection("list", CurrentList));
        myForm.Add(new MultipartFormDataSection("audio_type", ConvertAudioType));

        UnityWebRequest www = UnityWebRequest.Post(URL, myForm);

        yield return www.SendWebRequest();

        // Error checking
        if (www.isNetworkError || www.isHttpError)
        {
            Value = ErrorAnswer;
        }
        else
        {
            Value = www.downloadHandler.text;
        }

        Callback(Value);
    }

    public IEnumerator GetBytes(Action<byte[]> Callback)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// A missing or empty stored list is sent as "0". Otherwise the stored text is sent with "s"
    /// appended, e.g. "abc" becomes "abcs".
    /// </summary>
    private string GetAudioList(string AudioKey)
    {
        var result = PlayerPrefs.GetString(AudioKey);
        if (string.IsNullOrEmpty(result))
        {
            return "0";
        }
        return result + "s";
    }
}
