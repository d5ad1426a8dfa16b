/*
 * Serializable name-and-URL pair for one sound; JsonUtility fills it from the JSON keys "Name" and
 * "Url".
 */
using System;
using UnityEngine;

[Serializable]
public class SoundInfo
{
    public string Name;
    public string Url;
}
