using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the shop screen. Start sizes the scroll grid, then creates one button for each ball in
/// ShopManager.useDiamondBalls and shows it as owned or locked and selected or not, using
/// StoreManager. A click on an owned ball selects it. A click on a locked ball buys it with
/// diamonds through DiamondManager and then selects it. The button for buying an extra starting
/// ball is enabled only while ShopManager allows the purchase. Update refreshes the diamond label
/// and that button every frame.
/// </summary>
public class ShopUI : MonoBehaviour {
	[Header("shop ui component")]
	public Text diamondLabel;
	public Text buyInitBallNeedDiamondLabel;
	public GameObject[] productBtn;

	public Transform scrollGrid;
	public GameObject ballBuyPrefab;
	public GameObject[] buyInitBallFg;
	public Button BuyInitBallBtn;

	GameObject selectBox;

	// Use this for initialization
	void Start () {
		//设置Content区域高度
		GridLayoutGroup gridLayout = scrollGrid.GetComponent<GridLayoutGroup> ();
		// The grid height comes from whole rows. For example, 7 balls in 3 columns give 7 / 3 = 2
		// with a remainder, so 3 rows. The height is then 3 × rowHeight minus one spacing, because
		// there is no gap under the last row.
		float rowHeight = gridLayout.cellSize.y + gridLayout.spacing.y;
		int columnCount = gridLayout.constraintCount;
		int rowNum = ShopManager.Instance.useDiamondBalls.Length % columnCount == 0 ? ShopManager.Instance.useDiamondBalls.Length / columnCount : ShopManager.Instance.useDiamondBalls.Length / columnCount + 1;
		float h = rowNum * rowHeight - gridLayout.spacing.y;
		scrollGrid.GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollGrid.GetComponent<RectTransform> ().sizeDelta.x, h);

		for (int i = 0; i < ShopManager.Instance.useDiamondBalls.Length; i++) {
			// This copy is declared inside the loop, so each click handler captures its own ball
			// rather than the last one.
			BallProducts ballInfo = ShopManager.Instance.useDiamondBalls [i];

			GameObject newBallObj = Instantiate (ballBuyPrefab, Vector3.zero, Quaternion.identity);
			newBallObj.transform.SetParent (scrollGrid);
			newBallObj.transform.localScale = Vector3.one;
			Transform unlockImg = newBallObj.transform.Find ("BallUnlockImg");
			Transform lockedImg = newBallObj.transform.Find ("BallLockedImg");
			Transform selectImg = newBallObj.transform.Find ("BallSelectImg");
			unlockImg.GetComponent<Image> ().sprite = ballInfo.unlockedSprite;

			if (StoreManager.Instance.IsOwnerBall (ballInfo.id)) {
				unlockImg.gameObject.SetActive (true);
				lockedImg.gameObject.SetActive (false);
			} else {
				unlockImg.gameObject.SetActive (false);
				lockedImg.gameObject.SetActive (true);
			}

			if (StoreManager.Instance.UsedBallId == ballInfo.id) {
				selectImg.gameObject.SetActive (true);
				// Keeps the highlight of the ball in use; it stays null while the ball in use is
				// not listed here.
				selectBox = selectImg.gameObject;
			} else {
				selectImg.gameObject.SetActive (false);
			}

			// The ball is checked for ownership at click time rather than when the button was
			// built, so a ball bought earlier is treated as owned.
			newBallObj.GetComponent<Button> ().onClick.AddListener (() => {
				UIManager.Instance.PlaySelectBallSound ();
				if (StoreManager.Instance.IsOwnerBall (ballInfo.id)) {
					StoreManager.Instance.SetUsedBall (ballInfo.id);
					if (selectBox) selectBox.SetActive (false);
					selectBox = newBallObj.transform.Find ("BallSelectImg").gameObject;
					selectBox.SetActive (true);
				} else {
					UIManager.Instance.PlayBtnClickSound ();
					// The price is cut down to a whole number of diamonds, so 199.9 becomes 199.
					int needDiamond = (int)ballInfo.price;
					if (DiamondManager.Instance.DiamondAmont >= needDiamond) {
						DiamondManager.Instance.SubDiamond (needDiamond);
						StoreManager.Instance.BuyBall (ballInfo.id);
						// A diamond purchase adds 1 to the daily statistic for using diamonds.
						DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_USEDIAMONDS, 1);
						unlockImg.gameObject.SetActive (true);
						lockedImg.gameObject.SetActive (false);
						StoreManager.Instance.SetUsedBall(ballInfo.id);
						// The old highlight is switched off before the new one is set, so only one
						// ball looks selected.
						if (selectBox) selectBox.SetActive(false);
						selectBox = newBallObj.transform.Find ("BallSelectImg").gameObject;
						selectBox.SetActive (true);
					} else {
						UIManager.Instance.ShowTipUI (MultiLaguageString.tip_lack_of_diamonds);
					}
				}
			});

		}
		UpdateAddInitBallState ();
	}
	#region 按钮回调


	
    public void OnRemoveAdsBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
    }

    public void OnBuyInitBallBtnClick()
	{
		if (ShopManager.Instance.IsCanBuyInitBall ()) {
			UIManager.Instance.PlayBtnClickSound ();
			int need = ShopManager.Instance.GetBuyInitBallPrice();
			// A price of zero or less is never charged, so nothing is bought.
			if (need > 0 && DiamondManager.Instance.DiamondAmont >= need) {
				DiamondManager.Instance.SubDiamond (need);
				StoreManager.Instance.AddInitBall ();
				// The flags and price are refreshed right away so the new ball count and next
				// price appear.
				UpdateAddInitBallState ();
			}
		}
	}

    public void OnWatchRewardBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
        //播放广告
        SDKManager.Instance.U2M_ShowAdReward(SDKManager.ADDGOLD);

    }



    public void OnBackBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
		UIManager.Instance.HideShopUI ();
    }



    #endregion

    // Update is called once per frame
    void Update () {
		if(diamondLabel)
		{
			diamondLabel.text = DiamondManager.Instance.DiamondAmont.ToString();
		}

		if(BuyInitBallBtn)
		{
			// Switching off the Button component stops clicks while the purchase isn't allowed.
			// The button is still shown.
			BuyInitBallBtn.enabled = ShopManager.Instance.IsCanBuyInitBall();
		}
	}

	#region 业务逻辑
	public void UpdateAddInitBallState()
	{
		for (int i = 0; i < buyInitBallFg.Length; i++) {
			// The first OwnInitBallCounter flags are lit. For example, a count of 2 lights flags 0
			// and 1, and all later flags are switched off.
			if(i + 1 <= StoreManager.Instance.OwnInitBallCounter)
			{
				buyInitBallFg[i].SetActive(true);
			}
			else
			{
				buyInitBallFg[i].SetActive(false);
			}
		}
		int price = ShopManager.Instance.GetBuyInitBallPrice ();
		if (price > 0) {
			buyInitBallNeedDiamondLabel.text = price.ToString ();
		} else {
			// When no price is left to show, the label's parent is hidden along with the label.
			buyInitBallNeedDiamondLabel.transform.parent.gameObject.SetActive (false);
		}
	}
	#endregion
}
