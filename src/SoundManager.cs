/*
 * Plays music and sound effects through a singleton. Awake adds a second AudioSource on a child
 * object for music, while effects use this object's source. ChangeTrack fades in a random track,
 * then schedules FadeOutAndChangeTrack to fade it out and call ChangeTrack again, giving an
 * endless playlist. ClockTicking replaces that loop with a looping tick. Each effect method
 * returns early when sound is off, picks a pitch from 0.85 to 1.15, and plays at volume 0.35.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public static SoundManager INSTANCE;

    AudioSource effectsSource;

    [SerializeField] private AudioClip[] placeShapeNormal;
    [SerializeField] private AudioClip placeShapeMatched;
    [SerializeField] private AudioClip[] placeShapeError;

    [SerializeField] private AudioClip[] lineCompletedNormal;
    [SerializeField] private AudioClip lineCompletedMatched;

    [SerializeField] private AudioClip bonusIncrease;

    [SerializeField] private AudioClip noMoreMoves;

    [SerializeField] private AudioClip buttonTap;
    [SerializeField] private AudioClip clockTicking;

    [Header("Music")]
    [SerializeField] private MusicData[] musicClips;
    AudioSource musicSource;

    void Awake()
    {
        INSTANCE = this;
        effectsSource = GetComponent<AudioSource>();

        GameObject musicObject = new GameObject();
        musicObject.transform.SetParent(transform);
        musicSource = musicObject.AddComponent<AudioSource>();
        // Starting at 0 makes the first DOFade in ChangeTrack a fade-in.
        musicSource.volume = 0f;
    }

    private void Start()
    {
        ChangeTrack();
    }

    public void ChangeTrack()
    {
        // Reads GameData.INSTANCE without the null check the other methods use.
        if (!GameData.INSTANCE.gameDataObject.soundOn)
            return;

        // musicClips must not be empty; any index from 0 to Length - 1 can be picked.
        MusicData m = musicClips[Random.Range(0, musicClips.Length)];
        musicSource.clip = m.musicClip;
        musicSource.DOFade(m.volume, 2f);
        // For example, pitch 1.0 gives 0.9 to 1.1, and a 120 s clip at pitch 1.2 plays for 100 s
        // with its fade-out starting at 98 s.
        musicSource.pitch = UnityEngine.Random.Range(m.pitch - 0.1f, m.pitch + 0.1f);
        musicSource.Play();
        // Pitch changes the real playback time, so the clip lasts its length divided by the pitch.
        float waitTime = m.musicClip.length / musicSource.pitch;
        // The fade-out is scheduled 2 seconds before the clip ends, to match the 2 second fade.
        Invoke("FadeOutAndChangeTrack", waitTime - 2f);
    }

    public void FadeOutAndChangeTrack()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        // Cancels the pending scheduled call, so calling this early does not leave a second fade
        // queued.
        CancelInvoke();
        // ChangeTrack on completion closes the playlist loop.
        musicSource.DOFade(0, 2f).OnComplete(ChangeTrack);
    }

    public void ClockTicking()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        // Stops the scheduled or fading track change so the ticking loop is not faded out.
        CancelInvoke();
        musicSource.DOKill();
        musicSource.clip = clockTicking;
        // ChangeTrack does not reset loop, so later tracks keep looping.
        musicSource.loop = true;
        musicSource.volume = 0.35f;
        musicSource.Play();
    }

    public void PlaceShapeNormal()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(placeShapeNormal[UnityEngine.Random.Range(0, placeShapeNormal.Length)], 0.35f);
    }

    public void PlaceShapeMatched()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(placeShapeMatched, 0.35f);
    }

    public void PlaceShapeError()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(placeShapeError[UnityEngine.Random.Range(0, placeShapeError.Length)], 0.35f);
    }

    public void LineCompletedNormal()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(lineCompletedNormal[UnityEngine.Random.Range(0, lineCompletedNormal.Length)], 0.35f);
    }

    public void LineCompletedMatched()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(lineCompletedMatched, 0.35f);
    }

    public void BonusIncrease()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(bonusIncrease, 0.35f);
    }

    public void NoMoreMoves()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(noMoreMoves, 0.35f);
    }

    public void ButtonTap()
    {
        if (GameData.INSTANCE != null)
        {
            if (!GameData.INSTANCE.gameDataObject.soundOn)
                return;
        }
        effectsSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
        effectsSource.PlayOneShot(buttonTap, 0.35f);
    }

    public void StopMusic()
    {
        // Volume 0 makes the next ChangeTrack fade in from silence.
        musicSource.volume = 0f;
        musicSource.Stop();
    }
}

/// <summary>
/// pitch is the centre of ChangeTrack's ±0.1 random range, and volume is the fade-in target.
/// </summary>
[System.Serializable]
public class MusicData
{
    public AudioClip musicClip;
    public float pitch;
    public float volume;
}
