/*
 * A queue whose Enqueue drops the oldest item once Count reaches Limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LimitedQueue<T> : Queue<T>
{
    private int limit = -1;

    public LimitedQueue(int limit)
        : base(limit)
    {
        this.Limit = limit;

    }

    public int Limit
    {
        get { return limit; }
        set { limit = value; }
    }

    /// <summary>
    /// This method hides the base method rather than overriding it, so calls made through a
    /// Queue&lt;T&gt; reference skip the limit.
    /// </summary>
    new public void Enqueue(T item)
    {
        if (this.Count >= this.Limit)
        {
            this.Dequeue();
        }
        base.Enqueue(item);
    }


}
