/// <summary>
/// Plain (non-component) singleton. The instance is stored before Init runs, so Init may reach
/// Instance again.
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                instance.Init();
            }
            return instance;
        }
    }

    protected abstract void Init();

    protected abstract void UnInit();

    /// <summary>
    /// Drops the instance after calling its UnInit; the next Instance makes a new one.
    /// </summary>
    public static void Release()
    {
        if (instance != null)
        {
            instance.UnInit();
            instance = null;
        }
    }
}
