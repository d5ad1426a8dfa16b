/*
 * Shows the title and volume of the track last reported as playing. Only that track's pause clears
 * the display, and only its volume changes update it; OnElementPlay makes a track current and
 * fills the volume from its slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWidget : MonoBehaviour
{
    public static PlayerWidget sharedInstance;

    public Text Title, Volume;

    private PlayElement current;

    void Awake()
    {
        sharedInstance = this;
    }

    public void OnElementPlay(PlayElement element)
    {
        current = element;
        Title.text = element.Title;
        OnElementVolumeChanged(element, element.slider.value);
    }

    public void OnElementPause(PlayElement element)
    {
        if (element == current)
        {
            current = null;
            Title.text = "";
            Volume.text = "";
        }
    }

    public void OnElementVolumeChanged(PlayElement element, float volume)
    {
        if (element == current)
        {
            // A volume of 0.756 shows as "76%", because the "0" format rounds to a whole number.
            Volume.text = (volume * 100).ToString("0") + "%";
        }
    }
}
