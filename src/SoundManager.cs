/*
 * Plays music on one AudioSource and effects on two others, from a single instance kept across
 * scene loads. Awake keeps the first instance and destroys the GameObject of any later one. The
 * sharedInstance getter also finds one in the scene if it is used before any Awake. The kept
 * instance sets volumes and starts the theme in Start. isPlayingTheme lets repeated PlayTheme
 * calls keep the track running instead of restarting it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    
    public bool disableMusic;

    public static SoundManager sharedInstance
    {
        get
        {
            if (_instance == null)
            {
                // If no SoundManager exists in the scene this is null, and the next line throws.
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    static SoundManager _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != _instance)
                Destroy(gameObject);
        }
    }

    public void Start()
    {
        // Only the kept instance sets the volumes and starts music.
        if (this == _instance)
        {
            source.volume = 0.7f;
            soundEffectsSource.volume = 1f;
            PlayTheme();
        }
    }

    public AudioClip themeMusic;
    public AudioClip battleMusic;
    public AudioSource source;
    public AudioSource soundEffectsSource;
    public AudioSource soundEffectsSourceSecondary;

    public AudioClip longCastSound;
    public AudioClip castDoneSound;
    public AudioClip aoe1sound;
    public AudioClip aoe2sound;

    public AudioClip fanfareWinSound;
    public AudioClip fanfareLoseSound;

    bool isPlayingTheme;

    public void PlayTheme()
    {
        if (isPlayingTheme) return;
        if (disableMusic) return;

        isPlayingTheme = true;

        source.Stop();
        source.clip = themeMusic;
        source.loop = true;
        source.Play();
    }

    public void PlayCombat()
    {
        // Both effect sources stop even when music is disabled. Clearing isPlayingTheme lets the
        // next PlayTheme switch back to the theme.
        soundEffectsSource.Stop();
        soundEffectsSourceSecondary.Stop();

        if (disableMusic) return;

        isPlayingTheme = false;
        
        source.Stop();
        source.clip = battleMusic;
        source.loop = true;
        source.Play();
    }

    public void StartCastSound()
    {
        soundEffectsSource.clip = longCastSound;
        soundEffectsSource.Play();
    }

    public void EndCastSound()
    {
        soundEffectsSource.Stop();
    }

    public void PlayEndCastSound()
    {
        // Uses the secondary source so this sound can overlap the long cast clip playing on the
        // primary effects source.
        soundEffectsSourceSecondary.clip = castDoneSound;
        soundEffectsSourceSecondary.Play();
    }

    public void PlayVictoryFanfare()
    {
        // Fanfares play once on the music source and leave isPlayingTheme unchanged.
        source.Stop();
        source.clip = fanfareWinSound;
        source.loop = false;
        source.Play();
    }

    public void PlayLosingFanfare()
    {
        source.Stop();
        source.clip = fanfareLoseSound;
        source.loop = false;
        source.Play();
    }

    public void PlayAoeSound() // AOE player cast
    {
        soundEffectsSourceSecondary.clip = aoe2sound;
        soundEffectsSourceSecondary.Play();
    }

    public void EndAoeSound()
    {
        soundEffectsSourceSecondary.Stop();
    }
}
