/*
 * Keeps the current run's score, the best score and per-run counters for relives and extra-ball
 * chances in one persistent singleton. AddScore raises the best score in memory, sets the new-best
 * flag and starts the score UI animation. The best score is written to PlayerPrefs only through
 * SaveBestScore. Reset restores the per-run values but leaves the best score as it is.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance { get; private set; }
	private int score;
	public int Score { get { return score; } private set { score = value; } }
	
	private int bestScore;
	public int BestScore
	{
		get { return bestScore; }
		// Ignores the assigned value and copies score when score is higher.
		private set
		{
			if (score > bestScore)
			{
				bestScore = score;
			}
		}
	}

	private bool hasNewBestScore = false;
	public bool HasNewBestScore { get { return hasNewBestScore; } }

	private int scoreOneShoot = 0;

    /// <summary>
    /// Starts at 2 and goes back to 2 on each Reset.
    /// </summary>
    private int remainReliveCouner=2;
    public int RemainReliveCounter { get { return remainReliveCouner; } set { remainReliveCouner = value; } }

    private int addBallChance=1;
    public int AddBallChance { get { return addBallChance; } set { addBallChance = value; } }


    private int ballsOneShoot=1;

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
	}

	// Use this for initialization
	void Start ()
	{
		score = 0;
		scoreOneShoot = 0;
		ballsOneShoot = 1;
		ReadData();
	}
	
	public void ReadData()
	{
		bestScore = PlayerPrefs.GetInt("best_score_save_key", 0);
	}

	public void SetScore(int s)
	{
		Score = s;
	}

	public void AddScore(int s,bool isPlay =true)
	{
		Score += s;
		// With best 80, score 90 and s 15, the score becomes 105, so best becomes 105 and the flag
		// is set. A later AddScore(0) leaves score equal to best, so the flag clears.
		if (Score > bestScore)
		{
			BestScore = Score;
			hasNewBestScore = true;
		}
		else
		{
			hasNewBestScore = false;
		}
		UIManager.Instance.GameUIAddScoreAnimate();
		// Passing isPlay as false keeps the points out of the per-shot tally.
		if (isPlay)
		{
			AddScoreOneShoot(s);
		}
	}

	public void SaveBestScore()
	{
		PlayerPrefs.SetInt("best_score_save_key", bestScore);
		PlayerPrefs.Save();
	}

	public void Reset()
	{
		score = 0;
	    remainReliveCouner = 2; 
		addBallChance = 1;
		hasNewBestScore = false;
	}

	public void ResetScoreOneShoot()
	{
		scoreOneShoot = 0;
		// The per-shot ball count is taken from BallManager's counter at the moment of the reset.
		ballsOneShoot =BallManager.Instance.BallCounter;
	}

	public void AddScoreOneShoot(int s)
	{
	}
}
