/*
 * A single persistent object that connects Unity game code with the Android activity. Methods
 * starting U2M_ call named Java methods on the current Unity activity. Methods starting M2U_ take
 * string arguments and apply results to the diamond, ball, pinball, shape, shop, daily-task and UI
 * managers. Ad-free status and the first-launch flag come from PlayerPrefs in Start and are
 * written back after a purchase, a restore or the first more-games check. Start calls
 * U2M_InitMzActivity, so the activity must provide onInitActivity before any other call.
 */
using System;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first instance's Awake. Any later copy destroys itself, so all callers share
    /// one object across scene loads.
    /// </summary>
    public static SDKManager Instance { get; private set; }

    public const string appPkg = "com.melrira.bulletball";
    public const string googlePkg = "com.android.vending";

    public const int VIBRATOR_LIGHT = 0;
    public const int VIBRATOR_HEAVY = 1;

    public const string ADDGOLD = "ADDGOLD";
    public const string ADDGOLDINSTALL = "ADDGOLDINSTALL";
    public const string ADDPINBALL = "ADDPINBALL";
    public const string RELIVE = "RELIVE";
    public const string ADDBALL = "ADDBALL";
    public const string CLEARLINE="CLEARLINE";

    public const string VALID_DIAMOND = "valid_diamond_save_key";

	/// <summary>
	/// HASAD is also the PlayerPrefs default, so a fresh install shows ads until a remove-ads
	/// purchase or restore stores NOAD.
	/// </summary>
	public const int HASAD = 0;
    public const int NOAD = 1;
    private int isNoAD;
	/// <summary>
	/// Stays 0 until U2M_GetDuGameCount stores 1; while it is 0, U2M_ShowBannerAd returns early.
	/// </summary>
	private int isFirstStartUpGame;

	[HideInInspector]
	public bool IsHasMoreGame;
	[HideInInspector]
	public bool IsShowRedPoint;
    [HideInInspector]
    public bool IsInterstitialLoadcomplelte;
    [HideInInspector]
    public bool IsShowInterstitialSplash;

    [HideInInspector]
    public long noOpStartTime;

	/// <summary>
	/// Holds the timestamp taken when focus was lost; 0 means the app is in the foreground.
	/// </summary>
	private long enterBackTime;

	/// <summary>
	/// Set only on the first-launch pass of U2M_GetDuGameCount and not cleared anywhere in this
	/// class, so it blocks the banner for that whole session.
	/// </summary>
	private bool firstNotShowBanner;

	

	void Awake ()
	{
		// The Unity object check is false for a destroyed instance, so a new object can take over
		// once the old one is gone.
		if (Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
        // disabled or destroyed object.
        Controller.GameStateChanged += OnGameStateChanged;
    }


    void OnDisable()
    {
        Controller.GameStateChanged -= OnGameStateChanged;
    }


    public void OnGameStateChanged(Game_State oldState, Game_State newState)
    {
        if ((newState == Game_State.GAME_ST_PLAYING) || (newState == Game_State.GAME_ST_PINBALL))
        {
        }
        else if (newState == Game_State.GAME_ST_PAUSE)
        {
           
        }
      
    }

    // Use this for initialization
    void Start()
    {
		enterBackTime = 0;
        IsInterstitialLoadcomplelte = false;
        IsShowInterstitialSplash = false;
        // Any stored value other than NOAD counts as ads enabled, as IsNoAD shows.
        isNoAD = PlayerPrefs.GetInt("ad_save_key", 0);
        isFirstStartUpGame = PlayerPrefs.GetInt("first_lunch_save_key",0);
        noOpStartTime = TimeUtils.GetTimeStamp();
        // Awake has already set Instance before Start runs.
        Instance.U2M_InitMzActivity();
    }

	// Update is called once per frame
	void Update () 
	{
		//2分钟无操作
	    if (noOpStartTime != 0 && TimeUtils.GetTimeStamp() - noOpStartTime >= 120)
	    {
	        // Setting it to 0 stops the check, so the threshold fires only once per start of the
	        // timer.
	        noOpStartTime = 0;
        }
		
	}

	

    void OnApplicationFocus(bool focus) 
	{
        if (focus)
        {
            //进入后台后又进行游戏
            if (enterBackTime != 0 && TimeUtils.GetTimeStamp() - enterBackTime >= 180)
            {
               
            }
            // Cleared on every regain of focus, so a later focus event does not reuse an old
            // background time.
            enterBackTime = 0;
        }
        else
        {
			enterBackTime = TimeUtils.GetTimeStamp();
        }

    }

    public void DelayShowInterstitial()
    {
    }



    public bool IsNoAD()
    {
        return isNoAD == NOAD;
    }

    /// <summary>
    /// 读取存档的道具数值
    /// </summary>
    public int U2M_GetItemValue(string key)
    {
        // A key that was never saved reads as 0.
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// 存档道具数值
    /// </summary>
    public void U2M_ResetItemValue(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // Save writes the value to storage at once, so it survives a crash right after a purchase
        // or reward.
        PlayerPrefs.Save();
    }



    /// <summary>
    /// 将多语言String传给Native，Android需统一大写
    /// </summary>
    /// <returns></returns>
    public string U2M_GetLanguage()
    {
        string country = "EN";
        // Always returns "EN" whatever the device language is.
        return country.ToUpper();
    }


    /// <summary>
    /// 设置震动
    ///参数控制震动类型，传入0控制短震动，传入1控制长震动
    /// </summary>
    /// <param name="vibratorMode">0:短震动  1:长震动</param>
    public void U2M_Vibrator(int vibratorMode)
    {

        // Returns without touching Java when the sound manager reports vibration as off.
        if (!SoundManager.Instance.IsVibratorOn())
            return;

        // Builds a new Java class handle on every call and fetches the current activity. The
        // activity must define vibrator(int), or the call fails at run time.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("vibrator", vibratorMode);

    }

    public void U2M_Restore()
    {
    }


    public bool U2M_IsInstallRewardMode()
    {
        return false;
    }

    /// <summary>
    /// 设置插播广告显示停止游戏
    /// </summary>
    /// <param name="rate">展示概率</param>
    public void U2M_ShowAdChaping(int rate = 100)
    {
        if (IsNoAD())
            return;
	    // A rate of 100 skips the roll. With rate 30, Random.Range(1, 101) gives 1 to 100, and
	    // values 31 to 100 return early, which is 70 of 100 cases. A rate of 0 always returns.
	    if(rate!=100)
	    {
		    int random = UnityEngine.Random.Range(1, 101);
		    if(random>rate)
			    return;
	    }
    }


    public void U2M_ShowAdReward(string mode, bool isNeedInstall = false)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Passes mode and the install flag to the activity's showAdReward without changes.
        currentActivity.Call("showAdReward", mode, isNeedInstall);
    }

    /// <summary>
    /// 显示Banner
    /// </summary>
    public void U2M_ShowBannerAd()
    {
        if (IsNoAD())
            return;
		// The banner is skipped on a first launch and for the rest of the session in which the
		// first launch was recorded.
		if(isFirstStartUpGame == 0 || firstNotShowBanner==true)
			return;
    }

    /// <summary>
    /// 隐藏Banner
    /// </summary>
    public void U2M_HideBannerAd()
    {
    }


    /// <summary>
    /// 请求弹出礼包
    /// </summary>
    public void U2M_ReqPopGift()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("reqPopGift");
    }


    /// <summary>
    /// 弹出退出对话框
    /// </summary>
    public void U2M_ReqExitGame()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("reqExitGame");
    }


    /// <summary>
    /// 购买商品
    /// </summary>
    public void U2M_BuyProduct(string sku, string skuName, string skuDesc, float price)
    {

        // The wait UI stays up until M2U_BuyOver hides it.
        UIManager.Instance.ShowWaitUI();
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("buyProduct", sku, skuName, skuDesc, price);
    }


    public void U2M_InitMzActivity()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("onInitActivity");
    }

    /// <summary>
    /// 调用消耗商品
    /// </summary>
    public void U2M_ConsumeProduct()
    {
    }

    /// <summary>
    /// 跳转到应用市场
    /// </summary>
    public void U2M_GotoAppMarket()
    {
    }


    /// <summary>
    /// 获取是否有更多游戏
    /// </summary>
    public void U2M_GetDuGameCount()
    {
        // count is fixed at 1, so the branch is always taken and IsHasMoreGame is always set.
        int count = 1;
        if(count>0)
        {
            IsHasMoreGame = true;
			isFirstStartUpGame = PlayerPrefs.GetInt("first_lunch_save_key",0);
			// Runs only once per install. It stores 1, turns on the red point and suppresses the
			// banner for this session.
			if(isFirstStartUpGame == 0)
			{
				isFirstStartUpGame =1;
				PlayerPrefs.SetInt("first_lunch_save_key",isFirstStartUpGame);
				PlayerPrefs.Save();
				IsShowRedPoint =true;
				firstNotShowBanner = true;
			}
        }
    }


    /// <summary>
    /// 点击更多游戏
    /// </summary>
    public void U2M_MoreGame()
    {
        IsShowRedPoint = false;
    }

    /// <summary>
    /// 统计事件PlayCnt可用于总览游戏中各种UI按钮的点击量。
    /// </summary>
    public void U2M_EventPlayCnt()
    {
    }

    /// <summary>
    /// 统计插屏展示总量对应ADUtils类中的eventInterstitialSuccess
    /// </summary>
    public void U2M_EventInterstitialPreShow()
    {
    }


    /// <summary>
    /// 统计奖励视频游戏展示总量对应ADUtils类中的eventRewardSuccess
    /// </summary>
    public void U2M_EventRewardPreShow()
    {
    }

    public void U2M_EventBuySuccess(string proID, double price)
    {
    }

    //AdResult.VIDEO_ADS_NOT_READY
    public void M2U_RewardNotReady()
    {
        UIManager.Instance.ShowTipUI(MultiLaguageString.tip_no_video);
    }

    // 显示广告后的完成传过来的数据
    public void M2U_ShowAdRewardComplete(string str)
    {
        // str.Equals throws on a null argument. Matching is exact and case-sensitive.
        if (str.Equals(ADDGOLD))
        {
            // ADDGOLD grants 40 diamonds and ADDGOLDINSTALL grants 80, and each shows the same tip
            // formatted with the amount.
            DiamondManager.Instance.AddDiamond(40);
            UIManager.Instance.ShowTipUI(string.Format(MultiLaguageString.tip_add_diamonds,40));
        }
        else if (str.Equals(ADDGOLDINSTALL))
		{
            DiamondManager.Instance.AddDiamond(80);
            UIManager.Instance.ShowTipUI(string.Format(MultiLaguageString.tip_add_diamonds,80));
        }
        else if (str.Equals(ADDPINBALL))
        {
            PinBallManager.Instance.AddPinBallCounter(1);
            Controller.Instance.OnPinBall();
        }
        else if (str.Equals(ADDBALL))
        {
            BallManager.Instance.VideoAddBall();
            UIManager.Instance.ShowTipUI(MultiLaguageString.tip_add_ball);
        }
        else if (str.Equals(CLEARLINE))
        {
            ShapeManager.Instance.VideoClearLine();
        }
        else
        {
            // Every unmatched string falls through to a relive, RELIVE included.
            Controller.Instance.OnGameRelive();
        }

        // Runs after every branch, so every completed reward counts once toward the daily watch
        // task.
        DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_WATCHREWARD,1);
    }

    
    public void M2U_RespPopGift(string isExit)
    {
        if(UIManager.Instance)
        {
            // Only the exact lowercase string "true" passes true.
            UIManager.Instance.ShowGiftUI(isExit.Equals("true"));
        }
        
    }


    /// <summary>
    /// 购买商品成功后的消息
    /// </summary>
    /// <param name="productId"></param>
    public void M2U_Buycompleted(string productId)
    {
        // Either platform's remove-ads id unlocks ad-free mode, so the id of the other platform is
        // accepted as well.
        if (productId == ShopManager.Instance.removeAdsForAdndroid || productId == ShopManager.Instance.removeAdsForIos)
        {
            isNoAD = NOAD;
            PlayerPrefs.SetInt("ad_save_key", isNoAD);
            PlayerPrefs.Save();

            // Hides any banner already on screen, because later banner calls return early through
            // IsNoAD.
            Instance.U2M_HideBannerAd();
        }
        else
        {
            ShopManager.Instance.BuyComplete(productId);
        }

        // The price lookup and event run for every product, remove-ads included.
        double price = ShopManager.Instance.GetPriceById(productId);
        U2M_EventBuySuccess(productId,price);
    }

    public void M2U_RefreshMoreGame(string showRed)
    {
        IsHasMoreGame = true;
        // IsHasMoreGame is set whatever the value; the red point turns on only for the exact
        // string "true".
        if(showRed == "true")
        {
            IsShowRedPoint= true;
        }

    }

    public void M2U_BuyOver()
    {
        UIManager.Instance.HideWaitUI();
    }


    public void M2U_IniterstitialLoadComplete(string msg)
    {
        // Set back to false only in Start.
        IsInterstitialLoadcomplelte = true;
    }


    public void M2U_RestoreCompelete(string sku)
    {
        // Handled like M2U_Buycompleted, but without hiding the banner and without the purchase
        // event.
        if (sku == ShopManager.Instance.removeAdsForAdndroid || sku == ShopManager.Instance.removeAdsForIos)
        {
            isNoAD = NOAD;
            PlayerPrefs.SetInt("ad_save_key", isNoAD);
            PlayerPrefs.Save();
        }
        else
        {
            ShopManager.Instance.RestoreComplete(sku);
        }

    }
}
