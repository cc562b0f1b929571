/*
 * Maps store product SKUs to the prices, names, descriptions and ball sprites set in the
 * inspector, and applies the effect of a finished or restored purchase. One instance is kept
 * across scene loads, and later copies destroy themselves in Awake. Start builds a pool of ball
 * ids from both ball arrays, and GetRandomBallSprite draws from that pool. BuyComplete checks the
 * gift SKU first, then the money-ball and diamond arrays, and either unlocks a ball or adds
 * diamonds, driving the UI through other managers' singletons. Lookups scan the arrays in order,
 * return the first match, and fall back to an empty string, zero or a default sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShopManager : MonoBehaviour {

    [Header("remove ads for android")]
    public string removeAdsForAdndroid;

    public float priceForAndroid;

    [Header("remove ads for ios")]
    public string removeAdsForIos;

    public float priceForIos;


    [Header("Gift")]
    public GiftPurchase giftDiamondPurchase;
    
    [Header("buy ball money")]
    public BallProducts[] useMoneyBalls;

    [Header("buy ball diamond")]
    public BallProducts[] useDiamondBalls;

    [Header("diamond purchase")]
    public DiamondPurchase[] diamondPurchase;

    public static ShopManager Instance {get; private set; }

    /// <summary>
    /// Filled once in Start with every money-ball id and every diamond-ball id except 1001; an id
    /// present in both arrays is added twice.
    /// </summary>
    private List<int> ballIdList = new List<int>();

    private void Awake()
    {
        // The first instance wins; any later copy destroys its whole GameObject, so Instance
        // always points at the survivor.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // Use this for initialization
    void Start() {
        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            ballIdList.Add(useMoneyBalls[i].id);
        }
        for (int i = 0; i < useDiamondBalls.Length; i++)
        {
            // Ball 1001 is never put in the random pool.
            if (useDiamondBalls[i].id != 1001)
            {
                ballIdList.Add(useDiamondBalls[i].id);
            }
        }
    }

    public void BuyComplete(string sku)
    {
        // The gift SKU is checked before the arrays and, unlike diamond packs, also closes the
        // gift UI.
        if (sku == giftDiamondPurchase.sku)
        {
            DiamondManager.Instance.AddDiamond(giftDiamondPurchase.value);
            string tipString = string.Format(MultiLaguageString.tip_add_diamonds, giftDiamondPurchase.value);
            UIManager.Instance.ShowTipUI(tipString);
            UIManager.Instance.HideGiftUI();
        }
        else
        {
            // A matching money ball is both granted and equipped. The diamond loop below still
            // runs, so a SKU listed in both arrays would also add diamonds.
            for (int i = 0; i < useMoneyBalls.Length; i++)
            {
                if (sku == useMoneyBalls[i].sku)
                {
                    StoreManager.Instance.BuyBall(useMoneyBalls[i].id);
                    StoreManager.Instance.SetUsedBall(useMoneyBalls[i].id);
                    UIManager.Instance.updateShopUI();
                    UIManager.Instance.HidePayTipUI();
                    break;
                }
            }
            for (int i = 0; i< diamondPurchase.Length; i++)
            {
                if (sku == diamondPurchase[i].sku)
                {
                    DiamondManager.Instance.AddDiamond(diamondPurchase[i].value);
                    string tipString = string.Format(MultiLaguageString.tip_add_diamonds, diamondPurchase[i].value);
                    UIManager.Instance.ShowTipUI(tipString);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Restoring only re-grants money balls; it does not equip them or refresh the UI, and all
    /// other SKUs are ignored.
    /// </summary>
    public void RestoreComplete(string sku)
    {
        for (int i =0;i<useMoneyBalls.Length; i++)
        {
            if (sku == useMoneyBalls[i].sku)
            {
                StoreManager.Instance.BuyBall(useMoneyBalls[i].id);
                break;
            }
        }
    }

    /// <summary>
    /// Money balls are searched before diamond packs; an unknown SKU yields an empty string.
    /// </summary>
    public string GetSkuNameById(string proId)
    {
        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            if (useMoneyBalls[i].sku.Equals(proId))
            {
                return useMoneyBalls[i].skuName;
            }
        }
        for (int i = 0; i < diamondPurchase.Length; i++)
        {
            if (diamondPurchase[i].sku.Equals(proId))
            {
                return diamondPurchase[i].skuName;
            }
        }
        return string.Empty;
    }

    public string GetSkuDescById(string proId)
    {
        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            if (useMoneyBalls[i].sku.Equals(proId))
            {
                return useMoneyBalls[i].skuDesc;
            }
        }
        for (int i = 0; i < diamondPurchase.Length; i++)
        {
            if (diamondPurchase[i].sku.Equals(proId))
            {
                return diamondPurchase[i].skuDesc;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// "F2" gives two decimals with the current culture's separator, e.g. 0.99 becomes "0.99" and 1
    /// becomes "1.00"; an unknown SKU yields "0.00".
    /// </summary>
    public string GetSkuPriceStringById(string proId)
    {
        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            if (useMoneyBalls[i].sku.Equals(proId))
            {
                return useMoneyBalls[i].price.ToString("F2");
            }
        }
        for (int i = 0; i < diamondPurchase.Length; i++)
        {
            if (diamondPurchase[i].sku.Equals(proId))
            {
                return diamondPurchase[i].price.ToString("F2");
            }
        }
        return 0.ToString("F2");
    }

    /// <summary>
    /// Only this lookup knows the remove-ads SKUs, and it checks them before the arrays.
    /// </summary>
    public float GetPriceById(string proId)
    {
        if (proId.Equals(removeAdsForAdndroid))
        {
            return priceForAndroid;
        }

        if (proId.Equals(removeAdsForIos))
        {
            return priceForIos;
        }

        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            if (useMoneyBalls[i].sku.Equals(proId))
            {
                return useMoneyBalls[i].price;
            }
        }
        for(int i = 0; i < diamondPurchase.Length; i++)
        {
            if (diamondPurchase[i].sku.Equals(proId))
            {
                return diamondPurchase[i].price;
            }
        }
        return 0;
    }

    /// <summary>
    /// Diamond balls are searched first. An unknown id falls back to the first diamond ball's
    /// sprite, so useDiamondBalls must not be empty.
    /// </summary>
    public Sprite GetBallSpriteById(int ballId)
    {
        for (int i = 0; i < useDiamondBalls.Length; i++)
        {
            if (useDiamondBalls[i].id == ballId)
            {
                return useDiamondBalls[i].unlockedSprite;
            }
        }
        for (int i = 0; i < useMoneyBalls.Length; i++)
        {
            if (useMoneyBalls[i].id == ballId)
            {
                return useMoneyBalls[i].unlockedSprite;
            }
        }
        return useDiamondBalls[0].unlockedSprite;
    }

    public bool IsCanBuyInitBall()
    {
        // Counts 0 to 4 allow another purchase; 5 or more blocks it.
        return StoreManager.Instance.OwnInitBallCounter < 5;
    }

    public int GetBuyInitBallPrice()
    {
        int price = 0;
        // The price doubles with each owned ball: 1 gives 500, 2 gives 1000, 3 gives 2000 and 4
        // gives 4000. A count of 0, 5 or any other value gives 0.
        switch (StoreManager.Instance.OwnInitBallCounter)
        {
            case 1:
                price = 500;
                break;
            case 2:
                price = 1000;
                break;
            case 3:
                price = 2000;
                break;
            case 4:
                price = 4000;
                break;
            case 5:
                price = 0;
                break;
            default:
                price = 0;
                break;
        }
        return price;
    }

    public Sprite GetRandomBallSprite()
    {
        int count = ballIdList.Count;
        // The integer overload excludes the maximum, so with 6 ids the index falls in 0 to 5. With
        // an empty pool the index is 0, which fails the check below, so ball 1002 is used.
        var index = Random.Range(0, count);
        var ballId = 1002;
        if (index < count) ballId = ballIdList[index];
        return GetBallSpriteById(ballId);
    }

}
