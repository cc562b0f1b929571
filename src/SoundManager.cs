using UnityEngine;

public enum Sound_States
{
    OFF = 0,
    ON = 1
}

/// <summary>
/// Sound and vibration switches, both saved. A switch is changed by pressing the button that shows
/// its current state, so each Change method turns the state it is given into the other one.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    public AudioSource btnClickSound;
    public AudioSource selectBallSound;
    public AudioSource overSound;

    private int soundState;
    private int vibratorState;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        soundState = PlayerPrefs.GetInt("sound_save_key", (int)Sound_States.ON);
        vibratorState = PlayerPrefs.GetInt("vibrator_save_key", (int)Sound_States.ON);
    }

    public void Play(AudioClip clip, float volume, float pitch)
    {
        if (!IsSoundOn())
        {
            return;
        }
        AudioSource source = GetComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
    }

    public bool IsSoundOn()
    {
        return soundState == (int)Sound_States.ON;
    }

    public bool IsVibratorOn()
    {
        return vibratorState == (int)Sound_States.ON;
    }

    /// <param name="state">the state shown by the pressed button</param>
    public void ChangeSoundState(int state)
    {
        soundState = Other(state);
        PlayerPrefs.SetInt("sound_save_key", soundState);
        PlayerPrefs.Save();
    }

    /// <param name="state">the state shown by the pressed button</param>
    public void ChangeVibratorState(int state)
    {
        vibratorState = Other(state);
        PlayerPrefs.SetInt("vibrator_save_key", vibratorState);
        PlayerPrefs.Save();
    }

    private int Other(int state)
    {
        return state == (int)Sound_States.ON ? (int)Sound_States.OFF : (int)Sound_States.ON;
    }
}
