/// <summary>
/// 非Mono的单例：第一次取Instance时创建
/// </summary>
public class SingletonNoMono<T> where T : new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            // For a value type T this is never true, so the default value is returned and new T()
            // is not called.
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
