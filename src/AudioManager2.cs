using UnityEngine;

/// <summary>
/// Second singleton sound player for shot sounds, kept across scene loads like AudioManager; each
/// clip plays as a one-shot on the AudioSource taken from this object.
/// </summary>
public class AudioManager2 : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip 豌豆Sound;
    [SerializeField]
    private AudioClip 大喷菇Sound;
    public static AudioManager2 Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance and persists across scenes; a later copy destroys
    /// itself.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Each Play method returns quietly when the source or its clip is unassigned.
    /// </summary>
    public void Play豌豆Sound()
    {
        if (audioSource != null && 豌豆Sound != null)
        {
            audioSource.PlayOneShot(豌豆Sound);
        }
    }
    public void Play大喷菇Sound()
    {
        if (audioSource != null && 大喷菇Sound != null)
        {
            audioSource.PlayOneShot(大喷菇Sound);
        }
    }
}
