using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;

public class AudioDownload : IFetchData<AudioClip>
{
    protected readonly string URL;
    protected AudioType audioType;

    public AudioDownload(string URL)
    {
        this.URL = "https://" + URL;
        audioType = GetAudioType();
    }


    /// <summary>
    /// Every download in this hierarchy decodes as OGG Vorbis.
    /// </summary>
    public static AudioType GetAudioType()
    {
        return AudioType.OGGVORBIS;
    }

    public virtual IEnumerator GetData(Action<AudioClip> Callback)
    {
        throw new NotSupportedException();
    }

    public virtual IEnumerator GetBytes(Action<byte[]> Callback)
    {
        throw new NotSupportedException();
    }
}
