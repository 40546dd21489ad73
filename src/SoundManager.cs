using UnityEngine;

/// <summary>
/// Plays the sound effects, each clip loaded by name from Resources.
/// </summary>
public class SoundManager : SingletonMono<SoundManager>
{
    private AudioSource source;

    public void playEffect(string name)
    {
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        source.PlayOneShot(Resources.Load<AudioClip>(name));
    }
}
