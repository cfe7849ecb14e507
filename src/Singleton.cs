using UnityEngine;

/// <summary>
/// Instance is the T in the scene, or a new GameObject with a T when there is none; once the
/// application is quitting it creates nothing.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T instance;
    private static bool applicationIsQuitting;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }

            if (instance == null && !applicationIsQuitting)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }

            return instance;
        }
    }

    public virtual void OnApplicationQuit()
    {
        applicationIsQuitting = true;
    }
}
