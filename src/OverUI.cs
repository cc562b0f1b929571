/*
 * Game-over screen. Each time it is enabled it fills in the best and current score, turns the
 * score into a rate with CalculateRank, picks a medal sprite and text from that rate, plays the
 * entry animation, reports the score to the daily tasks and updates the daily red dot. Update
 * matches the music on/off buttons to SoundManager every frame, and the button handlers route to
 * UIManager, Controller and SoundManager.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverUI : MonoBehaviour
{
    [Header("over ui component")]
    public GameObject musicOnBtn;
    public GameObject musicOffBtn;
    public GameObject dailyRedPoint;
    public Text bestScoreLabel;
    public Text scoreLable;
    public Image medalImg;
    public Text medalLabel;
    public Animator anim;

    [Space]
    public MedalInfo[] medalInfo;

    private const int reliveNeedDiamond = 100;

    /// <summary>
    /// Medal threshold: an entry applies when the computed rate is at or below its rate. The first
    /// qualifying entry in array order wins, so sorting by ascending rate picks the tightest tier.
    /// </summary>
    [System.Serializable]
    public struct MedalInfo
    {
        public float rate;
        public Sprite img;
    }

    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {

        //set best  score and score
        if (bestScoreLabel)
        {
            bestScoreLabel.text = ScoreManager.Instance.BestScore.ToString();
        }
        if (scoreLable)
        {
            scoreLable.text = ScoreManager.Instance.Score.ToString();
        }
        // Computed once and shared by the medal image and the medal text.
        float rate = CalculateRank(ScoreManager.Instance.Score);
        //结束界面奖章图标
        if (medalImg)
        {
            Sprite img = null;
            for (int i = 0; i < medalInfo.Length; i++)
            {
                if (rate <= medalInfo[i].rate)
                {
                    img = medalInfo[i].img;
                    break;
                }
            }
            // If no threshold covers the rate, the sprite already on the image is kept.
            if (img != null)
            {
                medalImg.sprite = img;
            }
        }
        //结束界面奖章文字
        if (medalLabel)
        {
            // The rate is the format argument, for example 52.5 for a score of 1000.
            medalLabel.text = string.Format(MultiLaguageString.medal_tip, rate);
        }
        anim.Play("New bull");
        //刷新每日任务
        DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_SINGLESCORE, ScoreManager.Instance.Score);
        RefreshDailyRedPoint();
    }
    public void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so the visible toggle always matches the current sound state; each
        // button is optional.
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
    }
    /// <summary>
    /// 刷新每日任务红点提示状态
    /// </summary>
    public void RefreshDailyRedPoint()
    {
        if (dailyRedPoint)
        {
            bool state = DailyTaskManager.Instance.HasCompleteTask();
            dailyRedPoint.SetActive(state);
        }
    }

    public void OnRePlayBtnclick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnGameRestart();
    }
    public void OnMainMenuBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnGameReady();
        // After returning to the ready state, a play-count event is sent through the SDK; the
        // pause screen's main-menu button does not send it.
        SDKManager.Instance.U2M_EventPlayCnt();
    }
    public void OnDailyBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.ShowDailyTaskUI();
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

    public void OnShopBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.ShowShopUI();
    }

    /// <summary>
    /// 计算过关玩家超越率
    /// </summary>
    /// <param name="score">玩家分数</param>
    /// <returns>计算超越率PER</returns>
    public float CalculateRank(int score)
    {
        // A score of 0 or less gives 0.01, and a score of 450000 or more gives 99.99. Between
        // those, the rate adds, for each band, the part of the score inside that band times the
        // band's factor. A score of 300 gives 100 × 0.2 = 20 plus 200 × 0.05 = 10, for 30. A score
        // of 1000 gives 20 + 20 + 12.5 = 52.5.
        float per = 0;

        if (score <= 0)
        {
            per = 0.01f;
        }
        else if (score >= 450000)
        {
            per = 99.99f;
        }
        else
        {
            //分段分数值
            int[] scoreArray = { 0, 100, 500, 1000, 5000, 10000, 100000, 500000 };
            //分段分数对应的权重
            float[] factorArray = { 0f, 0.2f, 0.05f, 0.025f, 0.005f, 0.001f, 0.0002f, 0.00001f };

            for (int i = 1; i < scoreArray.Length; i++)
            {
                if (score <= scoreArray[i])
                {
                    per += ((score - scoreArray[i - 1]) * factorArray[i]);
                    break;
                }
                else
                {
                    per += ((scoreArray[i] - scoreArray[i - 1]) * factorArray[i]);
                }

            }

            // Caps the summed rate at 99.99 to match the top-score branch.
            if (per >= 99.99f)
            {
                per = 99.99f;
            }
        }

        return per;
    }

}
