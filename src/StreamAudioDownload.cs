/*
 * Fetches audio from the HTTPS URL in two ways. GetData streams: it starts the request, waits
 * frame by frame until 10% has arrived or the request ends, then hands over the clip, which keeps
 * filling as more data arrives. GetBytes waits for the full download without streaming and passes
 * the handler's raw data.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;

public class StreamAudioDownload : AudioDownload
{
    AudioSource audioSource;

    public StreamAudioDownload(string URL,AudioSource audioSource) : base(URL)
    {
        this.audioSource = audioSource;
    }

    public override IEnumerator GetData(Action<AudioClip> Callback)
    {
        UnityWebRequest file = new UnityWebRequest(URL, "GET");
       
        var Decoder = new DownloadHandlerAudioClip(string.Empty, audioType);
        Decoder.streamAudio = true;
        file.downloadHandler = Decoder;
        file.SendWebRequest();

        while (file.downloadProgress < 0.1f && !file.isDone)
            yield return 0;

        Callback(Decoder.audioClip);

        yield return 0;
    }

    public override IEnumerator GetBytes(Action<byte[]> Callback)
    {
        UnityWebRequest file = new UnityWebRequest(URL, "GET");

        var Decoder = new DownloadHandlerAudioClip(string.Empty, audioType);
        Decoder.streamAudio = false;
        file.downloadHandler = Decoder;
        file.SendWebRequest();

        while (!file.isDone)
            yield return 0;
        
        byte[] bytes = Decoder.data;

        Callback(bytes);

        yield return 0;
    }


}
