using System.Collections.Generic;

// First in, last out: Dequeue gives the item queued last.
public class FILOQueue<T>
{
    private List<T> m_listItem = new List<T>();

    public void Enqueue(T item)
    {
        m_listItem.Add(item);
    }

    public T Dequeue()
    {
        T item = m_listItem[m_listItem.Count - 1];
        m_listItem.RemoveAt(m_listItem.Count - 1);
        return item;
    }
}
