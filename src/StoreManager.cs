/*
 * Keeps the store's saved state: the owned ball ids, the ball in use, the extra starting-ball
 * count and two guide flags. The constructor runs once through the singleton. It reads each value
 * from saved preferences, with a default for a first start. Each change method writes its value
 * back and saves at once. The owned ids go into one comma-joined string, and the other values are
 * single ints stored through the Save helper.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家拥有的小球、当前使用的小球、额外初始小球和两个引导状态，全部存档
/// </summary>
public class StoreManager : TSingleton<StoreManager>
{
    #region 变量
    private List<int> ownerBalls = new List<int>();   //已拥有的小球
    private int usedBallId;                           //当前使用的小球
    private int ownInitBallCounter;                   //初始小球数量
    private int guardStateSpeed;                      //加速引导 0:未显示
    private int guardStateBomb;                       //炸弹引导 0:未显示

    public int UsedBallId { get { return usedBallId; } }
    public int OwnInitBallCounter { get { return ownInitBallCounter; } }
    public int GuardStateSpeed { get { return guardStateSpeed; } }
    public int GuardStateBomb { get { return guardStateBomb; } }
    #endregion

    #region 构造函数

    /// <summary>
    /// Ball 1001 is free: owned and used from the first start.
    /// </summary>
    public StoreManager()
    {
        // A first start has no saved key, so the default gives a list holding only 1001; a saved
        // "1001,1004" gives both ids. int.Parse throws if any part is not a whole number.
        foreach (string id in PlayerPrefs.GetString("owner_balls_save_key", "1001").Split(','))
        {
            ownerBalls.Add(int.Parse(id));
        }
        usedBallId = PlayerPrefs.GetInt("used_ball_save_key", 1001);
        ownInitBallCounter = PlayerPrefs.GetInt("init_ball_save_key", 1);
        guardStateSpeed = PlayerPrefs.GetInt("guard_speed_save_key", 0);
        guardStateBomb = PlayerPrefs.GetInt("guard_bomb_save_key", 0);
    }

    #endregion

    #region 业务

    public bool IsOwnerBall(int ballId)
    {
        return ownerBalls.Contains(ballId);
    }

    /// <summary>
    /// 记录已购买的小球
    /// </summary>
    public void BuyBall(int ballId)
    {
        // The check keeps each id in the list only once, so buying an owned ball again changes and
        // saves nothing.
        if (!IsOwnerBall(ballId))
        {
            ownerBalls.Add(ballId);
            PlayerPrefs.SetString("owner_balls_save_key", string.Join(",", ownerBalls));
            PlayerPrefs.Save();
        }
    }

    public void SetUsedBall(int ballId)
    {
        usedBallId = ballId;
        Save("used_ball_save_key", usedBallId);
    }

    /// <summary>
    /// 增加一颗初始小球
    /// </summary>
    public void AddInitBall()
    {
        ownInitBallCounter++;
        Save("init_ball_save_key", ownInitBallCounter);
    }

    public void ChangeGuardStateSpeed()
    {
        guardStateSpeed = 1;
        Save("guard_speed_save_key", guardStateSpeed);
    }

    public void ChangeGuardStateBomb()
    {
        guardStateBomb = 1;
        Save("guard_bomb_save_key", guardStateBomb);
    }

    private void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    #endregion
}
