using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each pipe piece's body: its left, middle and right guide tracks (points local to this
/// transform, in travel order), the rider's slide point along the middle track, and the tools the
/// piece carries.
/// </summary>
public class ComponentData : MonoBehaviour
{
    // Half the distance between the left and right tracks.
    const float TRACK_HALF_WIDTH = 3f;

    public List<Vector3> listVerticesLeft;
    public List<Vector3> listVerticesMid;
    public List<Vector3> listVerticesRight;
    // The second set of tracks of the double pipe (pipe id 10).
    public List<Vector3> otherVerticesLeft;
    public List<Vector3> otherVerticesMid;
    public List<Vector3> otherVerticesRight;

    private int m_iCurSlidePointIndex;

    /// <summary>
    /// Takes the tracks that Pipe read from the model. A placeholder model has no vertices: the
    /// empty lists are then filled from the piece's guide points, children "Point0", "Point1"...
    /// (and "OtherPoint0"... for the second set), the side tracks set off along each point's right.
    /// </summary>
    public void InitPipe(List<Vector3> left, List<Vector3> mid, List<Vector3> right)
    {
        listVerticesLeft = left;
        listVerticesMid = mid;
        listVerticesRight = right;
        if (mid.Count == 0) AddGuidePoints("Point", left, mid, right);
        if (otherVerticesMid == null && transform.FindChild("OtherPoint0") != null)
        {
            InitOtherPos(new List<Vector3>(), new List<Vector3>(), new List<Vector3>());
            AddGuidePoints("OtherPoint", otherVerticesLeft, otherVerticesMid, otherVerticesRight);
        }
    }

    public void InitOtherPos(List<Vector3> left, List<Vector3> mid, List<Vector3> right)
    {
        otherVerticesLeft = left;
        otherVerticesMid = mid;
        otherVerticesRight = right;
    }

    private void AddGuidePoints(string prefix, List<Vector3> left, List<Vector3> mid, List<Vector3> right)
    {
        for (Transform point = transform.FindChild(prefix + 0); point != null; point = transform.FindChild(prefix + mid.Count))
        {
            Vector3 side = point.localRotation * new Vector3(TRACK_HALF_WIDTH, 0f, 0f);
            left.Add(point.localPosition - side);
            mid.Add(point.localPosition);
            right.Add(point.localPosition + side);
        }
    }

    // A reused piece starts the rider again from its first point.
    public void ResetPos()
    {
        m_iCurSlidePointIndex = 0;
    }

    /// <summary>
    /// The middle track and the index of its point nearest to a world position.
    /// </summary>
    public List<Vector3> GetCurNearestPos(Vector3 pos, out int index)
    {
        index = 0;
        float fMin = float.MaxValue;
        for (int i = 0; i < listVerticesMid.Count; ++i)
        {
            float fDis = Vector3.Distance(pos, transform.TransformPoint(listVerticesMid[i]));
            if (fDis < fMin)
            {
                fMin = fDis;
                index = i;
            }
        }
        return listVerticesMid;
    }

    /// <summary>
    /// The pipe's heading at the point nearest to a world position, and its right, from the left
    /// to the right track.
    /// </summary>
    public Vector3 GetCurDirect(Vector3 position, out Vector3 vtRight)
    {
        int index;
        GetCurNearestPos(position, out index);
        vtRight = (transform.TransformPoint(listVerticesRight[index]) - transform.TransformPoint(listVerticesLeft[index])).normalized;
        int from = System.Math.Min(index, listVerticesMid.Count - 2);
        return (transform.TransformPoint(listVerticesMid[from + 1]) - transform.TransformPoint(listVerticesMid[from])).normalized;
    }

    public bool ExistNextPoint()
    {
        return m_iCurSlidePointIndex < listVerticesMid.Count;
    }

    // The next middle point in world space; each call moves on one point.
    public Vector3 GetNextPoint()
    {
        return transform.TransformPoint(listVerticesMid[m_iCurSlidePointIndex++]);
    }

    // Restarts the slide points from the one nearest the rider.
    public void ResetCurPipeSlidePointIndex()
    {
        GetCurNearestPos(Player.GetInstance().transform.position, out m_iCurSlidePointIndex);
    }

    public Vector3 GetNearestPointToRoler()
    {
        int index;
        List<Vector3> list = GetCurNearestPos(Player.GetInstance().transform.position, out index);
        return transform.TransformPoint(list[index]);
    }

    /// <summary>
    /// Places this piece's tools from Data/ToolData/{pipe id}, records "scene,prop,track,point|" as
    /// the tool exporter writes them (track 0 left, 1 middle, 2 right); only the current scene's.
    /// </summary>
    public void CreateTool(int pipeIndex, int pipeId)
    {
        TextAsset data = Resources.Load("Data/ToolData/" + pipeId) as TextAsset;
        if (data == null) return;
        foreach (string strRecord in data.text.Split('|'))
        {
            string[] arrItem = strRecord.Trim().Split(',');
            if (arrItem.Length < 4 || ConvertType.ToInt(arrItem[0]) != (int)GameMgr.g_euSceneType) continue;
            int iTrack = ConvertType.ToInt(arrItem[2]);
            List<Vector3> track = iTrack == 0 ? listVerticesLeft : (iTrack == 2 ? listVerticesRight : listVerticesMid);
            // The coin and gems levels put their own prop wherever the track has one.
            int iProp = ConvertType.ToInt(arrItem[1]);
            if (GameMgr.g_euLevelType == EuLevelType.eu_special_level_coin) iProp = (int)EuProp.eu_prop_coin;
            else if (GameMgr.g_euLevelType == EuLevelType.eu_special_level_gems) iProp = (int)EuProp.eu_prop_diamond;
            GameObject objTool = PropPrefabMgr.Instance.CreateProp(iProp, pipeIndex);
            if (objTool != null) objTool.transform.position = transform.TransformPoint(track[ConvertType.ToInt(arrItem[3])]);
        }
    }

    public void RecoverTool(int pipeIndex)
    {
        PropPrefabMgr.Instance.RecoverProp(pipeIndex);
    }
}
