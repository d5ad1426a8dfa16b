/*
 * Drives one track's row in the player UI: a play/pause button, a loop toggle and a volume slider
 * over two AudioSources. isCurrentAudioSource picks the active source, while volume changes apply
 * to both. Play and pause are reported to PlayerWidget before the local source changes, and Update
 * pauses the row once the clip reaches its end. While Fade is set, Update ramps the volume up over
 * the first 7 seconds of the clip and down over the last 7. Launch connects the slider to
 * ChangeVolume and assigns the current clip.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;



public class PlayElement : MonoBehaviour
{
    public AudioSource audioSource1, audioSource2;

    public AudioSource audioSource
    {
        get
        {
            if (isCurrentAudioSource)
            {
                return audioSource1;
            }
            return audioSource2;
        }
    }

    public AudioSource otherAudioSource
    {
        get
        {
            if (isCurrentAudioSource)
            {
                return audioSource2;
            }
            return audioSource1;
        }
    }


    private AudioClip sound;
    private const float VolumeFloatTime = 7f;

    public string TAG;

    public Text description;

    public Button playButton, loopButton;

    public Slider slider;

    [SerializeField] private Text text;



    public Coroutine VolumeCoroutine;


    public bool isCurrentAudioSource = true;

    private bool Fade;

    /// <summary>
    /// Setting Sound assigns the clip only to whichever source is current at that moment.
    /// </summary>
    public AudioClip Sound
    {
        get { return sound; }
        set
        {
            sound = value;
            audioSource.clip = sound;
        }
    }

    public string Title
    {
        get { return text.text; }
        set { text.text = value; }
    }

    public string Description
    {
        get { return description.text; }
        set { description.text = value; }
    }

    private void Awake()
    {
        playButton.onClick.AddListener(PlayHandler);
        loopButton.onClick.AddListener(LoopHandler);
    }

    public void Launch()
    {
        slider.onValueChanged.AddListener(ChangeVolume);
        audioSource.clip = sound;
    }

    public virtual void PlayHandler()
    {
        Debug.Log("Is playing: " + GetIsPlaying());
        if (GetIsPlaying())
        {
            Debug.Log("Pausing");
            Pause();
        }
        else
        {
            Debug.Log("Playing");
            Play();
        }
    }

    protected virtual bool GetIsPlaying()
    {
        return audioSource.isPlaying;
    }

    protected virtual void Play()
    {
        PlayerWidget.sharedInstance.OnElementPlay(this);
        showPlay();
    }

    protected virtual void Pause()
    {
        PlayerWidget.sharedInstance.OnElementPause(this);
        showPause();
    }

    public void showPlay()
    {
        audioSource.volume = slider.value;
        otherAudioSource.volume = slider.value;
        audioSource.Play();
        ChangeSprite(playButton.image, AudioControl.sharedInstance.pauseSprite);
        Debug.Log("Sprite changed to Pause sprite");
    }

    public void showPause()
    {
        Debug.Log("Not overrided");
        audioSource.Pause();
        ChangeSprite(playButton.image, AudioControl.sharedInstance.playSprite);
        Debug.Log("Sprite changed to Play sprite");
    }

    /// <summary>
    /// Turning loop on chooses when fading starts. It starts at once (moment true) if the source is
    /// stopped at its very start or within 0.1 s of its end; otherwise it starts after FadeSwitch
    /// waits. Turning loop off stops fading at once and resets both volumes to the slider value,
    /// because the fade may have left them lower.
    /// </summary>
    public virtual void LoopHandler()
    {
        if (VolumeCoroutine != null)
            StopCoroutine(VolumeCoroutine);

        audioSource.loop = !audioSource.loop;

        Debug.Log("audioSource.loop: " + audioSource.loop);

        bool switcher;
        bool moment;

        if (audioSource.loop)
        {

            if (audioSource.isPlaying)
            {
                moment = false;
            }
            else if (audioSource.time <= 0.01f || audioSource.clip.length - audioSource.time <= 0.1f)
            {
                moment = true;
            }
            else
                moment = false;

            switcher = true;

            ChangeSprite(loopButton.image, AudioControl.sharedInstance.loopOnSprite);
        }
        else
        {
            switcher = false;
            moment = true;
            audioSource.volume = slider.value;
            otherAudioSource.volume = slider.value;
            ChangeSprite(loopButton.image, AudioControl.sharedInstance.loopOffSprite);
        }


        
        StartCoroutine(FadeSwitch(switcher, moment));
    }


    public void ChangeSprite(Image image, Sprite sprite)
    {
        image.sprite = sprite;
    }

    public void ChangeColor(Image image, Color color)
    {
        image.color = color;
    }

    public void ChangeVolume(float val)
    {
        PlayerWidget.sharedInstance.OnElementVolumeChanged(this, val);
        audioSource.volume = val;
        otherAudioSource.volume = val;
    }

    private IEnumerator FadeSwitch(bool Switch, bool Moment)
    {
        // When fading must wait, this checks each frame until the play position is outside both
        // 7-second edge windows, so the ramp never starts partway and makes the volume jump. On a
        // 60 s clip it waits while time is below 7 or above 53.
        if (Switch && !Moment)
        {
            while (Mathf.Abs(audioSource.time - audioSource.clip.length) < VolumeFloatTime
                   || audioSource.time < VolumeFloatTime)
            {
                yield return new WaitForEndOfFrame();
            }

            Fade = Switch;
            yield break;
        }

        Fade = Switch;
    }

    private void Update()
    {
        // CheckPlay returns true when a clip that is not looping, or is looping but stopped, has
        // reached its end. Pause then reports to PlayerWidget and resets the button sprite.
        if (CheckPlay())
        {
            if (audioSource.clip != null)
                Pause();
            else
            {
                Debug.Log("audioSource.clip is null");
            }
        }


        if (Fade)
        {
            // Fade-in example: with the slider at 0.8 and time at 3.5 s, val = Lerp(0, 0.8, 0.5) =
            // 0.4. Fade-out mirrors this using the time left, so on a 60 s clip at 56.5 s the
            // volume is also 0.4. The slider value stays the peak.
            if (Mathf.Abs(audioSource.time) < VolumeFloatTime)
            {
                float val = Mathf.Lerp(0, slider.value, Mathf.Clamp01(audioSource.time / VolumeFloatTime));
                audioSource.volume = val;
                otherAudioSource.volume = val;
            }
            else if (Mathf.Abs(audioSource.time - audioSource.clip.length) < VolumeFloatTime)
            {
                float val = Mathf.Lerp(0, slider.value, Mathf.Clamp01((audioSource.clip.length - audioSource.time) /
                                                                      VolumeFloatTime));
                audioSource.volume = val;
                otherAudioSource.volume = val;
            }
        }
    }

    protected virtual bool CheckPlay()
    {
        if (audioSource.clip == null)
        {
            return false;
        }

        if (audioSource.loop && audioSource.isPlaying)
        {
            return false;
        }

        // End test: on a 60 s clip, any time above 59.99 s, or exactly 60, counts as finished.
        return audioSource.time > audioSource.clip.length - 0.01f || audioSource.time == audioSource.clip.length;
    }
}
