/*
 * Plays one-shot sound effects through the single AudioSource on this object, with one public
 * method per clip that other scripts reach through the static Instance. Awake keeps the first
 * instance alive across scene loads and destroys any later copy. Each public method checks that
 * both the source and its clip are assigned, and does nothing if either is missing. PlaySound adds
 * a per-clip rate limit using lastPlayedTimes and minInterval. The public methods call PlayOneShot
 * directly, without that limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip flySound;  // Reference to the audio clip to be played
    [SerializeField]
    private AudioClip GrowSound;// Reference to the audio clip to be played
    [SerializeField]
    private AudioClip CardSound;
    [SerializeField]
    private AudioClip StartSound;
    [SerializeField]
    private AudioClip ShovelSound;
    [SerializeField]
    private AudioClip Bomb0Sound;
    [SerializeField]
    private AudioClip BombSound;
    [SerializeField]
    private AudioClip CarSound;
    [SerializeField]
    private AudioClip EatSound;
    [SerializeField]
    private AudioClip lawnmowerSound;
    [SerializeField]
    private AudioClip bowling;
    [SerializeField]
    private AudioClip fire;
    [SerializeField]
    private AudioClip fire1;
    [SerializeField]
    private AudioClip throw1;
    [SerializeField]
    private AudioClip throw2;
    [SerializeField]
    private AudioClip Icoming;
    [SerializeField]
    private AudioClip win;
    [SerializeField]
    private AudioClip Bonk;
    [SerializeField]
    private AudioClip Car;
    [SerializeField]
    private AudioClip Car2;
    [SerializeField]
    private AudioClip boing;
    [SerializeField]
    private AudioClip pop;
    [SerializeField]
    private AudioClip pop2;
    [SerializeField]
    private AudioClip AAA;
    /// <summary>
    /// Time.time of each clip's last play through PlaySound; a clip not yet in the dictionary
    /// passes the interval check.
    /// </summary>
    private Dictionary<AudioClip, float> lastPlayedTimes = new Dictionary<AudioClip, float>();
    /// <summary>
    /// Seconds that must pass between two plays of the same clip in PlaySound.
    /// </summary>
    private float minInterval = 0.1f;
    /// <summary>
    /// Set in Awake by the first AudioManager to wake and null before that, so a call such as
    /// AudioManager.Instance.PlayFlySound() made earlier throws NullReferenceException.
    /// </summary>
    public static AudioManager Instance { get; private set; }


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
            // duplicate.
            Destroy(gameObject);
        }

        audioSource = GetComponent<AudioSource>();
    }

    private void PlaySound(AudioClip clip, float volumeScale = 1f)
    {
        if (audioSource == null || clip == null)
        {
            return;
        }

        // Example with minInterval 0.1: a play at Time.time 1.00 records 1.00, a call at 1.05
        // gives 0.05 and is skipped, and a call at 1.12 gives 0.12 and plays.
        if (!lastPlayedTimes.ContainsKey(clip) || Time.time - lastPlayedTimes[clip] >= minInterval)
        {
            audioSource.PlayOneShot(clip, volumeScale);
            // The time is recorded only when the clip actually plays, so skipped calls do not push
            // the window forward.
            lastPlayedTimes[clip] = Time.time;
        }
    }

    public void PlayFlySound()
    {
        if (audioSource != null && flySound != null)
        {
            audioSource.PlayOneShot(flySound);
        }
    }
    public void PlayGrowSound()
    {
        if (audioSource != null && GrowSound != null)
        {
            audioSource.PlayOneShot(GrowSound);
        }
    }
    public void PlayCardSound()
    {
        if (audioSource != null && CardSound != null)
        {
            audioSource.PlayOneShot(CardSound);
        }
    }
    public void PlayStartSound()
    {
        if (audioSource != null && StartSound != null)
        {
            audioSource.PlayOneShot(StartSound);
        }
    }
    public void PlayShovelSound()
    {
        if (audioSource != null && ShovelSound != null)
        {
            audioSource.PlayOneShot(ShovelSound);
        }
    }
    public void PlayCarSound()
    {
        if (audioSource != null && CarSound != null)
        {
            audioSource.PlayOneShot(CarSound);
        }
    }
    /// <summary>
    /// BombSound is shared with PlayBombSound1, which plays the same clip at 0.5 instead of 0.3.
    /// </summary>
    public void PlayBombSound()
    {
        if (audioSource != null && BombSound != null)
        {
            audioSource.PlayOneShot(BombSound, 0.3f);
        }
    }
    /// <summary>
    /// volumeScale multiplies the source volume, so 1.5 plays this clip above the source's own
    /// level; the same holds for 1.2 and 1.4 below.
    /// </summary>
    public void PlayBombSound0()
    {
        if (audioSource != null && Bomb0Sound != null)
        {
            audioSource.PlayOneShot(Bomb0Sound, 1.5f);
        }
    }
    public void PlayBombSound1()
    {
        if (audioSource != null && BombSound != null)
        {
            audioSource.PlayOneShot(BombSound, 0.5f);
        }
    }
    public void PlayEatSound()
    {
        if (audioSource != null && EatSound != null)
        {
            audioSource.PlayOneShot(EatSound, 0.4f);
        }
    }
    public void PlaylawnmowerSound()
    {
        if (audioSource != null && lawnmowerSound != null)
        {
            audioSource.PlayOneShot(lawnmowerSound);
        }
    }
    public void PlaybowlingSound()
    {
        if (audioSource != null && bowling != null)
        {
            audioSource.PlayOneShot(bowling, 1.2f);
        }
    }
    public void PlayfireSound()
    {
        if (audioSource != null && fire != null)
        {
            audioSource.PlayOneShot(fire);
        }
    }
    public void Playfire1Sound()
    {
        if (audioSource != null && fire1 != null)
        {
            audioSource.PlayOneShot(fire1);
        }
    }
    public void Playthrow1Sound()
    {
        if (audioSource != null && throw1 != null)
        {
            audioSource.PlayOneShot(throw1);
        }
    }
    public void Playthrow2Sound()
    {
        if (audioSource != null && throw2 != null)
        {
            audioSource.PlayOneShot(throw2);
        }
    }
    public void PlayIcomingSound()
    {
        if (audioSource != null && Icoming != null)
        {
            audioSource.PlayOneShot(Icoming);
        }
    }
    public void PlayWinSound()
    {
        if (audioSource != null && win != null)
        {
            audioSource.PlayOneShot(win);
        }
    }
    public void PlayBonkSound()
    {
        if (audioSource != null && Bonk != null)
        {
            audioSource.PlayOneShot(Bonk);
        }
    }
    /// <summary>
    /// Differs from PlayCarSound only by letter case, and plays the separate Car field at 0.4
    /// instead of CarSound.
    /// </summary>
    public void PlaycarSound()
    {
        if (audioSource != null && Car != null)
        {
            audioSource.PlayOneShot(Car, 0.4f);
        }
    }
    /// <summary>
    /// Plays the clip stored in the Car2 field.
    /// </summary>
    public void PlayZombie8Sound()
    {
        if (audioSource != null && Car2 != null)
        {
            audioSource.PlayOneShot(Car2);
        }
    }
    public void PlayboingSound()
    {
        if (audioSource != null && boing != null)
        {
            audioSource.PlayOneShot(boing);
        }
    }
    public void PlaypopSound()
    {
        if (audioSource != null && pop != null)
        {
            audioSource.PlayOneShot(pop);
        }
    }
    public void Playpop2Sound()
    {
        if (audioSource != null && pop2 != null)
        {
            audioSource.PlayOneShot(pop2);
        }
    }
    public void PlayAAASound()
    {
        if (audioSource != null && AAA != null)
        {
            audioSource.PlayOneShot(AAA,1.4f);
        }
    }
}
