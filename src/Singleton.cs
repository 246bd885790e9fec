using UnityEngine;

/// <summary>
/// Base of the game's manager components. Instance finds the component in the scene, or else
/// creates a game object named after T that carries it and is kept across scene loads. The base
/// declares no Awake, Start or OnDestroy, so derived classes are free to declare their own.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is looked up or created again.
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }
}
