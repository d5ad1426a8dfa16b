/*
 * Polls the screen size on each Update and raises the static OnResolutionChanged once per change.
 * Awake records the starting size, so no event fires at start.
 */
using System;
using UnityEngine;

public class ResizeWindow : MonoBehaviour
{
    public static event Action OnResolutionChanged;

    private int width, height;

    void Awake()
    {
        width = Screen.width;
        height = Screen.height;
    }

    void Update()
    {
        if (Screen.width != width || Screen.height != height)
        {
            width = Screen.width;
            height = Screen.height;
            OnResolutionChanged?.Invoke();
        }
    }
}
