// One level's three tasks, as their texts.
public class LevelTask
{
    string[] m_arrDescribe;

    public LevelTask(string[] arrDescribe)
    {
        m_arrDescribe = arrDescribe;
    }

    public string GetTaskDescribe_1() { return m_arrDescribe[0]; }
    public string GetTaskDescribe_2() { return m_arrDescribe[1]; }
    public string GetTaskDescribe_3() { return m_arrDescribe[2]; }
}
