/*
 * Gives each component type T one shared instance: Instance finds or creates it on first use, and
 * Awake keeps the first across scene loads and destroys any later duplicate's whole GameObject.
 */
using UnityEngine;

public class GenericSingletonClass<T> : MonoBehaviour where T : Component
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
                    GameObject go = new GameObject();
                    go.name = typeof(T).Name;
                    // AddComponent runs Awake, which registers the new instance.
                    instance = go.AddComponent<T>();
                }
            }
 
            return instance;
        }
    }

    public virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }
}
