/*
 * Purchase prompt for a ball. Show caches the sku's name, description and price from ShopManager
 * so OnPayBtnClick can pass them to the SDK. It also builds a feature description from the ball's
 * config, shows the price and plays a preview for the matching ball. Hide reverses the activation
 * and hides every preview.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PayTipUI : MonoBehaviour {

    public Text desLabel;
    public Text priceLabel;

	public PayAnimObject[] animObj;
	public Animator animator;
	public GameObject payTipAnimObj;

    [System.Serializable]
    public class PayAnimObject{
		public int id;
		public GameObject animObj;
    }

    private string ballSku;
    private int ballId;
    private string ballSkuName;
    private string ballSkuDesc;
    private float ballPrice;

    public void Show(int id,string sku)
    {
        gameObject.SetActive(true);
		payTipAnimObj.SetActive (true);
		ballId = id;
        ballSku = sku;
        ballSkuName = ShopManager.Instance.GetSkuNameById(ballSku);
        ballSkuDesc = ShopManager.Instance.GetSkuDescById(ballSku);
        ballPrice = ShopManager.Instance.GetPriceById(ballSku);


        BallConfig.BallConfigInfo info = BallConfig.GetInstance().GetBallConfigInfo(ballId);
        string des = string.Empty;
        // Each feature line is added only when the config sets that feature; a speed factor of 1.5
        // is shown as 150.
        if (info.initBallCnt > 0){
            des += MultiLaguageString.pay_tip_add_ball + "\n";
        }
        if (info.speedFactor > 1){
            des += string.Format(MultiLaguageString.pay_tip_acc_speed+"\n", (int)(info.speedFactor * 100));
        }
        if (info.destroyEffect != 101)
        {
            des += MultiLaguageString.pay_tip_new_effect;
        }


        if (desLabel)
        {
            desLabel.text = des;
        }
        if (priceLabel)
        {
            double price = ShopManager.Instance.GetPriceById(sku);
            // The price is shown with two decimals and the 元 suffix, so 6 becomes 6.00元.
            string priceString = string.Format("{0:0.00}元", price);
            priceLabel.text = priceString;
        }
        ShowRawImage();

    }
    public void Hide() {
        gameObject.SetActive(false);
		payTipAnimObj.SetActive (false);
		HideRawImage ();
        
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    public void ShowRawImage(){

		if (animator) {
			// Restarts the PayTip state from normalized time 0 on layer 0 each time the tip opens.
			animator.Play ("PayTip", 0, 0);
		}

		// Only the preview whose id equals ballId is shown; with no match, all are hidden.
		for (int i = 0; i < animObj.Length; i++) {
			if (ballId == animObj [i].id) {
				animObj [i].animObj.SetActive (true);
			} else {
				animObj [i].animObj.SetActive (false);
			}
		}
    }

    public void HideRawImage()
    {
		for (int i = 0; i < animObj.Length; i++) {
			animObj [i].animObj.SetActive (false);
		}
    }


    public void OnCloseBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.HidePayTipUI();
    }

    public void OnPayBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        SDKManager.Instance.U2M_BuyProduct(ballSku, ballSkuName,ballSkuDesc, ballPrice);
    }
}
