/// <summary>
/// 单例基类：首次访问 Instance 时创建唯一实例
/// </summary>
public class TSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Created on the first read of Instance through the parameterless constructor; later
            // reads return that same object.
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
