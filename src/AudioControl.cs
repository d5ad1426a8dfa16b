/*
 * Loads the sound list on start and hands each listed sound to the track whose TAG equals its
 * name. Start builds a downloader and a receiver with the same prefs key and runs the receiver's
 * GetData as a coroutine. OnSoundList then starts one clip download per match and, when the clip
 * arrives, sets the track's Sound and calls Launch.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{
    public static AudioControl sharedInstance;

    private const string AudioListPrefsKey = "AudioList";

    public Sprite playSprite, pauseSprite, loopOnSprite, loopOffSprite;

    public string SoundListURL;

    public PlayElement[] Elements;

    void Awake()
    {
        sharedInstance = this;
    }

    void Start()
    {
        var soundListDownloader = new SoundListDownloader(AudioListPrefsKey, SoundListURL);
        var soundReciever = new SoundReciever(soundListDownloader, this, AudioListPrefsKey);
        StartCoroutine(soundReciever.GetData(OnSoundList));
    }

    void OnSoundList(SoundInfos soundInfos)
    {
        // A missing list, or a list without sounds, does nothing; tracks with no matching name
        // stay untouched.
        if (soundInfos == null || soundInfos.Sounds == null)
        {
            return;
        }

        foreach (var soundInfo in soundInfos.Sounds)
        {
            foreach (var element in Elements)
            {
                if (element.TAG == soundInfo.Name)
                {
                    element.Title = soundInfo.Name;
                    StartCoroutine(new StaticAudioDownload(soundInfo.Url).GetData(clip =>
                    {
                        element.Sound = clip;
                        element.Launch();
                    }));
                }
            }
        }
    }
}
