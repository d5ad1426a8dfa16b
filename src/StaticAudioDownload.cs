/*
 * Downloads a whole audio file from the HTTPS URL and decodes it into an AudioClip for Callback.
 * On a network error it logs the error and does not call Callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;

public class StaticAudioDownload : AudioDownload
{
    public StaticAudioDownload(string URL) : base(URL)
    {
    }
    public override IEnumerator GetData(Action<AudioClip> Callback)
    {
        Debug.Log(URL);
        Debug.Log(audioType);
        var music = UnityWebRequestMultimedia.GetAudioClip(URL, audioType);

        yield return music.SendWebRequest();

        if (music.isNetworkError)
        {
            Debug.Log(music.error);
        }
        else
        {
            var clip = DownloadHandlerAudioClip.GetContent(music);

            Callback(clip);
        }

    }
}
