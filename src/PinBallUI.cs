/*
 * Pinball screen that mirrors the diamond count every frame and routes its back button to
 * Controller and its free button to a rewarded-ad request through the SDK.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PinBallUI : MonoBehaviour
{

    public Text diamondLabel;
    public Node freeBtn;
    public Node pannel;
    // Use this for initialization
    void Start()
    {

    }
    void OnEnable()
    {
    }
    public void Show()
    {


    }

    private void Update()
    {
        if (diamondLabel)
        {
            diamondLabel.text = DiamondManager.Instance.DiamondAmont.ToString();
        }
    }

    public void OnBackBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        Controller.Instance.OnQuitPinBall();
    }

    public void OnFreeBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        SDKManager.Instance.U2M_ShowAdReward(SDKManager.ADDPINBALL);
    }
}
