using UnityEngine;
using UnityEngine.UI;
[DisallowMultipleComponent]
public class StartUI : MonoBehaviour {
	[Header("start ui component")]
	public GameObject musicOnBtn;
	public GameObject musicOffBtn;
	public GameObject vibratorOnBtn;
	public GameObject vibratorOffBtn;
	public GameObject restoreBtn;
	public Text diamondLabel;
	public GameObject dailyRedPoint;
	bool isStart;
	// Use this for initialization
	void OnEnable () {
		// On the first enable OnEnable runs before Start, so the flag is still false and Start
		// does the first refresh. Later enables refresh here.
		if(isStart){
			RefreshDailyRedPoint ();
		}
	}

	void Start () {
		// The restore button is hidden when the menu first starts.
		restoreBtn.SetActive (false);
		isStart = true;
		RefreshDailyRedPoint ();
	}
	// Update is called once per frame
	void Update () {
		if (diamondLabel) {
			diamondLabel.text = DiamondManager.Instance.DiamondAmont.ToString ();
		}
		//声音开关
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

		//震动开关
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
		// The new-day flag is cleared on the first frame it is found set. This menu does nothing
		// else with it.
		if (DailyTaskManager.Instance.isNewDay)
		{
			DailyTaskManager.Instance.isNewDay = false;
		}

	}

	public void RefreshDailyRedPoint(){
		if (dailyRedPoint) {
			// The dot is visible only while at least one daily task is complete.
			bool show = DailyTaskManager.Instance.HasCompleteTask ();
			dailyRedPoint.SetActive (show);
		}
	}

	//-------------businness------------------
	public void OnPlayBtnClick(){
        UIManager.Instance.PlayBtnClickSound();
		Controller.Instance.OnGameStart ();
	}

	public void OnLuckBtnClick()
	{
        UIManager.Instance.PlayBtnClickSound();
		// The luck button goes to the pinball mode through Controller.OnPinBall.
		Controller.Instance.OnPinBall ();
	}

	public void OnDailyBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound ();
		UIManager.Instance.ShowDailyTaskUI ();
	}

    public void OnMusicOnBtnClick(){
        UIManager.Instance.PlayBtnClickSound();
        // The "on" button turns sound off (OFF goes to the off button), so the button shown
        // reflects the current state.
        SoundManager.Instance.ChangeSoundState((int)Sound_States.ON);
        
    }

    public void OnMusicOffBtnClick(){
        UIManager.Instance.PlayBtnClickSound();
        // The off button passes OFF; the on button above passes ON.
        SoundManager.Instance.ChangeSoundState((int)Sound_States.OFF);

    }

	public void OnShopBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
		UIManager.Instance.ShowShopUI ();
	}

    public void OnVibratorOnBtnClick(){
        UIManager.Instance.PlayBtnClickSound();
        // ON is passed from the on-button and OFF from the off-button, mirroring the sound
        // switches.
        SoundManager.Instance.ChangeVibratorState((int)Sound_States.ON);
      
    }

    public void OnVibratorOffBtnClick(){
        UIManager.Instance.PlayBtnClickSound();
        SoundManager.Instance.ChangeVibratorState((int)Sound_States.OFF);
        
    }
	public void OnRestoreBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
		// SDKManager's restore call is reached only if restoreBtn is shown, and Start hides it.
		SDKManager.Instance.U2M_Restore ();
	}
}
