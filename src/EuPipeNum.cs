// A layout's pipe id, the index into CommonData.arrPipePartName and PrefabMgr.m_arrPipePart.
public enum EuPipeNum
{
    enum_pipe_start = 0,
}
