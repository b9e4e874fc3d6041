using System.Collections.Generic;

// One data table: its stat rows in file order, and the UI maxima from the row after them.
public class SlideDataMgr
{
    List<SlideData> m_listData = new List<SlideData>();

    public int UIDisplayMaxSpeed;
    public float UIDisplayMaxRotateSpeed;
    public float UIDisplayAccelerationSpeed;
    public int UIDisplayStability;

    public void AddData(SlideData data)
    {
        m_listData.Add(data);
    }

    // The row, or null when the table has no such row.
    public SlideData GetData(int index)
    {
        if (index < 0 || index >= m_listData.Count)
        {
            return null;
        }
        return m_listData[index];
    }
}
