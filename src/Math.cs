/// <summary>
/// Named Math so that files with using System reach this class, not System.Math.
/// </summary>
public class Math
{
    /// <summary>
    /// 随机整数，包含 min 和 max
    /// </summary>
    public static int Random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }
}
