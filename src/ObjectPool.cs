/*
 * Reuses scene objects per prefab, matched by name. GetObjectForType pops a parked copy or
 * instantiates a new one. PutObject resets a returned object, parks it inactive under the
 * container and pushes it back. Each entry's stack is created once, by Awake or by the first
 * request if that comes earlier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : SingletonBase<ObjectPool>
{
	[System.Serializable]
	public class ObjectPoolEntry 
	{
		[SerializeField]
		public GameObject m_Prefab = null;
		[HideInInspector]
		public Stack<GameObject> m_Pool = null;
	}

	public GameObject m_ContainerObject = null;

    public List<ObjectPoolEntry> m_Entries = null;

    private bool m_IsInit = false;

	private void Awake()
	{
		if (m_IsInit == false)
		{
			init();
		}		
	}

	private void init()
	{
		int count = m_Entries.Count;

		for( int i = 0; i < count; ++i )
		{
			ObjectPoolEntry entry = m_Entries[i];
            entry.m_Pool = new Stack<GameObject>();
        }

        m_IsInit = true;
	}

	public GameObject GetObjectForType( string objectType )
	{
		if (m_IsInit == false)	// 게임 초기화가 안되었을시 대비
		{
			init();
		}

		int count = m_Entries.Count;

        // 스택 검색.
        for (int j = 0; j < count; ++j)
        {
            GameObject prefab = m_Entries[j].m_Prefab;

            // The first entry whose prefab name matches wins, so duplicate names share the first
            // stack. An unknown name returns null.
            if (prefab.name == objectType)
            {
                if (m_Entries[j].m_Pool.Count > 0) // Check if pool has object
                {
                    GameObject obj =
                    m_Entries[j].m_Pool.Pop();

                    // Unparents the object from the container, so the caller gets it back at the
                    // scene root.
                    obj.transform.SetParent(null);
                    obj.SetActive(true); // Turn object on

                    return obj; // Return pooled object
                }
                else // Instantiate new object.
                {
                    GameObject obj = Instantiate(prefab);
                   
                    // Dropping the clone suffix that Unity adds keeps the name equal to the
                    // prefab's, which PutObject relies on to find the stack.
                    obj.name = prefab.name;
                    
                    return obj;
                }
            } // End of if
        } // End of for

        return null;
    }

    public void PutObject( GameObject obj)
    {
        int count = m_Entries.Count;

        for( int j = 0; j < count; ++j )
        {
            // Objects whose name matches no entry fall through the loop and are destroyed instead
            // of pooled.
            if (m_Entries[j].m_Prefab.name != obj.name)
            {
                continue;
            }

            // 파티클 시스템 정지
            if (obj.particleSystem != null)
            {
                obj.particleSystem.Pause();
                obj.particleSystem.Stop();
                obj.particleSystem.time = 0;
            }
            
            obj.SetActive(false);
            // 부모 지도 오브젝트로 변경
            obj.transform.SetParent(m_ContainerObject.transform);
            // 이동 속도 0
            if (obj.rigidbody != null)
            {
                obj.rigidbody.velocity = Vector3.zero;
            }

            m_Entries[j].m_Pool.Push(obj);

            return;
        }

        // 스택에 없는 것은 파괴.
        Destroy(obj);
	}
}
