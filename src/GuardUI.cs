/*
 * Offers a speed or bomb purchase in a dialog whose panel is picked by Show's flag, spending
 * diamonds through DiamondManager and acting on the board through ShapeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuardUI : MonoBehaviour
{
    public GameObject guardSpeed;
    public GameObject guardBomb;

    public void Show(int flag)
    {
        gameObject.SetActive(true);
        // Flag 1 shows the speed panel and sets the shape time scale to 0, halting shapes while
        // the offer is open; flag 2 shows the bomb panel; any other value activates the dialog
        // with both panels left as they were.
        if (flag == 1)
        {
            guardSpeed.SetActive(true);
            guardBomb.SetActive(false);
            ShapeManager.Instance.ChangeTimeScale(0f);
        }
        else if (flag == 2)
        {
            guardBomb.SetActive(true);
            guardSpeed.SetActive(false);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnbombBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();

        int needDiamond = 50;
        // With fewer than 50 diamonds the dialog simply closes, with no tip and no charge.
        if (DiamondManager.Instance.DiamondAmont >= needDiamond)
        {
            DiamondManager.Instance.SubDiamond(needDiamond);

            ShapeManager.Instance.DestroyLineShape();
        }


        UIManager.Instance.HideGuardUI();
    }

    public void OnSpeedBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        // The dialog is hidden before the diamond check, so a failed purchase still closes it and
        // shows the tip; this method changes the time scale only when the purchase succeeds.
        UIManager.Instance.HideGuardUI();
        int needDiamond = 5;
        if (DiamondManager.Instance.DiamondAmont < needDiamond)
        {
            UIManager.Instance.ShowTipUI(MultiLaguageString.tip_lack_of_diamonds);
            return;
        }

        DiamondManager.Instance.SubDiamond(needDiamond);
        ShapeManager.Instance.ChangeTimeScale(1.6f);

        UIManager.Instance.GameUIUpdateSpeedBtn();
    }
}
