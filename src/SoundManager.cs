/*
 * Plays music and sound effects through one persistent singleton, using the sibling AudioResource
 * component to turn clip names into AudioClips. Awake keeps the first instance across scene loads
 * and destroys later copies; Start then fetches both components, restores the mute flags from
 * stored preferences, and starts "bgm_home" unless music is muted. Music, looping effects and
 * one-shots all share a single AudioSource. The mute flags gate only the play methods; the stop
 * methods run regardless.
 */
using UnityEngine;
using static GameSupport.GameSupportUI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioResource))]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in the first instance's Awake, but the component fields are only filled in Start, so
    /// play or stop calls made before Start reach null fields.
    /// </summary>
    public static SoundManager Instance { get; private set; }

    private AudioSource audioSource;
    private AudioResource audioResource;

    /// <summary>
    /// Each flag is persisted under "SFX" or "BGM" with 0 for sound on and 1 for muted.
    /// </summary>
    public bool isMuteSFX { get; private set; }
    public bool isMuteBGM { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioResource = GetComponent<AudioResource>();

        onSetAudioState();

        if (isMuteBGM == false)
        {
            OnPlayBGM("bgm_home");
        }
    }

    /// <summary>
    /// Changes only the flag and the stored value; music already playing continues, and the flag is
    /// checked on the next OnPlayBGM call.
    /// </summary>
    public void OnSetBGM(GameSupport.SOUND_STATE state)
    {
        switch (state)
        {
            case GameSupport.SOUND_STATE.ON:
                isMuteBGM = false;
                OnSetIntPlayerPrefs("BGM", 0);
                break;
            case GameSupport.SOUND_STATE.OFF:
                isMuteBGM = true;
                OnSetIntPlayerPrefs("BGM", 1);
                break;
        }
    }

    public void OnSetSFX(GameSupport.SOUND_STATE state)
    {
        switch (state)
        {
            case GameSupport.SOUND_STATE.ON:
                isMuteSFX = false;
                OnSetIntPlayerPrefs("SFX", 0);
                break;
            case GameSupport.SOUND_STATE.OFF:
                isMuteSFX = true;
                OnSetIntPlayerPrefs("SFX", 1);
                break;
        }
    }

    public void OnPlaySFX(string audioClipName, float volume = 1)
    {
        if(isMuteSFX == true)
        {
            return;
        }

        AudioClip audioClip = audioResource.OnGetAudioClip(audioClipName);

        if (audioClip != null)
        {
            // PlayOneShot layers the clip over whatever the shared source is playing without
            // replacing its clip or loop setting.
            audioSource.PlayOneShot(audioClip, volume);
        }
    }

    public void OnPlayLoopSFX(string audioClipName, float volume = 1)
    {
        if (isMuteSFX == true)
        {
            return;
        }

        AudioClip audioClip = audioResource.OnGetAudioClip(audioClipName);

        if (audioClip != null)
        {
            // Setting the clip and loop on the shared source replaces the current music, so a
            // looping effect and the music cannot play together.
            audioSource.loop = true;
            audioSource.clip = audioClip;
            audioSource.Play();
        }
    }

    public void OnStopSFX(string audioClipName)
    {
        AudioClip audioClip = audioResource.OnGetAudioClip(audioClipName);

        // Stop halts the shared source whatever it was playing; if the lookup returns null,
        // playback is left untouched.
        if (audioClip != null)
        {
            audioSource.clip = audioClip;
            audioSource.Stop();
        }
    }

    public void OnPlayBGM(string audioClipName, float volume = 1)
    {
        if (isMuteBGM == true)
        {
            return;
        }

        AudioClip audioClip = audioResource.OnGetAudioClip(audioClipName);

        if (audioClip != null)
        {
            audioSource.clip = audioClip;
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    public void OnStopBGM(string audioClipName)
    {
        AudioClip audioClip = audioResource.OnGetAudioClip(audioClipName);

        if (audioClip != null)
        {
            audioSource.clip = audioClip;
            audioSource.Stop();
        }
    }

    void onSetAudioState()
    {
        // Any stored value other than 0 counts as muted; for example, the 1 written by
        // OnSetSFX(OFF) gives isMuteSFX = true.
        if(OnGetIntPlayerPrefs("SFX") == 0)
        {
            isMuteSFX = false;
        }
        else
        {
            isMuteSFX = true;
        }

        if (OnGetIntPlayerPrefs("BGM") == 0)
        {
            isMuteBGM = false;
        }
        else
        {
            isMuteBGM = true;
        }
    }
}
