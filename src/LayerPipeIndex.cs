/*
 * Keeps pipe ids in the order added, duplicates included, and returns them as a new array.
 */
using System.Collections.Generic;

public class LayerPipeIndex
{
    private List<int> m_listPipeId;

    public LayerPipeIndex()
    {
        m_listPipeId = new List<int>();
    }

    public void Add(int pipeId)
    {
        m_listPipeId.Add(pipeId);
    }

    public int[] GetPipeIdList()
    {
        return m_listPipeId.ToArray();
    }
}
