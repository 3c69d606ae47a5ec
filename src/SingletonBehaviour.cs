using UnityEngine;

/// <summary>
/// Instance is the one that woke last, so a reloaded level's new object takes over.
/// </summary>
public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
{
    public static T Instance { get; private set; }

    private void Awake()
    {
        Instance = (T)this;
    }
}
