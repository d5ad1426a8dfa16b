/*
 * Serializable wrapper whose Sounds array JsonUtility fills from a JSON object with a "Sounds"
 * key.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundInfos
{
    public SoundInfo[] Sounds;
}
