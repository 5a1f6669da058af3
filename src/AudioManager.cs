using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio manager.
/// </summary>
public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Sound player audio source pool size.
    /// </summary>
    private const int AUDIO_SOURCE_POOL_SIZE = 10;

    /// <summary>
    /// The one shot source.
    /// </summary>
    public AudioSource      OneShotSource;
    /// <summary>
    /// The wind source.
    /// </summary>
    public AudioSource      WindSource;
    /// <summary>
    /// The music source.
    /// </summary>
    public AudioSource      MusicSource;
    /// <summary>
    /// The audio source pool.
    /// </summary>
    public AudioSource[]    AudioSourcePool;

    /// <summary>
    /// The timer beep.
    /// </summary>
    public AudioClip        TimerBeep;
    /// <summary>
    /// The timer buzz.
    /// </summary>
    public AudioClip        TimerBuzz;
    /// <summary>
    /// The timer finish.
    /// </summary>
    public AudioClip        TimerFinish;

    /// <summary>
    /// The step clip 1.
    /// </summary>
    public AudioClip        FootStep1;
    /// <summary>
    /// The step clip 2.
    /// </summary>
    public AudioClip        FootStep2;
    /// <summary>
    /// The step clip 3.
    /// </summary>
    public AudioClip        FootStep3;
    /// <summary>
    /// The step clip 4.
    /// </summary>
    public AudioClip        FootStep4;

    /// <summary>
    /// The pedestrian cry 1.
    /// </summary>
    public AudioClip        PedestrianCry1;
    /// <summary>
    /// The pedestrian cry 2.
    /// </summary>
    public AudioClip        PedestrianCry2;
    /// <summary>
    /// The pedestrian cry 3.
    /// </summary>
    public AudioClip        PedestrianCry3;
    /// <summary>
    /// The pedestrian cry 4.
    /// </summary>
    public AudioClip        PedestrianCry4;
    /// <summary>
    /// The pedestrian cry 5.
    /// </summary>
    public AudioClip        PedestrianCry5;
    /// <summary>
    /// The pedestrian cry 6.
    /// </summary>
    public AudioClip        PedestrianCry6;
    /// <summary>
    /// The pedestrian cry 7.
    /// </summary>
    public AudioClip        PedestrianCry7;

    /// <summary>
    /// The death clip 1.
    /// </summary>
    public AudioClip        Collision1;
    /// <summary>
    /// The death clip 2.
    /// </summary>
    public AudioClip        Collision2;
    /// <summary>
    /// The death clip 3.
    /// </summary>
    public AudioClip        Collision3;
    /// <summary>
    /// The death clip 4.
    /// </summary>
    public AudioClip        Collision4;

    /// <summary>
    /// The whistle.
    /// </summary>
    public AudioClip        Whistle;

    /// <summary>
    /// The button click.
    /// </summary>
    public AudioClip        ButtonClick;

    /// <summary>
    /// The instance.
    /// </summary>
    public static AudioManager Instance;

    public void Start()
    {
        // Instance is set in Start, not Awake, so code running in another object's Awake sees it
        // as null.
        Instance = this;
        SetupAudioSourcePool();
    }

    /// <summary>
    /// Set up multiple AudioSources to play different sound effects where we have multiple per jump.
    /// </summary>
    private void SetupAudioSourcePool()
    {
        // This replaces the public array, so any sources assigned in the Inspector drop out of the
        // pool.
        AudioSourcePool = new AudioSource[AUDIO_SOURCE_POOL_SIZE];

        for (int i = 0; i < AUDIO_SOURCE_POOL_SIZE; i++)
        {
            // All pooled sources sit on this GameObject and share its position.
            var source = gameObject.AddComponent<AudioSource>();
            AudioSourcePool[i] = source;
        }
    }

    /// <summary>
    /// Plaies the music.
    /// </summary>
    public void PlayMusic()
    {
        if(!MusicSource.isPlaying)
        {
            MusicSource.Play();
        }
    }

    /// <summary>
    /// Stops the music.
    /// </summary>
    public void StopMusic()
    {
        MusicSource.Stop();
    }

    /// <summary>
    /// Mutes the background music.
    /// </summary>
    /// <param name="isMute">If set to <c>true</c> is mute.</param>
    public void SetMusicVolume(bool isMute)
    {
        if(isMute)
        {
            MusicSource.volume = 0;
        }
        else
        {
            // Unmuting always restores 0.15, not any earlier volume.
            MusicSource.volume = 0.15f;
        }
    }

    /// <summary>
    /// Mutes all the sound effects.
    /// </summary>
    /// <param name="isMute">If set to <c>true</c> is mute.</param>
    public void SetSFXVolume(bool isMute)
    {
        // Music is left out here because SetMusicVolume controls it separately.
        var audioSources = new List<AudioSource>();

        audioSources.AddRange(AudioSourcePool);
        audioSources.Add(OneShotSource);
        audioSources.Add(WindSource);

        for (int i = 0; i < audioSources.Count; i++)
        {
            if (isMute)
            {
                audioSources[i].volume = 0;
            }
            else
            {
                // Unmuting sets wind to full volume 1 until SetWindVolume next runs. Pooled
                // sources get their own volume again on their next play.
                audioSources[i].volume = 1;
            }
        }
    }

    /// <summary>
    /// Plaies a random pedestrian screem.
    /// </summary>
    public void PlayScream()
    {
        // The integer Random.Range excludes its max, so this picks 1 to 7, one per cry clip.
        int random_num = Random.Range(1, 8);

        switch (random_num)
        {
            case 1:
                // A pitch range of 1 to 1 keeps cries at normal pitch, at volume 0.3.
                PlayClipWithRandomPitch(PedestrianCry1, 0.3f, 1f, 1f);
                break;
            case 2:
                PlayClipWithRandomPitch(PedestrianCry2, 0.3f, 1f, 1f);
                break;
            case 3:
                PlayClipWithRandomPitch(PedestrianCry3, 0.3f, 1f, 1f);
                break;
            case 4:
                PlayClipWithRandomPitch(PedestrianCry4, 0.3f, 1f, 1f);
                break;
            case 5:
                PlayClipWithRandomPitch(PedestrianCry5, 0.3f, 1f, 1f);
                break;
            case 6:
                PlayClipWithRandomPitch(PedestrianCry6, 0.3f, 1f, 1f);
                break;
            case 7:
                PlayClipWithRandomPitch(PedestrianCry7, 0.3f, 1f, 1f);
                break;
        }
    }

    /// <summary>
    /// Plaies a collision with a car.
    /// </summary>
    public void PlayCollision()
    {
        // Picks 1 to 4, one per collision clip.
        int random_num = Random.Range(1, 5);

        switch (random_num)
        {
            case 1:
                PlayOneShot(Collision1);
                break;
            case 2:
                PlayOneShot(Collision2);
                break;
            case 3:
                PlayOneShot(Collision3);
                break;
            case 4:
                PlayOneShot(Collision4);
                break;

        }
    }

    /// <summary>
    /// Plaies the whistle.
    /// </summary>
    public void PlayWhistle()
    {
        PlayOneShot(Whistle);
    }

    /// <summary>
    /// Sets the wind volume based on speed.
    /// </summary>
    /// <param name="windVolume">Wind volume.</param>
    public void SetWindVolume(float windVolume)
    {
        // The speed value is scaled down, e.g. 1.0 becomes 0.35. When muted, the volume is left
        // where SetSFXVolume put it.
        windVolume *= 0.35f;
        if (!CoreController.Instance.UserDataManager.IsSFXMute)
        {
            WindSource.volume = windVolume;
        }
    }

    /// <summary>
    /// Play wind sfx.
    /// </summary>
    public void PlayWind()
    {
        if (!WindSource.isPlaying)
        {
            WindSource.Play();
        }
    }

    /// <summary>
    /// Stop wind sfx.
    /// </summary>
    public void StopWind()
    {
        WindSource.Stop();
    }

    /// <summary>
    /// Gets the audio source from pool.
    /// </summary>
    /// <returns>The audio source from pool.</returns>
    private AudioSource GetAudioSourceFromPool()
    {
        AudioSource source = null;
        // The loop never breaks, so it returns the last idle source, or null when all ten are
        // playing.
        for (int i = 0; i < AudioSourcePool.Length; i++)
        {
            if (!AudioSourcePool[i].isPlaying)
            {
                source = AudioSourcePool[i];
            }
        }

        return source;
    }

    /// <summary>
    /// Plaies the clip with random pitch.
    /// </summary>
    /// <param name="clip">Clip.</param>
    /// <param name="volume">Volume.</param>
    /// <param name="minPitch">Minimum pitch.</param>
    /// <param name="maxPitch">Max pitch.</param>
    public void PlayClipWithRandomPitch(AudioClip clip, float volume = 1, float minPitch = 1, float maxPitch = 1.5f)
    {
        AudioSource source = GetAudioSourceFromPool();
        // When every pooled source is busy, the clip is silently not played.
        if (source != null)
        {
            // The float Random.Range includes both ends. The defaults give a pitch between 1 and
            // 1.5.
            source.pitch = Random.Range(minPitch, maxPitch);
            source.clip = clip;
            // Mute is checked at play time because this assignment overwrites whatever
            // SetSFXVolume set.
            source.volume = CoreController.Instance.UserDataManager.IsSFXMute ? 0 : volume;
            source.Play();
        }
    }

    /// <summary>
    /// Plaies one of four random Foot Step clips with randomized pitch at a low volume.
    /// </summary>
    public void PlayFootStep()
    {
        // Returns before touching the pool, so muted steps never take a source.
        if(CoreController.Instance.UserDataManager.IsSFXMute)
        {
            return;
        }

        int randomNumber = Random.Range(1, 5);

        switch (randomNumber)
        {
            case 1:
                // A pitch of 4 to 5 plays the clip four to five times faster and shorter.
                PlayClipWithRandomPitch(FootStep1, 0.3f, 4f, 5f);
                break;
            case 2:
                PlayClipWithRandomPitch(FootStep2, 0.3f, 4f, 5f);
                break;
            case 3:
                PlayClipWithRandomPitch(FootStep3, 0.3f, 4f, 5f);
                break;
            case 4:
                PlayClipWithRandomPitch(FootStep4, 0.3f, 4f, 5f);
                break;
        }
    }

    public void PlayOneShot(AudioClip clip)
    {
        // PlayOneShot lets clips overlap on one source, so clicks and collisions bypass the pool.
        // Their volume follows OneShotSource.
        OneShotSource.PlayOneShot(clip);
    }
}
