using UnityEngine;

/// <summary>
/// Component singleton: the live component set in Awake, else one found in the scene, else a new
/// object carrying it.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = this as T;
        Init();
    }

    protected virtual void OnDestroy()
    {
        UnInit();
        instance = null;
    }

    protected abstract void Init();

    protected abstract void UnInit();
}
