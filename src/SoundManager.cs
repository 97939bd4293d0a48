using UnityEngine;

/// <summary>
/// Plays the sound effects through the AudioSource beside it.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioClip levelFinished;

    void Awake()
    {
        Instance = this;
    }

    public void Play_LevelFinished()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = levelFinished;
        audioSource.Play();
    }
}
