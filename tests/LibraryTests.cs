/*
 * Unit tests for three helper containers, each checked only through its public calls: a bounded
 * undo/redo history, a queue capped at a fixed length, and the object pool taken from a running
 * program.
 */
using UnityEngine;
using Xunit;

public class LibraryTests : Play
{
    [Fact]
    public void HistoryList_UndoesAndRedoesWithinItsBoundsAndDropsTheOldestWhenFull()
    {
        // With capacity 3, adding A to D leaves B, C and D, so undo walks back to C, then B, and
        // returns null at the oldest end.
        HistoryList<string> history = new HistoryList<string>(3);
        Assert.Null(history.Undo());
        foreach (string item in new[] { "A", "B", "C", "D" }) history.Add(item);
        Assert.Null(history.Redo());
        Assert.Equal("C", history.Undo());
        Assert.Equal("B", history.Undo());
        Assert.Null(history.Undo());
        Assert.Null(history.Undo());
        Assert.Equal("B", history.Redo());
        // Adding after an undo clears what redo could return, so the following redo gives null.
        history.Add("E");
        Assert.Null(history.Redo());
        Assert.Equal("B", history.Undo());
    }

    [Fact]
    public void LimitedQueue_DropsTheOldest()
    {
        // Capacity 2, so the third enqueue pushes out the 1.
        LimitedQueue<int> queue = new LimitedQueue<int>(2);
        queue.Enqueue(1);
        queue.Enqueue(2);
        queue.Enqueue(3);
        Assert.Equal(new[] { 2, 3 }, queue.ToArray());
    }

    [Fact]
    public void ObjectPool_ReusesReturnedObjectsAndDestroysUnknownOnes()
    {
        // The pool instance is taken from the running program, so the shell is started first.
        Start();
        ObjectPool pool = ObjectPool.Instance;
        GameObject sound = pool.GetObjectForType("AudioObject");
        pool.PutObject(sound);
        Assert.False(sound.activeSelf);
        Assert.Same(sound, pool.GetObjectForType("AudioObject"));
        Assert.True(sound.activeSelf);
        Assert.Null(pool.GetObjectForType("nothing"));

        // An object the pool did not hand out is destroyed instead of kept; Unity's overloaded ==
        // makes a destroyed object equal null, which is why Assert.Null is not used.
        GameObject stranger = new GameObject("stranger");
        pool.PutObject(stranger);
        Assert.True(stranger == null);
    }
}
