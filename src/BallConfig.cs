/*
 * Holds a fixed table of perks for each ball and looks them up by id through one shared instance
 * that is created lazily. Init must run before a lookup can find any row but the first: until then
 * the dictionary is empty, and every id, listed or not, gets the entry for 1001.
 */
using System.Collections.Generic;

/// <summary>
/// 小球配置表：初始小球数、速度系数、消除特效
/// </summary>
public class BallConfig
{
    public class BallConfigInfo
    {
        public int id;
        public int initBallCnt;     //额外初始小球
        public float speedFactor;   //速度系数
        public int destroyEffect;   //消除特效，101 为默认特效

        public BallConfigInfo(int id, int initBallCnt, float speedFactor, int destroyEffect)
        {
            this.id = id;
            this.initBallCnt = initBallCnt;
            this.speedFactor = speedFactor;
            this.destroyEffect = destroyEffect;
        }
    }

    /// <summary>
    /// One entry per ball the shop sells; the first, the free ball 1001, has no perks and serves
    /// any id not listed.
    /// </summary>
    private static readonly BallConfigInfo[] table =
    {
        new BallConfigInfo(1001, 0, 1.0f, 101),
        new BallConfigInfo(1002, 0, 1.0f, 102),
        new BallConfigInfo(1003, 1, 1.0f, 101),
        new BallConfigInfo(2001, 1, 1.2f, 101),
        new BallConfigInfo(2002, 1, 1.0f, 103),
    };

    private static BallConfig instance;

    private Dictionary<int, BallConfigInfo> infos = new Dictionary<int, BallConfigInfo>();

    public static BallConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new BallConfig();
        }
        return instance;
    }

    public void Init()
    {
        foreach (BallConfigInfo info in table)
        {
            // If an id were repeated, the later row would replace the earlier one.
            infos[info.id] = info;
        }
    }

    public BallConfigInfo GetBallConfigInfo(int id)
    {
        BallConfigInfo info;
        // An unknown id, e.g. 9999, falls back to the first row, so a lookup never returns null.
        return infos.TryGetValue(id, out info) ? info : table[0];
    }
}
