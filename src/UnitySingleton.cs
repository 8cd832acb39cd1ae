/*
 * Generic singleton base: Instance returns the cached T, else one found in the scene, else one on
 * a new hidden object; Awake keeps the first instance across scene loads and destroys any other.
 */
using UnityEngine;

public class UnitySingleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    _instance = obj.AddComponent(typeof(T)) as T;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Subclasses that override Awake must call this to register and keep the instance.
    /// </summary>
    public virtual void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        if (_instance == null)
            _instance = this as T;
        else if (_instance != this) Destroy(this.gameObject);
    }
}
