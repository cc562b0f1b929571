/*
 * Holds the pinball game's remaining-ball count, read from saved preferences when the single
 * instance is created and saved after each change.
 */
using UnityEngine;

/// <summary>
/// 弹珠小游戏剩余小球数量，存档
/// </summary>
public class PinBallManager : TSingleton<PinBallManager>
{
    private int pinBallCounter = PlayerPrefs.GetInt("pinball_save_key", 0);

    public int PinBallCounter { get { return pinBallCounter; } }

    public void AddPinBallCounter(int add)
    {
        pinBallCounter += add;
        PlayerPrefs.SetInt("pinball_save_key", pinBallCounter);
        PlayerPrefs.Save();
    }
}
