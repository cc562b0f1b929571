/*
 * Drives the in-game HUD. Each frame, Update copies the score, best score and diamond totals from
 * their managers into the labels and works out whether the speed-up and bomb buttons can be
 * pressed. The click handlers spend diamonds and call into ShapeManager. The speed-up button
 * shares its state with UIManager through speedUpBtnTime: -1 means disabled, and a timestamp means
 * enabled once that time is reached. Start must run first so the cached Button references exist;
 * until then Update skips both buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    [Header("game ui component")]
    public Text bestScoreLabel;
    public Text scoreLabel;
    public Text diamondLabel;
    public Text videoClearTimeLabel;
    public GameObject speedUpBtn;
    public GameObject bombBtn;
    public Node scoreLabelNode;

    private Button bombButton;
    private Button speedButton;
    private bool isTimeOut;

    /// <summary>
    /// Activates both buttons and caches their Button components; a missing GameObject leaves its
    /// Button null, and Update then skips that button.
    /// </summary>
    void Start ()
    {
        if(bombBtn)
        {
            bombBtn.SetActive(true);
            bombButton = bombBtn.GetComponent<Button>();
        }

        if(speedUpBtn)
        {
            speedUpBtn.SetActive(true);
            speedButton = speedUpBtn.GetComponent<Button>();
        }
    }
    void OnEnable() 
    {
      
    }
   
    void OnDisable()
    {
       
    }
   
    // Update is called once per frame
    void Update ()
    {
        if (bestScoreLabel)
            bestScoreLabel.text = ScoreManager.Instance.BestScore.ToString();
        if (scoreLabel)
            scoreLabel.text = ScoreManager.Instance.Score.ToString();
        if (diamondLabel)
            diamondLabel.text = DiamondManager.Instance.DiamondAmont.ToString();
        if(speedButton)
        {
            // The speed-up button is hidden while the current ball's time scale differs from 1, so
            // it only appears at normal speed.
            if(BallManager.Instance.GetBallTimeScale(StoreManager.Instance.UsedBallId) != 1)
            {
                speedButton.gameObject.SetActive(false);
            }
            else
            {
                speedButton.gameObject.SetActive(true);
                // Enabled only when a time is set (not -1) and the clock has reached it; e.g.
                // speedUpBtnTime 1000 with the clock at 999 gives -1 and stays disabled, while at
                // 1000 the difference is 0 and it enables.
                if (UIManager.Instance.speedUpBtnTime != -1L && (TimeUtils.GetTimeStamp() - UIManager.Instance.speedUpBtnTime) >= 0)
                {
                    speedButton.interactable = true;
                }
                else
                {
                    speedButton.interactable = false;
                }
            }
        }
        if (bombButton)
        {
            if(UIManager.Instance.isCanUseItem)
            {
                bombButton.interactable = UIManager.Instance.isCanUseItem;
            }
            else
            {
                bombButton.interactable = false;
            }
           
        }
        
    }

    public void OnPauseBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnGamePause();
    }

    public void OnSpeedUpBtnClick()
    {
        // When GuardStateSpeed is 0 the click is ignored entirely, with no sound and no diamond
        // check.
        if(StoreManager.Instance.GuardStateSpeed == 0)
        {
            return;
        }
        UIManager.Instance.PlayBtnClickSound();
        // Costs 5 diamonds; with fewer, a tip is shown and nothing is charged or changed.
        int needDiamond = 5;
        if (DiamondManager.Instance.DiamondAmont < needDiamond)
        {
            UIManager.Instance.ShowTipUI(MultiLaguageString.tip_lack_of_diamonds);
            return;
        }

        ShapeManager.Instance.ChangeTimeScale(1.6f);
        DiamondManager.Instance.SubDiamond(needDiamond);
        if(speedUpBtn)
        {
            if(speedButton)
            {
                speedButton.interactable = false;
            }
            // Setting -1 keeps Update from re-enabling the button until UIManager stores a new
            // time.
            UIManager.Instance.speedUpBtnTime = -1;
        }

        DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_USESPEED, 1);
    }

    public void OnBombBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        // Costs 50 diamonds, charged before DestroyLineShape runs; with fewer, only the tip is
        // shown.
        int needDiamond = 50;
        if (DiamondManager.Instance.DiamondAmont < needDiamond)
        {
            UIManager.Instance.ShowTipUI(MultiLaguageString.tip_lack_of_diamonds);
            return;
        }

        DiamondManager.Instance.SubDiamond(needDiamond);
        ShapeManager.Instance.DestroyLineShape();

        DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_USEBOMB, 1);
    }

    public void addScoreAnimate()
    {
        if (scoreLabelNode)
        {
            // Stopping running tweens and resetting the scale to 1 first means a score arriving
            // mid-pulse restarts the two-step sequence from normal size instead of building on an
            // enlarged label.
            scoreLabelNode.StopTweens();
            scoreLabelNode.SetScale(1);
            scoreLabelNode.Sequence(new Tween[]{
                scoreLabelNode.Scale(0.1, 1.5),
                scoreLabelNode.Scale(0.1, 1),
            });
        }
    }

    /// <summary>
    /// Disables the button the same way as after a purchase, but charges no diamonds and records no
    /// daily task; it does nothing if speedUpBtn is unset.
    /// </summary>
    public void HideSpeedUpBtn()
    {
        if(speedUpBtn)
        {
            if(speedButton)
            {
                speedButton.interactable = false;
            }
            UIManager.Instance.speedUpBtnTime = -1;
        }
    }
}
