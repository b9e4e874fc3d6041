using System.Collections.Generic;
using UnityEngine;

// Every level's tasks, from Data/levelTask: a line a level, in level order, with its three tasks
// ("kind,target,text") separated by '|'.
public class LevelTaskMgr
{
    List<LevelTask> m_listLevelTask = new List<LevelTask>();

    public LevelTaskMgr()
    {
        TextAsset data = Resources.Load("Data/levelTask") as TextAsset;
        foreach (string strLine in data.text.Split('\n')) {
            string[] arrTask = strLine.Trim().Split('|');
            if (arrTask.Length == 3) {
                m_listLevelTask.Add(new LevelTask(arrTask));
            }
        }
    }

    // iLevelIndex counts from 0.
    public LevelTask GetLevelTaskInfo(int iLevelIndex)
    {
        return m_listLevelTask[iLevelIndex];
    }
}
