/*
 * Pairs a layer number with the Transform passed in as the next object.
 */
using UnityEngine;

public class EndNode
{
    public int m_iLayer;
    public Transform m_trsfrmNext;

    public EndNode(int layer, Transform nextBeginObject)
    {
        m_iLayer = layer;
        m_trsfrmNext = nextBeginObject;
    }
}
