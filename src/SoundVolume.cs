/*
 * Serializable sound settings: a mute flag plus BGM and SE levels from 0 to 1, which Init resets
 * to 0.5 and unmuted.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class SoundVolume
{
	public bool Mute;
	[Range (0, 1)] public float BGM = 0.5f;
	[Range (0, 1)] public float SE = 0.5f;

    public SoundVolume(){
	}

    public void Init()
    {
		BGM = 0.5f;
		SE = 0.5f;
		Mute = false;
	}
}
