// Stand-in for the sound manager: there is no audio device here, so a sound prints its clip's name.
using System;
using UnityEngine;

public static class SoundManager {
    public static void PlaySFX(GameObject source, string clipName, bool looping, float delay = 0, float volume = 1) {
        Console.WriteLine("sfx " + clipName);
    }
}
