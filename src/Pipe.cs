/*
 * Builds pooled pipe objects and, on the first Pop of a named part, reads that part's mesh
 * vertices into three index-aligned lanes of points: left, middle and right. The part name is the
 * second segment of the prefab path. InitListFromVert either picks fixed vertex indices or steps
 * along z, depending on that name. Pop takes an object from the base pool, computes the lanes
 * once, then hands the lists to the part's ComponentData and calls ResetPos. The lists live on the
 * factory, so every object it pops receives the same list objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pipe : CPropFactory {

    /// <summary>
    /// Empty for the start-point prefab; Pop uses an empty name to skip all position work.
    /// </summary>
    private string m_strPipeName;//初始化数据

    //计算坐标结果集
    protected List<Vector3> m_listLeftPos;
    /// <summary>
    /// Null until the first Pop of a named part. InitListPosData then assigns all three, and later
    /// pops reuse them instead of recomputing.
    /// </summary>
    protected List<Vector3> m_listMidPos;
    protected List<Vector3> m_listRightPos;

    /// <summary>
    /// A second set of lanes, which in this class only the NewComponent9 branch fills; Pop passes
    /// them on only when they are non-null.
    /// </summary>
    protected List<Vector3> m_otherLeftPos;
    protected List<Vector3> m_otherMidPos;
    protected List<Vector3> m_otherRightPos;

    /// <summary>
    /// The base receives the prefab, and the part name is parsed from the path right after.
    /// </summary>
    public Pipe(string path, GameObject prefab) : base(prefab) { InitData(path); }

    /// <summary>
    /// 从预设路径中得到实例化packageItem的名字
    /// </summary>
    /// <param name="path"></param>
    private void InitData(string path)
    {
        // An empty name marks the start-point prefab and is checked in Pop.
        m_strPipeName = string.Empty;
        string[] arrStr = path.Split('/');
        if (!path.Equals("Pipe/ComponentStartPoint"))
        {
            // Example: "Pipe/NewComponent5" splits into "Pipe" and "NewComponent5", giving
            // "NewComponent5". Any other path needs at least one '/', or index 1 is out of range.
            m_strPipeName = arrStr[1];
        }
    }
    
    /// <summary>
    /// 运行时初始化管道坐标位置
    /// </summary>
    /// <param name="objPipe">Root pipe part</param>
    private void InitListPosData(GameObject objPipe)
    {
        // The lists are created before any lookup can fail. An early return therefore leaves them
        // empty but non-null, and Pop will not try again for this factory.
        m_listLeftPos = new List<Vector3>();
        m_listMidPos = new List<Vector3>();
        m_listRightPos = new List<Vector3>();

        MeshFilter meshFilter = objPipe.GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            // When the root has no MeshFilter, fall back to the direct child that carries the part
            // name.
            Transform trsfrmChild = objPipe.transform.FindChild(m_strPipeName);
            if (trsfrmChild == null)
            {
                return;
            }
            meshFilter = trsfrmChild.gameObject.GetComponent<MeshFilter>();
        }
        // A missing shared mesh logs the name and leaves the three lanes empty.
        Mesh mesh = meshFilter.sharedMesh;
        if (mesh == null)
        {
            Debug.Log(m_strPipeName);
            return;
        }
        Vector3[] arrVert = mesh.vertices;

        InitListFromVert(arrVert);
    }

    /// <summary>
    /// Dispatches on the part name, and each branch appends to the three lanes using vertex indices
    /// fixed for that mesh's layout. A name that matches no branch leaves every lane empty, and an
    /// index past the end of the array throws.
    /// </summary>
    private void InitListFromVert(Vector3[] arrVert)
    {
        // len is only checked in the NewComponent1/NewComponent8 branch.
        int len = arrVert.Length;
        if (m_strPipeName.Equals("NewComponent0"))//封闭气垫起点
        {
            // Walks from vertex 3 toward lower z in steps of 3.98 and stops once z is no longer
            // above vertex 18's z; vertex 3 itself is never added. Example: with vertex 3 at z 20
            // and vertex 18 at z 8, points land at 16.02, 12.04 and 8.06, and 4.08 ends the loop.
            Vector3 startPostion = arrVert[3];
            float step = 3.98f;
            startPostion.z -= step;
            while (startPostion.z > arrVert[18].z)
            {
                m_listLeftPos.Add(startPostion);
                // The middle and right lanes keep the x and y of vertices 5 and 7 and share the
                // walking z, so all three lanes stay the same length.
                m_listMidPos.Add(new Vector3(arrVert[5].x, arrVert[5].y, startPostion.z));
                m_listRightPos.Add(new Vector3(arrVert[7].x, arrVert[7].y, startPostion.z));
                startPostion.z -= step;
            }
            
        }
        else if (m_strPipeName.Equals("NewComponent2") || m_strPipeName.Equals("NewComponent3") || m_strPipeName.Equals("NewComponent4"))//管道中部直线段
        {
            // Each range holds 80 vertices (251-330, 411-490, 571-650), so the three lanes line up
            // index by index; here 251-330 becomes the right lane.
            for (int i = 251; i <= 330; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            for (int i = 411; i <= 490; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            for (int i = 571; i <= 650; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
        }
        else if (m_strPipeName.Equals("NewComponent7"))//管道中部直线段逆向
        {
            // Uses the same three ranges as the branch above, with the left and right lanes
            // swapped.
            for (int i = 251; i <= 330; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            for (int i = 411; i <= 490; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            for (int i = 571; i <= 650; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            
        }
        else if (m_strPipeName.Equals("NewComponent18") || m_strPipeName.Equals("NewComponent19"))//中部逆向直线段
        {
            // Reads in reverse order: 79 vertices (329 down to 251, skipping 330), then appends
            // vertex 3, giving 80 points per lane.
            for (int i = 329; i >= 251; --i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[3]);

            for (int i = 489; i >= 411; --i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[5]);

            for (int i = 649; i >= 571; --i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[7]);
        }
        else if (m_strPipeName.Equals("NewComponent5"))//管道拐弯段
        {
            // Uses different ranges from the straight pieces, still 80 vertices each: 560-639
            // left, 400-479 middle, 240-319 right.
            for (int i = 560; i <= 639; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }

            for (int i = 400; i <= 479; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }

            for (int i = 240; i <= 319; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
        }
        else if (m_strPipeName.Equals("NewComponent6"))//封闭气垫终点
        {
            // Same z walk as NewComponent0, from vertex 3 down toward vertex 18's z.
            Vector3 endPostion = arrVert[3];
            float step = 3.98f;
            endPostion.z -= step;
            while (endPostion.z > arrVert[18].z)
            {
                m_listLeftPos.Add(endPostion);
                m_listMidPos.Add(new Vector3(arrVert[5].x, arrVert[5].y, endPostion.z));
                m_listRightPos.Add(new Vector3(arrVert[7].x, arrVert[7].y, endPostion.z));
                endPostion.z -= step;
            }
            
        }
        else if (m_strPipeName.Equals("NewComponent9"))//双层管道切换段最外部
        {
            // Each outer lane gets 61 points: single vertices and short runs, then a final
            // 44-vertex run (1112-1155, 1200-1243, 1288-1331).
            m_listLeftPos.Add(arrVert[11]);
            for (int i = 59; i <= 73; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[284]);
            for (int i = 1112; i <= 1155; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }

            m_listMidPos.Add(arrVert[13]);
            for (int i = 89; i <= 92; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[0]);
            m_listMidPos.Add(arrVert[1]);
            for (int i = 93; i <= 101; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[286]);
            for (int i = 1200; i <= 1243; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }

            // Right lane: 1 + 10 + 6 single vertices + 44 = 61, matching the other two lanes.
            m_listRightPos.Add(arrVert[152]);
            for (int i = 199; i <= 208; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[224]);
            m_listRightPos.Add(arrVert[234]);
            m_listRightPos.Add(arrVert[238]);
            m_listRightPos.Add(arrVert[6]);
            m_listRightPos.Add(arrVert[105]);
            m_listRightPos.Add(arrVert[288]);
            for (int i = 1288; i <= 1331; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }

            //拼装内侧数据
            if (m_otherLeftPos == null)
            {
                // The inner lists are only created here, on first need, and are appended to rather
                // than replaced.
                m_otherLeftPos = new List<Vector3>();
                m_otherMidPos = new List<Vector3>();
                m_otherRightPos = new List<Vector3>();
            }
            // The inner lanes also end with 44-vertex runs and total 61 points each. They reuse
            // some outer vertices, such as 11, 13, 152, 59-68, 89-92 and 199-208.
            m_otherLeftPos.Add(arrVert[11]);
            for (int i = 59; i <= 68; ++i)
            {
                m_otherLeftPos.Add(arrVert[i]);
            }
            m_otherLeftPos.Add(arrVert[84]);
            m_otherLeftPos.Add(arrVert[98]);
            m_otherLeftPos.Add(arrVert[102]);
            m_otherLeftPos.Add(arrVert[6]);
            m_otherLeftPos.Add(arrVert[241]);
            m_otherLeftPos.Add(arrVert[299]);
            for (int i = 615; i <= 658; ++i)
            {
                m_otherLeftPos.Add(arrVert[i]);
            }

            m_otherMidPos.Add(arrVert[13]);
            for (int i = 89; i <= 92; ++i)
            {
                m_otherMidPos.Add(arrVert[i]);
            }
            m_otherMidPos.Add(arrVert[0]);
            m_otherMidPos.Add(arrVert[1]);
            for (int i = 229; i <= 237; ++i)
            {
                m_otherMidPos.Add(arrVert[i]);
            }
            m_otherMidPos.Add(arrVert[297]);
            for (int i = 527; i <= 570; ++i)
            {
                m_otherMidPos.Add(arrVert[i]);
            }

            m_otherRightPos.Add(arrVert[152]);
            for (int i = 199; i <= 213; ++i)
            {
                m_otherRightPos.Add(arrVert[i]);
            }
            m_otherRightPos.Add(arrVert[295]);
            for (int i = 439; i <= 482; ++i)
            {
                m_otherRightPos.Add(arrVert[i]);
            }

        }
        else if (m_strPipeName.Equals("NewComponent10"))//双层管道向下切断
        {
            // Each lane is 40 ascending vertices, 39 descending, then one single vertex, for 80
            // points; for example, the right lane is 131-170, then 617 down to 579, then 454.
            for (int i = 131; i <= 170; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            for (int i = 617; i >= 579; --i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[454]);
            for (int i = 211; i <= 250; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            for (int i = 695; i >= 657; --i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[456]);
            for (int i = 291; i <= 330; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            for (int i = 773; i >= 735; --i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[458]);
        }
        else if (m_strPipeName.Equals("NewComponent1") || m_strPipeName.Equals("NewComponent8"))//管道中部直线段节点变换段
        {
            // The highest index read below is 650, so a mesh with fewer than 651 vertices is
            // logged and skipped, leaving the lanes empty.
            if (len < 651)
            {
                Debug.Log(m_strPipeName);
                return;
            }
            // One pass over 251-650 keeps only the three 80-vertex windows and drops 331-410 and
            // 491-570. Unlike NewComponent2, 251-330 goes to the left lane here.
            for (int i = 251; i < 651; ++i)
            {
                if (i >= 251 && i < 331)
                {
                    m_listLeftPos.Add(arrVert[i]);
                }
                else if (i >= 411 && i < 491)
                {
                    m_listMidPos.Add(arrVert[i]);
                }
                else if (i >= 571 && i < 651)
                {
                    m_listRightPos.Add(arrVert[i]);
                }
            }
        }
        else if (m_strPipeName.Equals("NewComponent17") || m_strPipeName.Equals("NewComponent20"))//除主路节点外连接汇接合节点
        {
            // Same reversed 79-vertex runs plus one single vertex as NewComponent18, but the outer
            // runs go to the opposite lanes: 649-571 then vertex 7 on the left.
            for (int i = 649; i >= 571; --i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[7]);

            for (int i = 489; i >= 411; --i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[5]);

            for (int i = 329; i >= 251; --i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[3]);
        }
        else if (m_strPipeName.Equals("NewComponent11") || m_strPipeName.Equals("NewComponent13"))//除主路节点外连接汇接合节点
        {
            // Each lane gets one start vertex, 40 vertices and one end vertex, 42 points in all;
            // here the right lane is vertex 3, 131-170, then 633.
            m_listRightPos.Add(arrVert[3]);
            for (int i = 131; i <= 170; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[633]);

            m_listMidPos.Add(arrVert[5]);
            for (int i = 211; i <= 250; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[635]);


            m_listLeftPos.Add(arrVert[7]);
            for (int i = 291; i <= 330; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[637]);
        }
        else if (m_strPipeName.Equals("NewComponent12"))//除主路节点外连接汇接合节点
        {
            // Same vertices as NewComponent11, with the left and right lanes swapped.
            m_listLeftPos.Add(arrVert[3]);
            for (int i = 131; i <= 170; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[633]);

            m_listMidPos.Add(arrVert[5]);
            for (int i = 211; i <= 250; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[635]);


            m_listRightPos.Add(arrVert[7]);
            for (int i = 291; i <= 330; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[637]);
        }
        else if (m_strPipeName.Equals("NewComponent14"))//最后最大汇接合节点
        {
            // Identical to the NewComponent12 branch.
            m_listLeftPos.Add(arrVert[3]);
            for (int i = 131; i <= 170; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[633]);

            m_listMidPos.Add(arrVert[5]);
            for (int i = 211; i <= 250; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[635]);


            m_listRightPos.Add(arrVert[7]);
            for (int i = 291; i <= 330; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[637]);
            
        }
        else if (m_strPipeName.Equals("NewComponent15"))//除主路节点外连接汇接合节点逆向
        {
            // Same ranges and lane assignment as the NewComponent2 branch.
            for (int i = 571; i <= 650; ++i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }

            for (int i = 411; i <= 490; ++i)
            {
                m_listMidPos.Add(arrVert[i]);
            }

            for (int i = 251; i <= 330; ++i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
        }
        else if (m_strPipeName.Equals("NewComponent21"))//除主路节点外连接汇接合节点逆向
        {
            // Same lanes as NewComponent18: 329-251 plus vertex 3 on the left, 649-571 plus vertex
            // 7 on the right.
            for (int i = 649; i >= 571; --i)
            {
                m_listRightPos.Add(arrVert[i]);
            }
            m_listRightPos.Add(arrVert[7]);

            for (int i = 489; i >= 411; --i)
            {
                m_listMidPos.Add(arrVert[i]);
            }
            m_listMidPos.Add(arrVert[5]);

            for (int i = 329; i >= 251; --i)
            {
                m_listLeftPos.Add(arrVert[i]);
            }
            m_listLeftPos.Add(arrVert[3]);
        }
        else if (m_strPipeName.Equals("NewComponent16") || m_strPipeName.Equals("NewComponent23") || m_strPipeName.Equals("NewComponent24"))//用于连接各种区域的直线
        {
            // Same z walk as NewComponent0, but the stop z comes from vertex 14 instead of vertex
            // 18.
            Vector3 startPostion = arrVert[3];
            float step = 3.98f;
            startPostion.z -= step;
            while (startPostion.z > arrVert[14].z)
            {
                m_listLeftPos.Add(startPostion);
                m_listMidPos.Add(new Vector3(arrVert[5].x, arrVert[5].y, startPostion.z));
                m_listRightPos.Add(new Vector3(arrVert[7].x, arrVert[7].y, startPostion.z));
                startPostion.z -= step;
            }
            if (m_strPipeName.Equals("NewComponent23"))
            {
                // Adds one fixed end point at y -15, z -161 for this segment.
                Vector3 newPostion = new Vector3(0, -15, -161);
                // startPostion.x is still vertex 3's x, because the walk only changed z.
                m_listLeftPos.Add(new Vector3(startPostion.x, newPostion.y, newPostion.z));
                m_listMidPos.Add(new Vector3(arrVert[5].x, newPostion.y, newPostion.z));
                m_listRightPos.Add(new Vector3(arrVert[7].x, newPostion.y, newPostion.z));
            }
        }
        else if (m_strPipeName.Equals("NewComponent22"))//双层管道切换段最终部
        {
            // Builds 11 points from vertex 8's y and z instead of reading runs of vertices.
            float y = arrVert[8].y;
            float z = arrVert[8].z;

            for (int count = 0; count < 11; ++count)
            {
                float x = 0;
                float absZ = z;
                // x climbs 0, 10, ... 50 for counts 0-5, then 100 - count*10 falls from 40 to 0
                // for counts 6-10. z grows by 32.6 per step in both branches. Example: at count 7,
                // x = 30 and z = vertex 8's z + 228.2.
                if (count <= 5)
                {
                    x = count * 10;
                    absZ = z + count * 32.6f;
                }
                else
                {
                    x = 100 - count * 10;
                    absZ = z + count * 32.6f;
                }

                Vector3 newPosition = new Vector3(x, y, absZ);
               
                // The left and right lanes take x from vertices 6 and 4 and share the middle
                // point's y and z.
                m_listLeftPos.Add(new Vector3(arrVert[6].x, newPosition.y, newPosition.z));
                m_listMidPos.Add(newPosition);
                m_listRightPos.Add(new Vector3(arrVert[4].x, newPosition.y, newPosition.z));
            }
        }
    }

    /// <summary>
    /// 回收现有的预设part对象到主对象池中
    /// </summary>
    /// <param name="part"></param>
    public void Push(GameObject part) {
        // Forwards to the base pool; the cached lanes are left as they are.
        base.Push(part);
    }

    /// <summary>
    /// 从主对象池中取出对象
    /// </summary>
    /// <returns></returns>
    public GameObject Pop() {
        // Takes from the base pool first. The start-point factory (empty name) returns that result
        // directly, even when it is null, with no lane setup.
        GameObject total = base.Pop();
        if (m_strPipeName.Equals(string.Empty))//ComponentStartPoint
        {
            return total;
        }
        if (total == null)
        {
            Debug.Log("pipe is null");
            return null;
        }
        //获取每节管道对象
        Transform trsfrmPart = total.transform.FindChild(m_strPipeName);
        // The part is the child named after the pipe if one exists, otherwise the whole popped
        // object.
        if (trsfrmPart == null)
        {
            trsfrmPart = total.transform;
        }

        GameObject part = trsfrmPart.gameObject;
        if (part == null)
        {
            Debug.Log(m_strPipeName + "  " + m_strClonePath);
        }
        // The lanes are computed from the first popped part only and reused for every later Pop of
        // this factory.
        if (m_listLeftPos == null)
        {
            InitListPosData(part);
        }
        // ComponentData is looked up on the part, then on its child with the pipe name, then on a
        // child with the same name as the part.
        ComponentData data = part.GetComponent<ComponentData>();
        if (data == null)
        {
            Transform trsfrmChild = part.transform.FindChild(m_strPipeName);
            if (trsfrmChild == null)
            {
                trsfrmChild = part.transform.FindChild(part.transform.name);
            }
            data = trsfrmChild.gameObject.GetComponent<ComponentData>();
            if (data == null)
            {
                Debug.Log(m_strPipeName + " don't find");
            }
        }
        if (data != null)
        {
            if (m_listMidPos == null)
            {
                Debug.Log(m_strPipeName + " list don't init");
            }
            // The same list objects go to each object's ComponentData. ResetPos runs after
            // InitPipe and, when the inner lists exist, after InitOtherPos.
            data.InitPipe(m_listLeftPos, m_listMidPos, m_listRightPos);
            if (m_otherLeftPos != null)
            {
                data.InitOtherPos(m_otherLeftPos, m_otherMidPos, m_otherRightPos);
            }
            data.ResetPos();
        }
        return total;
    }

    /// <summary>
    /// 清理对象池,清理预制的对象池,而实例化对象池依然存在
    /// </summary>
    public void Clear() {
        // Forwards to the base; the cached lanes are not cleared.
        base.Clear();
    }
}
