/*
 * Gives each subclass T a lazily created instance. The first read of Instance makes a GameObject
 * named Singleton_ plus the type name, keeps it across scene loads and adds T to it.
 */
using UnityEngine;

public class SingletonGameObject<T> : MonoBehaviour where T : SingletonGameObject<T>
{
    private bool m_isDataInited;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                string objName = "Singleton_" + typeof(T);
                GameObject obj = new GameObject(objName);

                DontDestroyOnLoad(obj);
                s_instance = obj.AddComponent<T>();
            }
            return s_instance;
        }
    }

    private static T s_instance;
}
