using UnityEngine;

/// <summary>
/// Base of the scripts that exist once. The newest object to wake becomes the instance, so a Menu
/// scene loaded again brings its own; Instance creates one when there is none.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
    public static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return instance;
        }
    }

    public virtual void Awake()
    {
        instance = (T) this;
    }
}
