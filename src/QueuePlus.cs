using System.Collections.Generic;

/// <summary>
/// A queue of bounded length. EnqueueConstraint drops the oldest items to make room, so the queue
/// keeps the latest capacity items.
/// </summary>
public class QueuePlus<T> : Queue<T>
{
    private int _capacity;

    public QueuePlus(int capacity) : base(capacity)
    {
        _capacity = capacity;
    }

    public void EnqueueConstraint(T item)
    {
        while (Count >= _capacity)
        {
            Dequeue();
        }
        Enqueue(item);
    }
}
