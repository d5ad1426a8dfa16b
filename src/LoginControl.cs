/*
 * Keeps the activation state as a PlayerPrefs string and tracks when a rating request is due.
 * CheckActivate compares the stored value with "Yes", and Activate stores that value and loads the
 * main scene. DebugDisable overwrites it with a space, so CheckActivate then returns false.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

public static class LoginControl
{
    private const string PrefsProperty = "CodeActivated";
    private const string PrefsPropertyAccept = "Yes";

    


    const int TIME_ELAPSED_SINCE_START = 7200; // 2 hours
    const int TIME_ELAPSED_SINCE_LAST_RATING = 86400; // 1 day




    public static bool CheckActivate()
    {
        return PlayerPrefs.GetString(PrefsProperty) == PrefsPropertyAccept;
    }

    public static void LoadAppScene()
    {
        SceneManager.LoadScene(Scenes.MainScene, LoadSceneMode.Single);
    }

    /// <summary>
    /// Times are whole seconds since the Unix epoch. The first call only records FirstStart. Later
    /// calls act once more than 7200 s have passed since FirstStart and, if LastRequest is set, at
    /// least 86400 s since LastRequest; they then record a new LastRequest. Example: with first
    /// start at 1000000, a call at 1008000 records LastRequest, and a call at 1050000 returns early
    /// because 42000 &lt; 86400.
    /// </summary>
    public static void AskRating()
    {
        var epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int seconds = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;
        if (PlayerPrefs.HasKey("FirstStart"))
        {
            int timeElapsedSinceStart = seconds - PlayerPrefs.GetInt("FirstStart");
            Debug.Log($"Time Elapsed since first start: {timeElapsedSinceStart} sec");
            if (timeElapsedSinceStart > TIME_ELAPSED_SINCE_START)
            {
                //time elapsed since first start > 2 hours
                if (PlayerPrefs.HasKey("LastRequest"))
                {
                    int timeElapsedSinceLastRating = seconds - PlayerPrefs.GetInt("LastRequest");
                    if (timeElapsedSinceLastRating < TIME_ELAPSED_SINCE_LAST_RATING)
                    {
                        //time elapsed since last rating < 1 day
                        return;
                    }
                }
                
                PlayerPrefs.SetInt("LastRequest", seconds);
                Debug.Log("Showing rating");
            }
        }
        else
        {
            PlayerPrefs.SetInt("FirstStart", seconds);
        }
    }

    public static void Activate()
    {
        PlayerPrefs.SetString(PrefsProperty, PrefsPropertyAccept);
        LoadAppScene();
    }

    public static void DebugDisable()
    {
        PlayerPrefs.SetString(PrefsProperty, " ");
    }
}
