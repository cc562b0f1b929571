/*
 * Builds the shop screen. On the first Start it wires the diamond-pack buttons to the SDK purchase
 * call, sizes the scroll grid, and creates one tile per money ball and one per diamond ball from
 * ShopManager, showing each tile as locked, unlocked or selected according to StoreManager. A tile
 * click selects an owned ball, opens the pay tip for an unowned money ball, or spends diamonds
 * directly for an unowned diamond ball. selectBox is the one selection marker shared by every tile
 * handler and by updateMoneyBall. isInit delays OnEnable refreshes until Start has built the
 * tiles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;




public class NewShopUI : MonoBehaviour
{
    [Header("shop ui component")]
    public Text diamondLabel;
    public Text buyInitBallNeedDiamondLabel;
    public GameObject[] diamondPurchase;
    public Transform scrollGrid;
    public GameObject ballBuyPrefab;
    public GameObject[] buyInitBallFg;
    public Button BuyInitBallBtn;

    /// <summary>
    /// Marker of the ball currently in use; every handler that selects a ball turns this off before
    /// pointing it at the new tile's marker.
    /// </summary>
    private GameObject selectBox = null;
    /// <summary>
    /// Set only at the end of Start. OnEnable runs before Start on the first activation, so this
    /// flag keeps updateMoneyBall from running before any tile exists.
    /// </summary>
    private bool isInit = false;

    private void OnEnable()
    {
        if (isInit)
        {
            updateMoneyBall();
        }
    }

    // Use this for initialization
    void Start()
    {

        //diamond purchace init
        for (int i = 0; i < diamondPurchase.Length; i++)
        {
            // UI buttons beyond the number of ShopManager packs get no listener, and ShopManager
            // packs beyond the number of buttons are not shown.
            if (i >= ShopManager.Instance.diamondPurchase.Length) break;
            // Declared inside the loop so each listener captures its own pack instead of sharing
            // one variable.
            DiamondPurchase p = ShopManager.Instance.diamondPurchase[i];
            diamondPurchase[i].GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    SDKManager.Instance.U2M_BuyProduct(p.sku, p.skuName, p.skuDesc, p.price);

                }
                );
        }


        GridLayoutGroup grid = scrollGrid.GetComponent<GridLayoutGroup>();
        float height = grid.cellSize.y + grid.spacing.y;
        int columnCount = grid.constraintCount;
        int ballCount = ShopManager.Instance.useMoneyBalls.Length + ShopManager.Instance.useDiamondBalls.Length;
        // Row count is the ceiling of ballCount / columnCount: 7 balls in 3 columns give 2 full
        // rows plus a partial one, so 3. This requires constraintCount to be at least 1.
        int rows = ballCount % columnCount == 0 ? ballCount / columnCount : ballCount / columnCount + 1;
        // Content height is rows times (cell height + spacing). For example, 3 rows with a cell
        // height of 200 and spacing of 20 give 660, so the scroll view can reach the last row.
        float newHeight = rows * height;
        scrollGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollGrid.GetComponent<RectTransform>().sizeDelta.x, newHeight);


        //可用钱买的球
        for (int i = 0; i < ShopManager.Instance.useMoneyBalls.Length; i++)
        {
            BallProducts ballInfo = ShopManager.Instance.useMoneyBalls[i];
            GameObject newBallObj = GameObject.Instantiate(ballBuyPrefab, Vector3.zero, Quaternion.identity);
            // SetParent keeps the world transform by default, so localScale is reset to one
            // afterwards to drop any scale taken on from the grid's hierarchy.
            newBallObj.transform.SetParent(scrollGrid);
            newBallObj.transform.localScale = Vector3.one;

            // Only money-ball tiles are stored back on their ShopManager entry. updateMoneyBall
            // refreshes tiles through this reference, so diamond-ball tiles are never refreshed
            // there.
            ShopManager.Instance.useMoneyBalls[i].obj = newBallObj;

            // The prefab must have children with these exact names. Find returns null otherwise,
            // and the GetComponent calls below would then throw.
            Transform describleImg = newBallObj.transform.Find("DescribleImg");
            Transform unlockImg = newBallObj.transform.Find("BallUnlockImg");
            Transform lockedImg = newBallObj.transform.Find("BallLockedImg");
            Transform selectImg = newBallObj.transform.Find("BallSelectImg");
            describleImg.GetComponent<Image>().sprite = ballInfo.describleSprite;
            unlockImg.GetComponent<Image>().sprite = ballInfo.unlockedSprite;
            lockedImg.GetComponent<Image>().sprite = ballInfo.lockedSprite;

            if (StoreManager.Instance.IsOwnerBall(ballInfo.id))  //是否解锁
            {
                unlockImg.gameObject.SetActive(true);
                lockedImg.gameObject.SetActive(false);
            }
            else
            {
                unlockImg.gameObject.SetActive(false);
                lockedImg.gameObject.SetActive(true);
            }
            if (StoreManager.Instance.UsedBallId == ballInfo.id)
            {
                selectImg.gameObject.SetActive(true);
                // If no listed ball matches UsedBallId, selectBox stays null until a click
                // selects a ball.
                selectBox = selectImg.gameObject;
            }
            else
            {
                selectImg.gameObject.SetActive(false);
            }
            // An owned ball that is not in use becomes the used ball and takes the marker. An
            // owned ball already in use does nothing. An unowned ball opens the pay tip with its
            // id and sku. This handler does not update the tile after that, so a later OnEnable
            // and updateMoneyBall show the new state.
            newBallObj.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (StoreManager.Instance.IsOwnerBall(ballInfo.id))     //已获取过此球
                    {

                        if (StoreManager.Instance.UsedBallId != ballInfo.id)
                        {
                            UIManager.Instance.PlaySelectBallSound();
                            StoreManager.Instance.SetUsedBall(ballInfo.id);
                            // The Unity object test treats a destroyed marker as absent.
                            if (selectBox) selectBox.SetActive(false);
                            selectBox = newBallObj.transform.Find("BallSelectImg").gameObject;
                            selectBox.SetActive(true);
                        }
                    }
                    else                                                    //否则，商店购买
                    {
                        UIManager.Instance.PlayBtnClickSound();
                        UIManager.Instance.ShowPayTipUI(ballInfo.id, ballInfo.sku);
                    }

                }
                );

        }

        //可用钻石买的球
        for (int i = 0; i < ShopManager.Instance.useDiamondBalls.Length; i++)
        {

            BallProducts ballInfo = ShopManager.Instance.useDiamondBalls[i];
            GameObject newBallObj = GameObject.Instantiate(ballBuyPrefab, Vector3.zero, Quaternion.identity);
            newBallObj.transform.SetParent(scrollGrid);
            newBallObj.transform.localScale = Vector3.one;

            // Same tile setup as the money balls, except the tile is not stored on its ShopManager
            // entry.
            Transform describleImg = newBallObj.transform.Find("DescribleImg");
            Transform unlockImg = newBallObj.transform.Find("BallUnlockImg");
            Transform lockedImg = newBallObj.transform.Find("BallLockedImg");
            Transform selectImg = newBallObj.transform.Find("BallSelectImg");
            
            describleImg.GetComponent<Image>().sprite = ballInfo.describleSprite;
            unlockImg.GetComponent<Image>().sprite = ballInfo.unlockedSprite;
            lockedImg.GetComponent<Image>().sprite = ballInfo.lockedSprite;

            if (StoreManager.Instance.IsOwnerBall(ballInfo.id))  //是否解锁
            {
                unlockImg.gameObject.SetActive(true);
                lockedImg.gameObject.SetActive(false);
            }
            else
            {
                unlockImg.gameObject.SetActive(false);
                lockedImg.gameObject.SetActive(true);
            }


            if (StoreManager.Instance.UsedBallId == ballInfo.id)
            {
                selectImg.gameObject.SetActive(true);
                selectBox = selectImg.gameObject;
            }
            else
            {
                selectImg.gameObject.SetActive(false);
            }
            // Owned balls are selected just as in the money-ball handler. Unowned balls are bought
            // on the spot with diamonds and the tile is updated in place, with no pay tip.
            newBallObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (StoreManager.Instance.IsOwnerBall(ballInfo.id))      //已获取过此球
                {
                    if (StoreManager.Instance.UsedBallId != ballInfo.id)
                    {
                        UIManager.Instance.PlaySelectBallSound();
                        StoreManager.Instance.SetUsedBall(ballInfo.id);
                        if (selectBox) selectBox.SetActive(false);
                        selectBox = newBallObj.transform.Find("BallSelectImg").gameObject;
                        selectBox.SetActive(true);
                    }
                }
                else                                                    //否则，商店购买
                {
                    UIManager.Instance.PlayBtnClickSound();
                    // The price is truncated to an integer, so a price of 99.9 costs 99 diamonds.
                    int needDiamond = (int)ballInfo.price;
                    // Exactly enough diamonds is accepted: holding 100 against a price of 100 buys
                    // the ball and leaves 0.
                    if (DiamondManager.Instance.DiamondAmont >= needDiamond)          //钻石足够
                    {
                        // Diamonds are deducted before the ball is recorded as bought. The
                        // daily-task counter for diamond use then rises by one per purchase.
                        DiamondManager.Instance.SubDiamond(needDiamond);           //钻石账户减去此次购买的钻石

                        StoreManager.Instance.BuyBall(ballInfo.id);            //记录已购买
                        DailyTaskManager.Instance.RefreshDailyData(Daily_Value_Index.DAILY_IDX_USEDIAMONDS, 1);
                        // Flips this tile to unlocked right away, since updateMoneyBall only
                        // covers money-ball tiles.
                        unlockImg.gameObject.SetActive(true);
                        lockedImg.gameObject.SetActive(false);
                        // A newly bought ball becomes the used ball at once and takes the
                        // selection marker.
                        StoreManager.Instance.SetUsedBall(ballInfo.id);        //设为当前选中
                        if (selectBox) selectBox.SetActive(false);
                        selectBox = newBallObj.transform.Find("BallSelectImg").gameObject;
                        selectBox.SetActive(true);
                    }
                    else
                    {
                        // When diamonds are short, nothing is charged or recorded; only a tip is
                        // shown.
                        UIManager.Instance.ShowTipUI(MultiLaguageString.tip_lack_of_diamonds);
                    }
                }

            }
            );
        }
        // Draws the init-ball slots and price once the tiles exist. isInit is set last so OnEnable
        // refreshes only after a complete setup.
        UpdateAddInitBallState();
        isInit = true;
    }

    /// <summary>
    /// Buys one extra initial ball with diamonds when ShopManager allows it. With a price of zero
    /// or less, neither branch runs, so nothing is charged or added. With too few diamonds, only
    /// the tip is shown. After a purchase, the slot indicators and the price are redrawn.
    /// </summary>
    public void OnBuyInitBallBtnClick()
    {
        if (ShopManager.Instance.IsCanBuyInitBall())
        {

            UIManager.Instance.PlayBtnClickSound();
            int price = ShopManager.Instance.GetBuyInitBallPrice();
            if (price > 0 && DiamondManager.Instance.DiamondAmont < price)
            {
                UIManager.Instance.ShowTipUI(MultiLaguageString.tip_lack_of_diamonds);
            }
            if (price > 0 && DiamondManager.Instance.DiamondAmont >= price)
            {
                DiamondManager.Instance.SubDiamond(price);
                StoreManager.Instance.AddInitBall();
                UpdateAddInitBallState();
            }
        }
    }

    public void OnBackBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.HideShopUI();
    }

    /// <summary>
    /// Polls every frame so the diamond count and the init-ball button follow changes made outside
    /// this screen. Setting enabled on the Button component turns its click handling on or off
    /// without hiding it.
    /// </summary>
    private void Update()
    {
        if (diamondLabel)
        {
            diamondLabel.text = DiamondManager.Instance.DiamondAmont.ToString();
        }
        if (BuyInitBallBtn)
        {
            BuyInitBallBtn.enabled = ShopManager.Instance.IsCanBuyInitBall();
        }
    }

    /// <summary>
    /// 更新加入初始化小球的状态
    /// </summary>
    public void UpdateAddInitBallState()
    {
        // Lights the first OwnInitBallCounter slots. With a counter of 2 and four slots, slots 0
        // and 1 are on and slots 2 and 3 are off; a counter above the slot count lights all of
        // them.
        for (int i = 0; i < buyInitBallFg.Length; i++)
        {
            if (i + 1 <= StoreManager.Instance.OwnInitBallCounter)
            {
                buyInitBallFg[i].SetActive(true);
            }
            else
            {
                buyInitBallFg[i].SetActive(false);
            }
        }
        int price = ShopManager.Instance.GetBuyInitBallPrice();
        // A price of zero or less hides the price label's parent object instead of showing a
        // number.
        if (price > 0)
        {
            buyInitBallNeedDiamondLabel.text = price.ToString();
        }
        else
        {
            buyInitBallNeedDiamondLabel.transform.parent.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Refreshes the lock state and selection marker of money-ball tiles from StoreManager when the
    /// shop is enabled again. Entries without a stored tile are skipped. Diamond-ball tiles and
    /// their markers are left as they are.
    /// </summary>
    public void updateMoneyBall()
    {
        //可用钱买的球
        for (int i = 0; i < ShopManager.Instance.useMoneyBalls.Length; i++)
        {
            BallProducts ballInfo = ShopManager.Instance.useMoneyBalls[i];
            if (ballInfo.obj)
            {
                Transform unlockImg = ballInfo.obj.transform.Find("BallUnlockImg");
                Transform lockedImg = ballInfo.obj.transform.Find("BallLockedImg");
                Transform selectImg = ballInfo.obj.transform.Find("BallSelectImg");
                unlockImg.GetComponent<Image>().sprite = ballInfo.unlockedSprite;
                lockedImg.GetComponent<Image>().sprite = ballInfo.lockedSprite;

                if (StoreManager.Instance.IsOwnerBall(ballInfo.id))  //是否解锁
                {
                    unlockImg.gameObject.SetActive(true);
                    lockedImg.gameObject.SetActive(false);
                }
                else
                {
                    unlockImg.gameObject.SetActive(false);
                    lockedImg.gameObject.SetActive(true);
                }
                if (StoreManager.Instance.UsedBallId == ballInfo.id)
                {
                    // The previous marker is turned off before this tile's marker becomes
                    // selectBox, so only one marker is tracked.
                    if (selectBox)
                    {
                        selectBox.SetActive(false);
                    }
                    selectImg.gameObject.SetActive(true);
                    selectBox = selectImg.gameObject;
                }
                else
                {
                    selectImg.gameObject.SetActive(false);
                }
            }

        }
    }
}
