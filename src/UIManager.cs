/*
 * A singleton that persists across scenes and switches the game's UI panels on and off. While
 * enabled, it listens to Controller.GameStateChanged and shows or hides the start, game, pause,
 * over and pinball panels for each listed old/new state pair. Other methods open the shop, market,
 * tip, guard, relive, daily task, pay tip and gift panels on request and forward calls to their
 * scripts. Reset returns every panel to the start screen and caches the GameUI script that the
 * GameUI helper methods depend on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sys;

public class UIManager : MonoBehaviour {
	[Header ("ui component")]
	public GameObject startUI;
	public GameObject gameUI;
	public GameObject pauseUI;
	public GameObject shopUI;
	public GameObject overUI;

	public GameObject marketUI;
	public GameObject waitUI;
	public GameObject pinBallUI;

	public GameObject tipUI;

	//guard
	public GameObject guardUI;

	//relive
	public GameObject reliveUI;

    //daily task
    public GameObject DailyTaskUI;

	public GiftUI giftUI;

	public GuardUI guardUIScript;

	private GameUI gameUIScript;

	public PayTipUI payTipUIScript;

	[HideInInspector]
	public string tipString = string.Empty;

	[HideInInspector]
	public bool isGameUIVideoClearTimeOut = true;

	[HideInInspector]
	public long speedUpBtnTime;

	[HideInInspector]
	public bool isCanUseItem;

	public static UIManager Instance {
		get;
		private set;
	}
	/// <summary>
	/// A second copy destroys its own GameObject, and the first copy keeps Instance.
	/// DontDestroyOnLoad keeps the surviving copy alive across scene loads.
	/// </summary>
	void Awake () {
		if (Instance != null) {
			Destroy (gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (this);
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means state changes are handled only while
	/// this component is enabled.
	/// </summary>
	void OnEnable () {
		Controller.GameStateChanged += OnGameStateChanged;
	}

	void OnDisable () {
		Controller.GameStateChanged -= OnGameStateChanged;
	}

	void Start () {
		Reset ();
		// Invoke finds the method by its name, so renaming ReqPopGift breaks this call made one
		// second later.
		Invoke ("ReqPopGift", 1f);
	}
	void Update () {
		
	}

	public void PlayBtnClickSound () {
		SoundManager.Instance.Play (SoundManager.Instance.btnClickSound.clip, 1f, 1f);
	}

	public void PlaySelectBallSound () {
		SoundManager.Instance.Play (SoundManager.Instance.selectBallSound.clip, 1f, 1f);
	}
		
	public void Reset () {
		startUI.SetActive (true);
		gameUI.SetActive (false);
		pauseUI.SetActive (false);
		shopUI.SetActive (false);
		marketUI.SetActive (false);
		overUI.SetActive (false);
		waitUI.SetActive (false);
		pinBallUI.SetActive (false);
		tipUI.SetActive (false);
		guardUI.SetActive (false);
		reliveUI.SetActive (false);

		giftUI.Hide();
		// The GameUI helper methods below rely on this cached reference and skip their work while
		// it is null.
		gameUIScript = gameUI.GetComponent<GameUI> ();
	}

	/// <summary>
	/// Only the listed transitions change panels. Any other pair, such as READY to OVER, leaves
	/// every panel as it is.
	/// </summary>
	public void OnGameStateChanged (Game_State oldState, Game_State newState) {
		if (oldState == Game_State.GAME_ST_READY && newState == Game_State.GAME_ST_PLAYING) {
			startUI.SetActive (false);
			gameUI.SetActive (true);
		} else if (oldState == Game_State.GAME_ST_PLAYING && newState == Game_State.GAME_ST_PAUSE) {
			pauseUI.SetActive (true);
		} else if (oldState == Game_State.GAME_ST_PAUSE && newState == Game_State.GAME_ST_PLAYING) {
			pauseUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_PLAYING && newState == Game_State.GAME_ST_OVER) {
			overUI.SetActive (true);
			gameUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_OVER && newState == Game_State.GAME_ST_READY) {
			startUI.SetActive (true);
			overUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_READY && newState == Game_State.GAME_ST_PINBALL) {
			pinBallUI.SetActive (true);
			startUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_PINBALL && newState == Game_State.GAME_ST_READY) {
			startUI.SetActive (true);
			pinBallUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_PAUSE && newState == Game_State.GAME_ST_PLAYING) {
			gameUI.SetActive (true);
			pauseUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_PAUSE && newState == Game_State.GAME_ST_READY) {
			startUI.SetActive (true);
			gameUI.SetActive (false);
			pauseUI.SetActive (false);
		} else if (oldState == Game_State.GAME_ST_OVER && newState == Game_State.GAME_ST_PLAYING) {
			gameUI.SetActive (true);
			HideReliveUI ();
			overUI.SetActive (false);
		}
	}
	public void ShowShopUI () {
		// While a round is paused or running, the banner ad is hidden and the time scale is set to
		// 1.0 for the shop. HideShopUI undoes both, restoring the equipped ball's own time scale.
		if (Controller.Instance.GameState == Game_State.GAME_ST_PAUSE || Controller.Instance.GameState == Game_State.GAME_ST_PLAYING) {
			SDKManager.Instance.U2M_HideBannerAd ();
			ShapeManager.Instance.ChangeTimeScale (1.0f);
		}
		shopUI.SetActive (true);
	}

    public void updateShopUI()
    {
        if(shopUI.activeSelf)
        {
            shopUI.GetComponent<NewShopUI>().updateMoneyBall();
        }
    }

	public void HideShopUI () {
		if (Controller.Instance.GameState == Game_State.GAME_ST_PAUSE || Controller.Instance.GameState == Game_State.GAME_ST_PLAYING) {
            SDKManager.Instance.U2M_ShowBannerAd();
            ShapeManager.Instance.ChangeTimeScale(BallManager.Instance.GetBallTimeScale(StoreManager.Instance.UsedBallId));
		}
		shopUI.SetActive (false);
	}

	public void ShowMarketUI () {
		marketUI.SetActive (true);
	}

	public void HideMarketUI () {
		marketUI.SetActive (false);
	}

	public void ShowWaitUI () {
		waitUI.SetActive (true);
	}

	public void HideWaitUI () {
		waitUI.SetActive (false);
	}

	public void UpdatePinBallUI () {
		if (pinBallUI.activeSelf) {
			pinBallUI.GetComponent<PinBallUI> ().Show ();
		}
	}
		

	public void ShowTipUI (string str) {
		tipString = str;
		// Turning the panel off first makes Unity run its OnEnable again, even when a tip is
		// already showing, so its enable logic reruns with the new tipString.
		tipUI.SetActive (false);
		tipUI.SetActive (true);
	}

	public void HideTipUI () {
		tipUI.SetActive (false);
	}

	public void ShowGuardUI (int flag) {
		if (guardUIScript == null)
			return;

		// Flag 1 grants 5 diamonds only when three conditions hold: the equipped ball's time scale
		// is exactly 1.0, the speed guard state is 0, and the bomb guard state is not 0. Flag 2
		// grants 50 diamonds when the bomb guard state is 0. Each grant then calls the matching
		// ChangeGuardState method and shows the guard panel with the flag. Any other flag, or an
		// unassigned guard script, does nothing.
		if (flag == 1) {
			if (BallManager.Instance.GetBallTimeScale (StoreManager.Instance.UsedBallId) != 1.0f)
				return;

			if (StoreManager.Instance.GuardStateSpeed == 0 && StoreManager.Instance.GuardStateBomb != 0) {
				DiamondManager.Instance.AddDiamond (5);
				StoreManager.Instance.ChangeGuardStateSpeed ();
				guardUIScript.Show (flag);
			}
		} else if (flag == 2) {
			if (StoreManager.Instance.GuardStateBomb == 0) {
				DiamondManager.Instance.AddDiamond (50);
				StoreManager.Instance.ChangeGuardStateBomb ();
				guardUIScript.Show (flag);
			}
		} else {
			return;
		}
	}

	public void HideGuardUI () {
		guardUI.SetActive (false);
	}

	public void ShowReliveUI () {
		// Unity's bool check on the GameObject makes these methods do nothing when the reference
		// is unassigned or destroyed.
		if (reliveUI) {
			reliveUI.SetActive (true);
		}
	}

	public void HideReliveUI () {
		if (reliveUI) {
			reliveUI.SetActive (false);
		}
	}

	public void EnterOverUI () {
		if (overUI) {
			HideReliveUI ();
			overUI.SetActive (true);
		}
	}

	public void GameUIAddScoreAnimate () {
		if (gameUI.activeSelf && gameUIScript) {
			gameUIScript.addScoreAnimate ();
		}
	}

	public void GameUIShowHaveTry () {
		if (gameUI.activeSelf && gameUIScript) {
		}
	}

	public void GameUIUpdateSpeedBtn () {
		if (gameUI.activeSelf && gameUIScript) {
			gameUIScript.HideSpeedUpBtn ();
		}
	}

	public void ShowDailyTaskUI()
	{
        if (DailyTaskUI)
        {
            DailyTaskUI.SetActive(true);
        }
	}

	public void HideDailyTaskUI()
	{
        if (DailyTaskUI)
        {
            DailyTaskUI.SetActive(false);
        }
		// After closing, the red point is refreshed on whichever of the start and over panels is
		// active.
		Instance.RefreshDailyRedPoint();
	}

	public void RefreshDailyRedPoint()
	{
		if (startUI.activeSelf)
		{
			startUI.GetComponent<StartUI>().RefreshDailyRedPoint();
		}
		if (overUI.activeSelf)
		{
			overUI.GetComponent<OverUI>().RefreshDailyRedPoint();
		}
	}

	public void ShowPayTipUI (int id, string sku) {
		if (payTipUIScript) {
			payTipUIScript.Show (id,sku);
		}
	}

	public void HidePayTipUI () {
		if (payTipUIScript) {
			payTipUIScript.Hide ();
		}
	}

	public void ReqPopGift () {
		if (SDKManager.Instance) {
			SDKManager.Instance.U2M_ReqPopGift();
		}
	}

	public void ShowGiftUI (bool isExit) {
		if (giftUI) {
			giftUI.Show (isExit);
		}
	}
	public void HideGiftUI () {
		giftUI.Hide ();
	}
}

/// <summary>
/// These are display strings for tips and labels. The placeholders are string.Format items: {0:D}
/// takes an integer, {0:F2} shows a number with two decimals (such as 12.50), and {0:D1} shows an
/// integer of at least one digit.
/// </summary>
public class MultiLaguageString {
	public static string tip_lack_of_diamonds = "钻石不足";
	public static string tip_no_video = "暂无视频广告";
	public static string tip_add_diamonds = "获得{0:D}颗钻石!";
	public static string tip_add_ball = "获得一颗初始小球!";
	public static string medal_tip = "恭喜你超越了{0:F2}%其他玩家!";
	public static string best = "最高分";
	public static string no_thanks = "不用";

	public static string pay_tip_add_ball = "增加一颗初始小球";
	public static string pay_tip_acc_speed = "速度提升 {0:D1}%";
	public static string pay_tip_new_effect = "获得新的特效";
}
