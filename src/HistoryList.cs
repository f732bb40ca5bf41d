/*
 * Keeps an undo/redo list of at most max items. m_index marks the current item, and -1 means the
 * position before the first item.
 */
using UnityEngine;
using System.Collections.Generic;

public class HistoryList<T>
{
    private List<T> m_List = new List<T>();
    private int m_index = -1;

    public HistoryList( int max )
    {
        m_List.Capacity = max;
    }

    public void Add(T item)
    {
        int count = m_List.Count;
        // 길이 보다 작으면 이후 항목은 모두 삭제.
        if (0 < count )
        {
            // After undos, Add drops the items past the current one. For example, A,B,C at index 0
            // followed by Add D gives A,D at index 1.
            if (count >  m_index+1)
            {
            
                int index = 0 > m_index ? 0 : m_index + 1;
                m_List.RemoveRange(index, count - index);
            }
        }

        // When the list is full, Add drops the oldest item and shifts the index back. With max 3,
        // A,B,C at index 2 followed by Add D gives B,C,D at index 2.
        if ( m_List.Count >= m_List.Capacity)
        {
            m_index--;
            m_List.RemoveAt(0);
        }

        m_List.Add(item);

        m_index++;
    }

    public T Undo()
    {
        if (0 >= m_List.Count)
        {
            return default(T);
        }

        m_index--;
        if (0 > m_index)
        {
            m_index = -1;
            return default(T);
        }
        return m_List[m_index];
    }

    public T Redo()
    {
        if (0 >= m_List.Count)
        {
            return default(T);
        }
        m_index++;
        if ( m_List.Count <= m_index)
        {
            m_index = m_List.Count-1;
            return default(T);
        }
        return m_List[m_index];
    }

    public void Clear()
    {
        m_index = -1;
        m_List.Clear();
    }
}
