// Stand-in for the Audio Toolkit (AudioController, AudioObject, AudioCategory): no sound is made; it keeps the current music and every played id.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
    public string audioID;

    public AudioObject(string id)
    {
        audioID = id;
    }

    // No sound, so there is no volume to ramp.
    public void FadeIn(float fadeInTime)
    {
    }

    // The music is over once it fades out.
    public void FadeOut(float fadeOutTime)
    {
        if (AudioController.GetCurrentMusic() == this) AudioController.StopMusic();
    }
}

public class AudioCategory
{
    public float Volume = 1f;
}

public static class AudioController
{
    // Every id played (sounds and music), in order, for a test or the example to read.
    public static readonly List<string> Played = new List<string>();

    static AudioObject music;
    static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

    public static AudioObject Play(string audioID)
    {
        Played.Add(audioID);
        Debug.Log("Audio: play " + audioID);
        return new AudioObject(audioID);
    }

    public static AudioObject PlayMusic(string audioID)
    {
        Played.Add(audioID);
        Debug.Log("Audio: music " + audioID);
        music = new AudioObject(audioID);
        return music;
    }

    public static AudioObject GetCurrentMusic()
    {
        return music;
    }

    public static void StopMusic()
    {
        music = null;
    }

    public static AudioCategory GetCategory(string name)
    {
        if (!categories.ContainsKey(name)) categories[name] = new AudioCategory();
        return categories[name];
    }
}
