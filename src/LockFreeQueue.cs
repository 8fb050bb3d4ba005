/*
 * A fixed-size ring buffer whose head and tail only grow, with slots picked by modulo capacity.
 * Enqueue sleeps in 1 ms steps while the buffer is full, and Dequeue returns default(T) when it is
 * empty.
 */
using UnityEngine;
using System.Threading;

public class LockFreeQueue<T>
{
    public LockFreeQueue() : this(64)
    {

    }

    public LockFreeQueue(int count)
    {
		items = new T[count];
        tail = head = 0;
        capacity = count;
    }

    public volatile int head;
    public volatile int tail;

    public T[] items;

    private int capacity;


    public int Count
    {
        get
        {
            return tail - head;
        }
    }

    public bool IsEmpty()
    {
        return head == tail;
    }

    public void Clear()
    {
        head = tail = 0;
    }

    bool IsFull()
    {
        return tail - head >= capacity;
    }

    public void Enqueue(T item)
    {
        while (IsFull())
        {
            Thread.Sleep(1);
        }

        // With capacity 64 and tail 65, the item goes to slot 1; Count is still tail minus head.
        int i = tail % capacity;
        items[i] = item;
        tail++;
    }

    public T Dequeue()
    {
        if (IsEmpty())
        {
            return default(T);
        }

        int i = head % capacity;
        T obj = items[i];
        head++;
        return obj;
    }
}
