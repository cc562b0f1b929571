/*
 * Drives the relive panel shown when a run ends. Each time the panel is enabled, it shows the
 * scores and picks one relive option from ScoreManager's remaining-relive counter. With two
 * relives left it offers an ad; with one left it offers a diamond payment. Disabling the panel
 * destroys both option buttons, so the next enable starts from a clean state.
 */
#define DEBUG
using UnityEngine;
using UnityEngine.UI;

public class ReliveUI : MonoBehaviour {
	public Node reliveByAdsBtnNode;
	public Node relivebyDiamondBtnNode;
	public Text bestScoreLabel;
	public Text scoreLable;
	const int reliveNeedDiamond = 100;

	// Use this for initialization
	void OnEnable () {
		if(bestScoreLabel)
		{
			bestScoreLabel.text = ScoreManager.Instance.BestScore.ToString();
		}
		if(scoreLable)
		{
			scoreLable.text = ScoreManager.Instance.Score.ToString();
		}

		// The first relive goes through an ad and the second costs diamonds. For any other count,
		// neither button is created here.
		if(ScoreManager.Instance.RemainReliveCounter == 2)
		{
			reliveByAdsBtnNode.Create();
			relivebyDiamondBtnNode.Destroy();
			reliveByAdsBtnNode.SetScale(1);
			reliveByAdsBtnNode.Sequence(reliveByAdsBtnNode.Scale(0.5f,1.1f),reliveByAdsBtnNode.Loops());

			// This event is reported only when the ad button is actually shown.
			SDKManager.Instance.U2M_EventRewardPreShow();
		}
		else if(ScoreManager.Instance.RemainReliveCounter == 1)
		{
			reliveByAdsBtnNode.Destroy();
			relivebyDiamondBtnNode.Create();
			relivebyDiamondBtnNode.SetScale(1);
			relivebyDiamondBtnNode.Sequence(relivebyDiamondBtnNode.Scale(0.5f,1.1f),relivebyDiamondBtnNode.Loops());
		}
		else
		{
			
		}
	}

	public void OnDisable()
	{
		if(reliveByAdsBtnNode)
		{
			reliveByAdsBtnNode.Destroy();
		}
		if(relivebyDiamondBtnNode)
		{
			relivebyDiamondBtnNode.Destroy();
		}
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void OnReliveByAdsBtnClick()
    {
        UIManager.Instance.PlayBtnClickSound();
        //播放广告
        SDKManager.Instance.U2M_ShowAdReward(SDKManager.RELIVE);
    }

	public void OnReliveByDiamondBtnClick()
	{
		UIManager.Instance.PlayBtnClickSound();
		// The 100 diamonds are taken only when the player has enough. In that case the game
		// resumes through Controller.OnGameRelive.
		if(DiamondManager.Instance.DiamondAmont >= reliveNeedDiamond)
		{
			DiamondManager.Instance.SubDiamond(reliveNeedDiamond);
			Controller.Instance.OnGameRelive();
		}
		else
		{
			// Without enough diamonds, the panel is simply hidden and the game is not revived.
			UIManager.Instance.HideReliveUI();
		}
	}

	public void OnNothanksBtnClick()
    {
        UIManager.Instance.EnterOverUI();
		SDKManager.Instance.U2M_ShowAdChaping(30);
    }
}
