using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Close handler for the market panel; the productBtn array is not read anywhere in this class.
/// </summary>
public class MarketUI : MonoBehaviour
{
    [Header("shop ui component")]
    public GameObject[] productBtn;

    // Use this for initialization
    void Start()
    {
            
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    public void OnClosedBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        UIManager.Instance.HideMarketUI();
    }
}
