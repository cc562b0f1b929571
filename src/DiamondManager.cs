/*
 * Keeps the player's diamond count in memory. It loads the count once from SDKManager when the
 * singleton is built, and writes it back through SDKManager after every add or subtract.
 */
using UnityEngine;

public class DiamondManager : TSingleton<DiamondManager>
{
    #region 变量
    private int diamondAmont = 0;   //钻石数量

    public int DiamondAmont { get { return diamondAmont; } } // 钻石数量接口

    #endregion

    #region 构造函数

    public DiamondManager()
    {
        //钻石数量读档
        diamondAmont = SDKManager.Instance.U2M_GetItemValue(SDKManager.VALID_DIAMOND);
    }

    #endregion

    #region 业务

    /// <summary>
    /// 重置玩家钻石数量
    /// </summary>
    public void ResetDiamondAmont()
    {
        // Only the in-memory count changes here, because SDKManager is not called.
        diamondAmont = 9999;
    }
    /// <summary>
    /// 增加钻石数量
    /// </summary>
    public void AddDiamond(int add)
    {
        diamondAmont += add;
        SDKManager.Instance.U2M_ResetItemValue(SDKManager.VALID_DIAMOND,diamondAmont);
    }

    /// <summary>
    /// 减少钻石数量
    /// </summary>
    public void SubDiamond(int sub)
    {
        // This method takes any amount, so ShopUI and ReliveUI compare DiamondAmont with the cost
        // before calling it.
        diamondAmont -= sub;
        SDKManager.Instance.U2M_ResetItemValue(SDKManager.VALID_DIAMOND,diamondAmont);
    }

    #endregion
}
