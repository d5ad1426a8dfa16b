/*
 * Turns the server's sound list into SoundInfos. The list downloader runs on MasterMonoBehaviour,
 * since this class cannot start coroutines itself. Any reply other than "UpToDate" or the error
 * text is stored under PlayerPrefsName, and then whatever is stored gets parsed, so up-to-date and
 * failed requests reuse the saved list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundReciever : IFetchData<SoundInfos>
{
    const string UptodateAnswer = "UpToDate";
    private readonly string PlayerPrefsName;
    private IFetchData<string> soundListDownloader;
    private MonoBehaviour MasterMonoBehaviour;

    public SoundReciever(IFetchData<string> soundListDownloader, MonoBehaviour MasterMonoBehaviour, string PlayerPrefsName)
    {
        this.soundListDownloader = soundListDownloader;
        this.MasterMonoBehaviour = MasterMonoBehaviour;
        this.PlayerPrefsName = PlayerPrefsName;
    }

    public IEnumerator GetData(Action<SoundInfos> Callback)
    {
        string Result = "";
        yield return MasterMonoBehaviour.StartCoroutine(soundListDownloader.GetData((string result) => 
        {
            Result = result;
        }));
        SoundInfos soundInfos = null;

        if (Result != UptodateAnswer && Result != SoundListDownloader.ErrorAnswer)
        { 
            PlayerPrefs.SetString(PlayerPrefsName, Result);
        }

        // The stored text becomes the value of a Sounds key to match SoundInfos, e.g.
        // [{"Name":"a","Url":"b"}] becomes {"Sounds":[{"Name":"a","Url":"b"}]}. If parsing throws,
        // a message box shows the reply and Callback gets null.
        var Answer = "{\"Sounds\":" + PlayerPrefs.GetString(PlayerPrefsName) + "}";

        try
        {
            soundInfos = JsonUtility.FromJson<SoundInfos>(Answer);
        }
        catch (Exception)
        {
            MessageBox.instance.Open(Result +"\nExtra Sounds will not be downloaded");
        }

        Debug.Log(Result);
        Callback(soundInfos);
    }

    public IEnumerator GetBytes(Action<byte[]> Callback)
    {
        throw new NotSupportedException();
    }
}
