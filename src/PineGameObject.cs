using UnityEngine;

/// <summary>
/// Base of the game's single-instance components.
/// </summary>
public class PineGameObject : MonoBehaviour {

    protected virtual void Awake()
    {
    }

    /// <summary>
    /// Makes this the instance; a later copy destroys itself, its whole object when isDestroyGameObject is set.
    /// </summary>
    protected void CreateSingleton<T>(ref T instance, bool isDontDestroyOnLoad, bool isDestroyGameObject) where T : PineGameObject
    {
        if (instance == null)
        {
            instance = this as T;
            if (isDontDestroyOnLoad)
                DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            if (isDestroyGameObject)
                Destroy(gameObject);
            else
                Destroy(this);
        }
    }
}
