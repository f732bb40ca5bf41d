/*
 * Gives each manager type T one shared instance: Instance returns the stored one, otherwise finds
 * one in the scene and calls Initialize on it, otherwise adds T to a new GameObject, whose Awake
 * initializes it. Awake lets the first component to wake claim the slot, and every Awake keeps the
 * screen from sleeping.
 */
using UnityEngine;

public abstract class GameManagerSingletonBase<T> : MonoBehaviour where T : GameManagerSingletonBase<T>
{
    public enum Mode
    {
        Normal = 0,
        Size = 1,
    }

    private static T m_Instance = null;
    public static T Instance
    {
        get
        {
            // The search runs only while the field is empty, so the getter calls Initialize only
            // when it fills the field with a component found in the scene.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    Debug.LogWarning("No instance of " + typeof(T).ToString() + ", a temporary one is created.");

                    m_Instance = new GameObject("Singleton Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                    
                    if (m_Instance == null)
                    {
                        Debug.LogError("Problem during the creation of " + typeof(T).ToString());
                    }
                }
                else
                {
                    m_Instance.Initialize();
                }
            }
            return m_Instance;
        }
    }

    public void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
            m_Instance.Initialize();
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public abstract void Initialize();

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    public float m_DelayToGameStartTime = 1.5f;
}
