/*
 * Gives a scene component type T one shared instance: Instance returns the stored one while it lives,
 * otherwise finds one in the scene, otherwise adds T to a new GameObject.
 */
using UnityEngine;

public class SingletonBase<T> : MonoBehaviour where T : SingletonBase<T>
{
    private static T m_Instance = null;
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    Debug.LogWarning("No instance of " + typeof(T).ToString() + ", a temporary one is created.");

                    m_Instance = new GameObject("Singleton Instance of " + typeof(T).ToString(), typeof(T)).GetComponent<T>();
                }
            }
            return m_Instance;
        }
    }
}
