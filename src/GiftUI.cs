/*
 * Shows a diamond gift offer whose close button can also end the game. Show records whether
 * closing should request exit, and onBtnClose hides the panel through UIManager, then acts on that
 * flag. The confirm button hands ShopManager's gift purchase details to the SDK.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftUI : MonoBehaviour
{
    private bool isCloseExitGame = false;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Show(bool isExit)
    {
        gameObject.SetActive(true);
        isCloseExitGame = isExit;
        Debug.Log(isCloseExitGame);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void onBtnClose()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.HideGiftUI();
        if (isCloseExitGame)
        {
            SDKManager.Instance.U2M_ReqExitGame();
        }
    }

    public void onBtnSureClick()
    {
        GiftPurchase purchase = ShopManager.Instance.giftDiamondPurchase;
        SDKManager.Instance.U2M_BuyProduct(purchase.sku,
                                        purchase.skuName, purchase.skuDesc, purchase.price);
    }


}
