/*
 * Serializable save record: three integer slots and two volumes that default to 1.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveFile
{
    [Header("Other")]
    public int Data1;
    public int Data2;
    public int Data3;

    [Header("AudioSystem")] 
    public float MusicValueNormalize = 1f;
    public float SFXValueNormalize = 1f;
}
