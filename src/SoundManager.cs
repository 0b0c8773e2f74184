using UnityEngine;

/// <summary>
/// Plays music and sounds by name. There is no audio device, so it only logs what it plays.
/// </summary>
public static class SoundManager
{
    /// <summary>The looping music, or null.</summary>
    public static string music;

    public static void PlayMusic(string name)
    {
        if (music == name)
        {
            return;
        }
        music = name;
        Debug.Log("Music: " + name + " (loop)");
    }

    public static void PlaySound(string name)
    {
        Debug.Log("Sound: " + name);
    }

    public static void StopSound(string name)
    {
        if (music == name)
        {
            music = null;
        }
        Debug.Log("Stop: " + name);
    }
}
