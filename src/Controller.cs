/*
 * Singleton that holds gameplay tuning values and runs the game-state flow. Each On* method calls
 * ShapeManager, BallManager, SDKManager and the other managers, then sets GameState, which raises
 * the static GameStateChanged event. A gift timer armed by PopGift counts down in Update and asks
 * UIManager for a gift popup once. The camera helpers derive world-space extents from the main
 * camera's orthographic size and the screen aspect ratio.
 */
using UnityEngine;
using System;

public class Controller : MonoBehaviour
{
    [Header("balls velocity")]
    public	float	ballsVelocityMinX;
    public	float	ballsVelocityMinY;
    public	float	ballsVelocityMaxX;
    public	float	ballsVelocityMaxY;

    [Header("shape finish position Y")]
    public	float	finishPositionY;

    [Header("balls collision shapes velocity")]
    public	float	ballsShapeCollisionVelocityX;
    public	float	ballsShapeCollisionVelocityY;

    [Header("balls start Impulse")]
    public float ballsStartImpulseX = 1000.0f;
    public float ballsStartImpulseY = 1000.0f;

    [Header("balls start position")]
    public	float	ballsStartPositionX;
    public	float	ballsStartPositionY = 506.0f;

    [Header("physics2D gravity")]
    public	float	gravity = -5000.0f;

    [Header("fixed delta time")]
    public	float	fixedDeltaTime = 1.0f / 120.0f;

    [Header("environment")]
    public	Environment	environment;

    [Header("pin ball")]
    public	GameObject	pinBall;

    [Header("Tips")]
    public	Tip	tip;

    [Header("ball material")]
    public	PhysicsMaterial2D	ballMaterial;

    [Header("great animation")]
    public	GameObject	greatAnim;

    [Header("Excellent animation")]
    public	GameObject	excellentAnim;

    Game_State		gameState;

    public Game_State GameState 
    {
        get {
            return gameState; 
        }
        private set
        {
            // Assigning the current state again does nothing, so listeners get each real
            // transition once, as (old, new).
            if (value != gameState) 
            {
                Game_State lastGameState = gameState;
                gameState = value;

                GameStateChanged(lastGameState, gameState);
            }
        }
    }

    /// <summary>
    /// Seconds left before the gift popup. Any non-positive value means the timer is off; Start and
    /// Update park it at -1.
    /// </summary>
    float giftTime;

    /// <summary>
    /// Starts as an empty lambda so it can be invoked with no subscribers without a null check.
    /// </summary>
    public static event Action<Game_State, Game_State> GameStateChanged = (a, b) => { };
    public static Controller	Instance {get; private set;}
    void Awake()
    {
        // controller needs to be a singleton
        if (Instance != null)
        {
            // A later duplicate destroys its own GameObject, so the first Controller survives
            // scene loads and is the only one BallConfig is initialised for.
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
            BallConfig.GetInstance().Init();
        }
    }

    public void OnGameReady()
    {
        if (ballMaterial)
        {
            // Restores normal bounce after OnPinBall lowered it to 0.35. This edits the material
            // object itself, so every collider using it sees the value.
            ballMaterial.bounciness = 0.8f;
        }

        Time.timeScale = 1.0f;
        // Re-applied here because OnQuitPinBall returns through this method after pinball.
        Time.fixedDeltaTime = fixedDeltaTime;
        ShapeManager.Instance.OnGameReady();
        BallManager.Instance.OnGameReady();

        GameState = Game_State.GAME_ST_READY;
    }

    public void OnGameStart()
    {
        // Arms a 15-second gift popup for the round.
        GameState = Game_State.GAME_ST_PLAYING;

        PopGift();
    }

    public void OnGameRestart()
    {
        ShapeManager.Instance.OnGameRestart();
        BallManager.Instance.OnGameRestart();

        // Events
        SDKManager.Instance.U2M_EventPlayCnt();

        // state
        GameState = Game_State.GAME_ST_PLAYING;

        PopGift();

        // Shapes are started only after the state is PLAYING and the managers have been reset.
        ShapeManager.Instance.OnGameStart();
    }

    public void OnGamePause()
    {
        GameState = Game_State.GAME_ST_PAUSE;

        SDKManager.Instance.U2M_HideBannerAd();

        // A time scale of 0 freezes the shapes while paused. OnGameResume restores the scale of
        // the currently used ball, not 1.
        ShapeManager.Instance.ChangeTimeScale(0.0f);
        SDKManager.Instance.U2M_ShowAdChaping(30);
    }

    public void OnGameResume()
    {
        GameState = Game_State.GAME_ST_PLAYING;

        ShapeManager.Instance.ChangeTimeScale(BallManager.Instance.GetBallTimeScale(StoreManager.Instance.UsedBallId));
    }

    public void OnGameOver()
    {
        GameState = Game_State.GAME_ST_OVER;

        // Shapes run at normal speed again, whatever ball scale the round used.
        ShapeManager.Instance.ChangeTimeScale(1.0f);

        SoundManager.Instance.Play(SoundManager.Instance.overSound.clip, 1f, 1f);

        if (ScoreManager.Instance.HasNewBestScore) 
        {
            ScoreManager.Instance.SaveBestScore();
        }

        GameDataManager.Instance.Reset();

        // Invoke finds the method by its name string, so renaming ShowInterstitialDelay would
        // silently stop the ad.
        Invoke("ShowInterstitialDelay", 0.3f);
    }

    public void OnGameRelive()
    {
        ScoreManager.Instance.RemainReliveCounter--;
        ShapeManager.Instance.OnGameRelive();
        BallManager.Instance.OnGameRelive();
        GameState = Game_State.GAME_ST_PLAYING;
        ShapeManager.Instance.Create(0);
    }

    public void OnPinBall()
    {
        GameState = Game_State.GAME_ST_PINBALL;
        if (ballMaterial)
        {
            ballMaterial.bounciness = 0.35f;
        }
        pinBall.SetActive(true);
        // With no pinball credits no ball is created and the counter text fades to fully
        // transparent.
        if (PinBallManager.Instance.PinBallCounter > 0)
        {
            GameController.Instance.SetEnableController(true);
            BallManager.Instance.Create();
            BallManager.Instance.ballsText.SetText("x" + PinBallManager.Instance.PinBallCounter.ToString());
            BallManager.Instance.ballsText.Sequence(BallManager.Instance.ballsText.Fade(0.0f, 1.0f));
            if (tip)
            {
                ShowTip();
            }
        }
        else 
        {
            BallManager.Instance.ballsText.Sequence(BallManager.Instance.ballsText.Fade(0.0f, 0.0f));
        }
        UIManager.Instance.UpdatePinBallUI();
    }

    public void OnQuitPinBall()
    {
        // OnGameReady sets READY again, but the setter guard means the event fires only once.
        GameState = Game_State.GAME_ST_READY;
        pinBall.SetActive(false);
        OnGameReady();
        HideTip();
    }

    public void PopGift()
    {
        giftTime = 15;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = 60;

        Input.multiTouchEnabled = false;

        Physics2D.gravity = new Vector2(0.0f, gravity);
        Time.fixedDeltaTime = fixedDeltaTime;
        pinBall.SetActive(false);
        // Keeps the gift timer off until PopGift arms it.
        giftTime = -1;
    }

    void Update()
    {
        if (giftTime > 0)
        {
            giftTime -= Time.deltaTime;
            // Resetting to -1 after expiry makes the popup request fire once per PopGift call.
            if (giftTime <= 0)
            {
                giftTime = -1;
                UIManager.Instance.ReqPopGift();
            }
        }
    }

    public void ShowInterstitialDelay()
    {
        SDKManager.Instance.U2M_ShowAdChaping(100);
    }

    public void ShowTip()
    {
        if (tip)
        {
            tip.Create(true);

            // During normal play the tip sits at the origin; in any other state, such as pinball,
            // it is moved down 400 units.
            if(Instance.GameState == Game_State.GAME_ST_PLAYING)
            {
                tip.SetPosition(0.0f, 0.0f);
            }
            else
            {
                tip.SetPosition(0.0f, -400f);
            }
        }
    }

    public void HideTip()
    {
        if (tip)
        {
            tip.Destroy(true);
        }
    }

    public virtual Vector2 GetBoundsMax()
    {
        return new Vector2(GetCameraBounds().max.x, GetCameraBounds().max.y);
    }

    public virtual Vector2 GetBoundsMin()
    {
        return new Vector2(GetCameraBounds().min.x, GetCameraBounds().min.y);
    }

    /// <summary>
    /// Gets the camera bounds.
    /// </summary>
    /// <returns>The camera bounds.</returns>
    public virtual Bounds GetCameraBounds()
    {
        // Example: a 1080x1920 screen with orthographic size 640 gives a height of 1280 and a
        // width of 1280 × 0.5625 = 720, so the bounds span x ±360 and y ±640. The bounds are
        // always centred on the world origin, not on the camera.
        float screenRatio = Screen.width / (float)Screen.height;
        float height = Camera.main.orthographicSize * 2;
        Bounds bounds = new Bounds(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(height * screenRatio, height, 0.0f));
        return bounds;
    }

    public virtual float GetHeight()
    {
        // Because the bounds are centred at zero, max.y times two is the full height. GetWidth
        // does the same with max.x.
        return GetCameraBounds().max.y * 2;
    }

    /// <summary>
    /// Gets the mouse position.
    /// </summary>
    /// <returns>The mouse position.</returns>
    public virtual Vector2 GetMousePosition()
    {
        return Input.mousePosition;
    }

    /// <summary>
    /// Gets the state of the mouse.
    /// </summary>
    /// <returns>The mouse state.</returns>
    public virtual bool GetMouseState()
    {
        return Input.GetMouseButton(0);
    }

    public virtual float GetWidth()
    {
        return GetCameraBounds().max.x * 2;
    }
}
