using UnityEngine;

/// <summary>
/// Plays the game's sound effects by name. Kept through scene loads, so one player serves every
/// scene.
/// </summary>
public class GlobalAudioPlayer : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] sfx;
    static GlobalAudioPlayer instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A name that is not in the list is logged and nothing plays.
    /// </summary>
    public static void PlaySFX(string name)
    {
        foreach (AudioClip clip in instance.sfx)
        {
            if (clip.name == name)
            {
                instance.audioSource.PlayOneShot(clip);
                return;
            }
        }
        print("No sound effect named " + name);
    }
}
