/*
 * Pause screen that keeps the music and vibration on/off button pairs in step with SoundManager
 * every frame. Its buttons go to Controller to resume, restart or return to the menu, or to
 * SoundManager to switch sound and vibration. Each click first plays the button sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseUI : MonoBehaviour
{
    [Header("pause ui component")]
    public GameObject musicOnBtn;
    public GameObject musicOffBtn;
    public GameObject vibratorOnBtn;
    public GameObject vibratorOffBtn;

    // Use this for initialization
    void Start()
    {
        
    }
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Each pair shows exactly one of its two buttons, and a missing button is skipped.
        if (SoundManager.Instance.IsSoundOn())
        {
            if (musicOnBtn)
            {
                musicOnBtn.SetActive(true);
            }
            if (musicOffBtn)
            {
                musicOffBtn.SetActive(false);
            }
        }
        else
        {
            if (musicOnBtn)
            {
                musicOnBtn.SetActive(false);
            }
            if (musicOffBtn)
            {
                musicOffBtn.SetActive(true);
            }
        }

        // Vibration has its own flag but uses the same per-frame polling as the music pair.
        if (SoundManager.Instance.IsVibratorOn())
        {
            if (vibratorOnBtn)
            {
                vibratorOnBtn.SetActive(true);
            }
            if (vibratorOffBtn)
            {
                vibratorOffBtn.SetActive(false);
            }
        }
        else
        {
            if (vibratorOnBtn)
            {
                vibratorOnBtn.SetActive(false);
            }
            if (vibratorOffBtn)
            {
                vibratorOffBtn.SetActive(true);
            }
        }
    }

    public void OnContinueBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnGameResume();
    }

    public void OnRestartBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnGameRestart();
    }
    public void OnMainMenuBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        // Unlike the game-over screen's menu button, this sends no play-count event.
        Controller.Instance.OnGameReady();
    }

    public void OnMusicOnBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.ChangeSoundState((int)Sound_States.ON);
    }
    public void OnMusicOffBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.ChangeSoundState((int)Sound_States.OFF);
    }
    public void OnVibratorOnBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        // Vibration is switched with the same Sound_States values cast to int.
        SoundManager.Instance.ChangeVibratorState((int)Sound_States.ON);
    }
    public void OnVibratorOffBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.ChangeVibratorState((int)Sound_States.OFF);
    }
}
