/*
 * Keeps the balls spawned this round and a bonus count earned by videos. It adds up the balls shot
 * each turn from the owned extra balls, the current ball's perk and that bonus. Balls are cloned
 * from the template at Controller's start position and parented here. Ready and restart clear the
 * balls and the bonus, while relive clears only the balls, so the bonus lasts through a revive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balls in play and how many are shot a turn.
/// </summary>
public class BallManager : MonoBehaviour
{
    public static BallManager Instance { get; private set; }

    public Node ballsText;
    public GameObject ballPrefab;

    private List<GameObject> balls = new List<GameObject>();
    private int videoAddBallCounter;

    /// <summary>
    /// 每回合发射的小球：额外初始小球 + 当前小球自带的初始小球 + 本局看视频获得的小球
    /// </summary>
    public int BallCounter
    {
        get
        {
            // E.g. two owned extra balls, ball 2001 with initBallCnt 1 and one video give 4.
            return StoreManager.Instance.OwnInitBallCounter
                + BallConfig.GetInstance().GetBallConfigInfo(StoreManager.Instance.UsedBallId).initBallCnt
                + videoAddBallCounter;
        }
    }

    private void Awake()
    {
        // A second BallManager destroys its whole object, so only the first keeps Instance.
        if (Instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Create()
    {
        Vector3 position = new Vector3(Controller.Instance.ballsStartPositionX, Controller.Instance.ballsStartPositionY, 0.0f);
        GameObject ball = Instantiate(ballPrefab, position, Quaternion.identity);
        ball.transform.SetParent(transform);
        balls.Add(ball);
    }

    public void OnGameReady()
    {
        ClearBalls();
        videoAddBallCounter = 0;
    }

    public void OnGameRestart()
    {
        OnGameReady();
    }

    public void OnGameRelive()
    {
        ClearBalls();
    }

    public float GetBallTimeScale(int ballId)
    {
        return BallConfig.GetInstance().GetBallConfigInfo(ballId).speedFactor;
    }

    public void VideoAddBall()
    {
        videoAddBallCounter++;
    }

    private void ClearBalls()
    {
        foreach (GameObject ball in balls)
        {
            Destroy(ball);
        }
        // Destroy only marks each ball, so the list is emptied here to drop the references.
        balls.Clear();
    }
}
