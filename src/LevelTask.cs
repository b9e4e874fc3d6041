// One level's three tasks, each its kind (coin, score, combo or time), target and text.
public class LevelTask
{
    string[] m_arrKind = new string[3];
    int[] m_arrTarget = new int[3];
    string[] m_arrDescribe = new string[3];

    // arrTask: a task each, as "kind,target,text".
    public LevelTask(string[] arrTask)
    {
        for (int i = 0; i < 3; i++) {
            string[] arrItem = arrTask[i].Split(new char[] { ',' }, 3);
            m_arrKind[i] = arrItem[0];
            m_arrTarget[i] = ConvertType.ToInt(arrItem[1]);
            m_arrDescribe[i] = arrItem[2];
        }
    }

    public string GetTaskDescribe_1() { return m_arrDescribe[0]; }
    public string GetTaskDescribe_2() { return m_arrDescribe[1]; }
    public string GetTaskDescribe_3() { return m_arrDescribe[2]; }

    // The tasks a run met, as the bits 1, 2, 4. Only a run that reached the end line meets any;
    // the time is met within its target (seconds), the others from their target up.
    public int GetTaskState(int iCoin, int iScore, int iCombo, int iTime, bool bFinished)
    {
        int iState = 0;
        for (int i = 0; bFinished && i < 3; i++) {
            int iTarget = m_arrTarget[i];
            bool bMet = false;
            switch (m_arrKind[i]) {
                case "coin": bMet = iCoin >= iTarget; break;
                case "score": bMet = iScore >= iTarget; break;
                case "combo": bMet = iCombo >= iTarget; break;
                case "time": bMet = iTime <= iTarget; break;
            }
            if (bMet) {
                iState |= 1 << i;
            }
        }
        return iState;
    }
}
