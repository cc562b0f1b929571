using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Plays the short tip popup each time it is enabled and stops its tweens when it is disabled. Once
/// the image animation ends, UIManager hides the tip, which disables this popup.
/// </summary>
public class TipUI : MonoBehaviour {
	public Node image;
	public Node text;
	bool isStart;

    void OnEnable () {
		TipAnimate ();
    }

	void OnDisable()
	{
		StopAnimate ();
	}

	void Start()
	{
	}


	public void TipAnimate()
	{
		if (image) {
			image.StopTweens ();
			// The image starts flat. It grows for 0.4 s, holds for 1 s, shrinks for 0.4 s, and
			// then hides the tip after 1.8 s in total.
			image.SetScale (1f, 0f, 1f);
			// SetUpdate(true) makes the DOTween steps ignore Time.timeScale, so the tip still
			// plays while the game is paused.
			image.Sequence (image.Scale (0.4f, 1, 1, 1).SetUpdate(true),
				image.Delay (1f).SetUpdate(true),
				image.Scale (0.4f, 1, 0, 1).SetUpdate(true),
				image.Finish (() => {
					UIManager.Instance.HideTipUI ();
				}).SetUpdate(true)).SetUpdate(true);
		}

		if (text) {
			text.GetComponent<Text> ().text = UIManager.Instance.tipString;
			text.StopTweens ();
			text.SetFade (0);
			// The text waits 0.2 s, fades in for 0.2 s, holds for 1 s and fades out for 0.2 s. It
			// finishes at 1.6 s, before the image closes.
			text.Sequence (text.Delay (0.2f).SetUpdate(true),
				text.Fade (0.2f, 1).SetUpdate(true),
				text.Delay (1f).SetUpdate(true),
				text.Fade (0.2f,0).SetUpdate(true)).SetUpdate(true);
		}
	}

	public void StopAnimate()
	{
		if (image) {
			image.StopTweens ();
		}
		if(text)
		{
			text.StopTweens ();
		}
	}
}
