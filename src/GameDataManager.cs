/// <summary>
/// 本局道具状态
/// </summary>
public class GameDataManager : TSingleton<GameDataManager>
{
    /// <summary>
    /// Ends the round's item state: the speed-up button is usable again next round. The score is
    /// left for the revive screen.
    /// </summary>
    public void Reset()
    {
        UIManager.Instance.speedUpBtnTime = 0;
    }
}
