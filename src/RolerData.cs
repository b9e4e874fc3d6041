/*
 * Loads the slide tuning tables for roles, carriers and ornaments from text resources into
 * SlideDataMgr instances, and combines one entry from each into the motion values for a run.
 * AnalysisData turns each comma-separated table into SlideData rows, and reads the row after the
 * data rows into the manager's UI display maxima. SlideData holds nine motion values and maps a
 * steering input to a rotate force. Its + operator sums two entries and clamps the result into
 * fixed ranges. CameraDataMgr builds per-role follow-camera offsets, and the RolerOrnamentPos
 * subclasses return fixed per-role placements and scales for ornaments and carriers.
 */
using UnityEngine;
using System;

/// <summary>
/// 角色，载体，装扮， 的数据类
/// </summary>
public class RolerData
{
    /// <summary>
    /// 角色数据
    /// </summary>
    public SlideDataMgr m_oRolerData;
    /// <summary>
    /// 装扮数据
    /// </summary>
    public SlideDataMgr m_oOrnamentData;
    /// <summary>
    /// 载体数据
    /// </summary>
    public SlideDataMgr m_oCarrierData;
    
    /// <summary>
    /// Loads and parses the three tables in a fixed order: roles, then carriers, then ornaments. A
    /// missing resource logs a message and returns at once, so every table after it stays null. For
    /// example, if carrierData is absent, m_oCarrierData and m_oOrnamentData are both null while
    /// m_oRolerData is filled.
    /// </summary>
    public RolerData()
    {
        TextAsset data = Resources.Load("Data/rolerData") as TextAsset;
        if (data == null)
        {
            Debug.Log("roler data file is not exist");
            return;
        }

        string txtData = data.text;
        // Seven role rows are read, and the seven remarks below are written onto entries 0 to 6 by
        // position, so the array order has to match the row order in the file.
        m_oRolerData = AnalysisData(txtData, 7);
        string[] strTemp = new string[] {
        "Shawn is good at all kinds of water sports. He believes it's gonna be a thrilling ride!",
        "Bobo is a sunny boy. He is one of these extreme sports nuts.",
        "This cute young lady Kini, attracts all men's attention. Now she is right here!",
        "Mr.Goldman is a millonaire. Actually he wants to meet some pretty girls besides this cool sport.",
        "Rico comes from the cold Antarctica. He wants to prove that penguins are the most professional athletes in this sport!",
        "This alpaca comes from The Andes of South America. He only drops by to amuse you in passing.",
        "* Double Storeroom!* Shinning and Quality!* Brand New and Powerful!"};
        for (int i = 0; i < strTemp.Length; i++)
        {
            m_oRolerData.GetData(i).m_strRolerRemark = strTemp[i];
        }
        // The same Resources.Load and text steps repeat for each table, reusing the data and
        // txtData locals.
        data = Resources.Load("Data/carrierData") as TextAsset;
        if (data == null)
        {
            Debug.Log("carrierData data file is not exist");
            return;
        }

        txtData = data.text;
        // The row counts 18 here and 21 below must equal the number of data rows before the
        // summary row in each file. A smaller count reads a data row as the summary, and a larger
        // one parses the summary row as data.
        m_oCarrierData = AnalysisData(txtData, 18);

        data = Resources.Load("Data/ornamentData") as TextAsset;
        if (data == null)
        {
            Debug.Log("ornamentData data file is not exist");
            return;
        }

        txtData = data.text;
        m_oOrnamentData = AnalysisData(txtData, 21);
        data = null;
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    private SlideDataMgr AnalysisData(string strData, int objectDataLength)
    {
        // Builds a manager from a comma-separated table. The first objectDataLength lines are data
        // rows, each becoming one SlideData, and the line right after them is a summary row for
        // the UI. Logs and returns null when the text has too few lines.
        SlideDataMgr slideDataMgr = new SlideDataMgr();

        string[] strDataList = strData.Split(new char[] { '\n' });

        // The last piece of the split is not counted, so at least objectDataLength + 1 pieces are
        // needed, which also guarantees the summary row index exists. For 7 rows, 7 data lines
        // plus a summary line split into 8 pieces, or 9 with a trailing newline, giving a count of
        // 7 or 8; both pass.
        int contentLinesNum = strDataList.Length - 1;
        if (contentLinesNum < objectDataLength)
        {
            Debug.Log("invalid data file");
            return null;
        }

        //解析比赛用数据
        string[] strSignalLineData = null;
        for (int i = 0; i < objectDataLength; ++i)
        {
            // Trim also strips a trailing carriage return left by splitting on '\n'. Blank cells
            // become "0" so the numeric conversions and the special-text check below see a value.
            strSignalLineData = strDataList[i].Split(new char[] { ',' });
            for (int n = 0; n < strSignalLineData.Length; n++)
            {
                strSignalLineData[n] = strSignalLineData[n].Trim();
                if (strSignalLineData[n] == string.Empty)
                {
                    strSignalLineData[n] = "0";
                }
            }
            // Column layout: 0 name, 1 to 3 min, normal and max speed, 4 rotate time factor, 5 and
            // 6 min and max rotate force, 7 to 9 run, init and down acceleration, 10 price, 11
            // currency unit, 12 special text, 13 attribute type, 14 attribute parameter. Each data
            // row must have at least 15 cells.
            int minSpeed = ConvertType.ToInt(strSignalLineData[1]);
            int normalSpeed = ConvertType.ToInt(strSignalLineData[2]);
            int maxSpeed = ConvertType.ToInt(strSignalLineData[3]);

            float timeFactor = ConvertType.ToFloat(strSignalLineData[4]);
            float rotateMinForce = ConvertType.ToFloat(strSignalLineData[5]);
            float rotateMaxForce = ConvertType.ToFloat(strSignalLineData[6]);

            int runAcceleration = ConvertType.ToInt(strSignalLineData[7]);
            int initAcceleration = ConvertType.ToInt(strSignalLineData[8]);
            int downAcceleration = ConvertType.ToInt(strSignalLineData[9]);

            // Arguments are passed by position into the nine-value constructor. Columns 1 to 9
            // fill its parameters in order.
            SlideData slideData = new SlideData(minSpeed, normalSpeed, maxSpeed, timeFactor, rotateMinForce, rotateMaxForce, runAcceleration, initAcceleration, downAcceleration);
            // Name, price and the other trailing columns are set on the instance after
            // construction because the constructor takes only the nine motion values.
            slideData.strName = strSignalLineData[0];
            slideData.iPrice = ConvertType.ToInt(strSignalLineData[10]);
            // Currency unit and attribute type are stored in the file as the integer values of
            // their enums.
            slideData.euUnit = (EuCurrencyUnit)ConvertType.ToInt(strSignalLineData[11]);

            slideData.strSpecial = strSignalLineData[12];
            // Since blank cells were already turned into "0", both an empty cell and a literal 0
            // end up as an empty special string.
            if (slideData.strSpecial.Equals("0"))
            {
                slideData.strSpecial = string.Empty;
            }

            slideData.euAttributeType = (EuAttributeType)ConvertType.ToInt(strSignalLineData[13]);
            slideData.fAttributeParam = ConvertType.ToFloat(strSignalLineData[14]);

            slideDataMgr.AddData(slideData);
        }

        // The summary row is cleaned the same way as the data rows, but only columns 3, 6, 7 and 9
        // are read from it.
        strSignalLineData = strDataList[objectDataLength].Split(new char[] { ',' });
        for (int n = 0; n < strSignalLineData.Length; n++)
        {
            strSignalLineData[n] = strSignalLineData[n].Trim();
            if (strSignalLineData[n] == string.Empty)
            {
                strSignalLineData[n] = "0";
            }
        }

        //解析UI用数据
        slideDataMgr.UIDisplayMaxSpeed = ConvertType.ToInt(strSignalLineData[3]);
        // These columns match the positions of max speed, max rotate force, run acceleration and
        // down acceleration in the data rows. The last one is read as an integer into
        // UIDisplayStability.
        slideDataMgr.UIDisplayMaxRotateSpeed = ConvertType.ToFloat(strSignalLineData[6]);
        slideDataMgr.UIDisplayAccelerationSpeed = ConvertType.ToFloat(strSignalLineData[7]);
        slideDataMgr.UIDisplayStability = ConvertType.ToInt(strSignalLineData[9]);
        
        return slideDataMgr;
    }

    /// <summary>
    /// Combines the role entry with the optional carrier and ornament entries through SlideData's +
    /// operator, evaluated left to right, so clamping runs after each addition. Example with max
    /// speeds 50, 15 and 10: 50 + 15 = 65 stays within [35, 70], then 65 + 10 = 75 is clamped to
    /// 70. With neither carrier nor ornament, the caller gets the role instance stored in
    /// m_oRolerData itself, unclamped.
    /// </summary>
    public SlideData GetRolerSlideSpeed(EuRoler euRoler, EuCarrier euCarrier, EuOrnament euOrnament)
    {
        // Enum values are used directly as row indices into each table.
        int index = (int)euRoler;

        SlideData newDat = m_oRolerData.GetData(index);
        SlideData carrierDat = null;
        if (euCarrier != EuCarrier.eu_carrier_none)
        {
            carrierDat = m_oCarrierData.GetData((int)euCarrier);
        }
        SlideData ornamentDat = null;
        if (euOrnament != EuOrnament.eu_ornment_none)
        {
            ornamentDat = m_oOrnamentData.GetData((int)euOrnament);
        }
        // When a carrier or ornament is added, the result is a new SlideData holding only the nine
        // motion values. Its name, price, remark and attribute fields stay at their defaults.
        newDat = newDat + carrierDat + ornamentDat;

        return newDat;
    }

    /// <summary>
    /// 处理角色的属性加成
    /// </summary>
    public void RolerAttributeDeal(EuRoler euRoler, DGDealAttribute DealAttribute)
    {
        int index = (int)euRoler;

        // Passes the role's attribute type and parameter (columns 13 and 14) to the caller's
        // handler. Unlike the ornament version, this does no none or null check before reading the
        // entry.
        DealAttribute(m_oRolerData.GetData(index).euAttributeType, m_oRolerData.GetData(index).fAttributeParam);
    }

    /// <summary>
    /// 处理装扮的属性加成
    /// </summary>
    public void OrnamentAttributeDeal(EuOrnament euOrnament, DGDealAttribute DealAttribute)
    {
        // No ornament selected means no attribute to apply.
        if (euOrnament == EuOrnament.eu_ornment_none)
        {
            return;
        }

        int index = (int)euOrnament;

        SlideData oOrnmentData = m_oOrnamentData.GetData(index);

        // A null entry from the manager is also skipped, so the handler runs only for an ornament
        // that was found.
        if (oOrnmentData == null)
        {
            return;
        }

        DealAttribute(oOrnmentData.euAttributeType, oOrnmentData.fAttributeParam);
    }
}

/// <summary>
/// 滑行数据
/// </summary>
public class SlideData : IControlRotate
{
    /// <summary>
    /// One row of tuning values. The nine private motion fields below are the only fields that
    /// ResetValue, ResetData, ToString and the + operator read or write. The remaining public
    /// fields are filled by AnalysisData or by RolerData's remark list.
    /// </summary>
    public string strName;
    /// <summary>
    /// 最小速度
    /// </summary>
    int _iMinSpeed;
    /// <summary>
    /// 正常速度
    /// </summary>
    int _iNormalSpeed;
    /// <summary>
    /// 最大速度
    /// </summary>
    int _iMaxSpeed;

    /// <summary>
    /// 旋转操控力度
    /// </summary>
    float _fRotateMinForce;
    /// <summary>
    /// 旋转操控力度
    /// </summary>
    float _fRotateMaxForce;

    /// <summary>
    /// 旋转操控力度中介参与因子
    /// </summary>
    float _fRotateTimeFactor;

    /// <summary>
    /// 奔跑状态下的加速度
    /// </summary>
    int _iRunAcceleration;
    /// <summary>
    /// 起飞时的加速度
    /// </summary>
    int _iInitAcceleration;
    /// <summary>
    /// 下落时的加速度
    /// </summary>
    int _iDownAcceleration;

    /// <summary>
    /// Empty when the table cell was blank or 0.
    /// </summary>
    public string strSpecial;
    //奖励（解锁价格）
    public int iPrice;
    //（解锁价格单位）0代表金币、1代表钻石
    public EuCurrencyUnit euUnit;
    //属性
    public EuAttributeType euAttributeType;
    /// <summary>
    /// Handed with euAttributeType to the DGDealAttribute handler by RolerAttributeDeal and
    /// OrnamentAttributeDeal.
    /// </summary>
    public float fAttributeParam;

    /// <summary>
    /// 角色介绍
    /// </summary>
    public string m_strRolerRemark;
    #region getter setter
    public int iMinSpeed
    {
        get { return _iMinSpeed; }
        set { _iMinSpeed = value; }
    }

    public int iNormalSpeed
    {
        get { return _iNormalSpeed; }
        set { _iNormalSpeed = value; }
    }

    public int iMaxSpeed
    {
        get { return _iMaxSpeed; }
        set { _iMaxSpeed = value; }
    }

    public float fRotateMinForce
    {
        get { return _fRotateMinForce; }
        set { _fRotateMinForce = value; }
    }

    public float fRotateMaxForce
    {
        get { return _fRotateMaxForce; }
        set { _fRotateMaxForce = value; }
    }

    public float fRotateTimeFactor
    {
        get { return _fRotateTimeFactor; }
        set { _fRotateTimeFactor = value; }
    }

    public int iRunAcceleration
    {
        get { return _iRunAcceleration; }
        set { _iRunAcceleration = value; }
    }

    public int iInitAcceleration
    {
        get { return _iInitAcceleration; }
        set { _iInitAcceleration = value; }
    }

    public int iDownAcceleration
    {
        get { return _iDownAcceleration; }
        set { _iDownAcceleration = value; }
    }
    #endregion

    /// <summary>
    /// Leaves every value at zero or null. The + operator starts from this before filling the
    /// motion fields.
    /// </summary>
    public SlideData()
    {
    }

    /// <summary>
    /// Fills only the nine motion values through ResetValue. Name, price, special text and
    /// attribute fields stay at their defaults until set separately.
    /// </summary>
    public SlideData(int minSpeed, int normalSpeed, int maxSpeed, float timeFactor, float rotateMinForce, float rotateMaxForce, int runAcceleration, int initAcceleration, int downAcce)
    {
        ResetValue(minSpeed, normalSpeed, maxSpeed,timeFactor, rotateMinForce, rotateMaxForce, runAcceleration, initAcceleration, downAcce);
    }

    public void ResetValue(int minSpeed, int normalSpeed, int maxSpeed, float timeFactor, float rotateMinForce, float rotateMaxForce, int runAcceleration, int initAcceleration, int downAcce)
    {
        this.iMinSpeed = minSpeed;
        this.iNormalSpeed = normalSpeed;
        this.iMaxSpeed = maxSpeed;

        this.fRotateMinForce = rotateMinForce;
        this.fRotateMaxForce = rotateMaxForce;

        this.iRunAcceleration = runAcceleration;
        this.iInitAcceleration = initAcceleration;
        this.iDownAcceleration = downAcce;

        this.fRotateTimeFactor = timeFactor;
    }

    /// <summary>
    /// Copies the nine motion values from another instance and leaves this instance's name, price,
    /// special text, attribute and remark unchanged. slideData must not be null, since it is
    /// dereferenced directly.
    /// </summary>
    public void ResetData(SlideData slideData)
    {
        this.iMinSpeed = slideData.iMinSpeed;
        this.iNormalSpeed = slideData.iNormalSpeed;
        this.iMaxSpeed = slideData.iMaxSpeed;

        this.fRotateMinForce = slideData.fRotateMinForce;
        this.fRotateMaxForce = slideData.fRotateMaxForce;

        this.iRunAcceleration = slideData.iRunAcceleration;
        this.iInitAcceleration = slideData.iInitAcceleration;
        this.iDownAcceleration = slideData.iDownAcceleration;

        this.fRotateTimeFactor = slideData.fRotateTimeFactor;
    }

    #region 滑雪速率的自动计算函数
    /// <summary>
    /// Scales the input by fRotateTimeFactor before the shared curve. With factor 2, an input of
    /// 0.5 already reaches the clamp at 1 and returns fRotateMaxForce, so any input of 1 / factor
    /// or more gives the maximum.
    /// </summary>
    public float GravityControlFun(float input)
    {
        input *= fRotateTimeFactor;
        return ManualControlFun(input);
    }
    #endregion

    #region 滑雪速率的手动计算函数
    /// <summary>
    /// Clamps the input to [0, 1], squares it, and blends from fRotateMinForce to fRotateMaxForce,
    /// so the force grows slowly at first and quickly near the end. Example with min 0.3 and max
    /// 1.2: input 0.5 gives factor 0.25 and 0.3 × 0.75 + 1.2 × 0.25 = 0.525. Input 0 gives 0.3, and
    /// input 1 or more gives 1.2.
    /// </summary>
    public float ManualControlFun(float delTime)
    {
        delTime = Mathf.Clamp01(delTime);

        float fFactor = delTime * delTime;

        return fRotateMinForce * (1.0f - fFactor) + fRotateMaxForce * fFactor;
    }
    #endregion


    /// <summary>
    /// Lists the nine motion values in the table's column order 1 to 9, with the time factor
    /// fourth.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}", iMinSpeed, iNormalSpeed, iMaxSpeed, fRotateTimeFactor, fRotateMinForce, fRotateMaxForce, iRunAcceleration, iInitAcceleration, iDownAcceleration);
    }

    #region 异常速率限制
    //最大速度限制
    public static int ClampMaxSpeed(int speed)
    {
        // The same bounds the + operator applies inline to combined max speed.
        return Mathf.Clamp(speed, 35, 70);
    }

    //最小速度限制
    public static int ClampMinSpeed(int speed)
    {
        // The same bounds the + operator applies inline to combined min speed.
        return Mathf.Clamp(speed, 20, 45);
    }

    //普通速度限制
    public static int ClampNormalSpeed(int speed)
    {
        // The + operator does not apply this bound, so combined normal speed stays a plain sum.
        return Mathf.Clamp(speed, 25, 50);
    }

    /// <summary>
    /// If one side is null, returns the other operand unchanged without creating a new instance;
    /// two nulls give null. Otherwise builds a new instance from field-wise sums of the nine motion
    /// values and clamps most of them.
    /// </summary>
    public static SlideData operator +(SlideData a, SlideData b)
    {
        if (a == null)
        {
            return b;
        }
        if (b == null)
        {
            return a;
        }

        // Writes only to this fresh instance, so neither operand is changed.
        SlideData newData = new SlideData();
        newData.iMinSpeed = a.iMinSpeed + b.iMinSpeed;
        newData.iNormalSpeed = a.iNormalSpeed + b.iNormalSpeed;
        newData.iMaxSpeed = a.iMaxSpeed + b.iMaxSpeed;

        // Normal speed and rotate time factor are kept as raw sums with no bound.
        newData.fRotateTimeFactor = a.fRotateTimeFactor + b.fRotateTimeFactor;
        newData.fRotateMinForce = a.fRotateMinForce + b.fRotateMinForce;
        newData.fRotateMaxForce = a.fRotateMaxForce + b.fRotateMaxForce;

        newData.iRunAcceleration = a.iRunAcceleration + b.iRunAcceleration;
        newData.iInitAcceleration = a.iInitAcceleration + b.iInitAcceleration;
        newData.iDownAcceleration = a.iDownAcceleration + b.iDownAcceleration;

        //速度
        newData.iMaxSpeed = Mathf.Clamp(newData.iMaxSpeed, 35, 70);
        newData.iMinSpeed = Mathf.Clamp(newData.iMinSpeed, 20, 45);

        // Example: rotate max forces 1.2 and 0.9 sum to 2.1 and are cut to 1.8.
        newData.fRotateMaxForce = Mathf.Clamp(newData.fRotateMaxForce, 0.4f, 1.8f);
        newData.fRotateMinForce = Mathf.Clamp(newData.fRotateMinForce, 0.2f, 0.5f);

        newData.iRunAcceleration = Mathf.Clamp(newData.iRunAcceleration,
            15, 40);
        newData.iInitAcceleration = Mathf.Clamp(newData.iInitAcceleration,
            20, 50);
        // Down acceleration is bounded to negative values, so a sum of -5 becomes -10 and -60
        // becomes -50.
        newData.iDownAcceleration = Mathf.Clamp(newData.iDownAcceleration,
            -50, -10);

        return newData;
    }

    #endregion
}


/// <summary>
/// 相机数据
/// </summary>
internal class CameraDataMgr
{
    /// <summary>
    /// Holds no state. Each call to GetRoerData builds a new CameraData.
    /// </summary>
    public CameraDataMgr()
    {
    }

    /// <summary>
    /// 获取角色相机数据
    /// </summary>
    public CameraData GetRoerData(EuRoler euRoler)
    {
        // Chooses per-role look-at, tail and height offsets, then builds a CameraData. Its uphill
        // values are the normal ones plus 0.5 in height and plus 1 in distance, and its downhill
        // values equal the normal ones. Example for eu_roler_boy: heights 1.1, 1.6 and 1.1, and
        // distances 3.1, 4.1 and 3.1.
        Vector3 normalFollowPos;
        Vector3 farFollowPos;
        Vector3 nearFollowPos;

        float lookAtOff = 1.1f;
        float followTailOff = 3.0f;
        float followHeightOff;
        float fDisOffFirst = 0f;
        float fHeightOffFirst = 1.5f;
        float fLookForwardOffFirst = 2.0f;
        float fLookUpOffFirst = 1.0f;
        // Any role value not listed falls to default, which also raises all four first-person
        // offsets to 1.2, 2, 3 and 2. The listed roles keep 0, 1.5, 2 and 1.
        switch (euRoler)
        {
            case EuRoler.eu_roler_man:
                lookAtOff = 1.1f;
                followTailOff = 2.8f;
                followHeightOff = 1.4f;
                break;
            case EuRoler.eu_roler_boy:
                lookAtOff = 1.1f;
                followTailOff = 3.1f;
                followHeightOff = 1.1f;
                break;
            case EuRoler.eu_roler_girl:
                lookAtOff = 1.2f;
                followTailOff = 3f;
                followHeightOff = 1.2f;
                break;
            case EuRoler.eu_roler_oldman:
                lookAtOff = 1.3f;
                followTailOff = 3.5f;
                followHeightOff = 1.6f;
                break;
            case EuRoler.eu_roler_penguin:
                lookAtOff = 1.1f;
                followTailOff = 3.0f;
                followHeightOff = 1.2f;
                break;
            case EuRoler.eu_roler_alpaca:
                lookAtOff = 1.5f;
                followTailOff = 3.0f;
                followHeightOff = 1.5f;
                break;
            default:
                lookAtOff = 1.5f;
                followTailOff = 3.0f;
                followHeightOff = 1.8f;
                fDisOffFirst = 1.2f;
                fHeightOffFirst = 2f;
                fLookForwardOffFirst = 3f;
                fLookUpOffFirst = 2f;
                break;
        }

        normalFollowPos = new Vector3(0f, 4f, -6f);
        nearFollowPos = new Vector3(0f, 1.5f, -1.2f);
        farFollowPos = new Vector3(0f, 1.5f, -1.5f);
        Vector3 runPos = new Vector3(0, 1.5f, -1f);
        // The constructor's last three parameters are normalPos, nearPos and farPos. So
        // nearFollowPos fills the normal slot, runPos the near slot, and farFollowPos the far
        // slot.
        CameraData camData = new CameraData(followHeightOff, followHeightOff + 0.5f, followHeightOff,
           followTailOff, followTailOff + 1, followTailOff, lookAtOff,
           nearFollowPos, runPos, farFollowPos);
        // First-person offsets are set after construction because neither constructor takes them.
        camData.InitFirstPersonFollowData(fDisOffFirst, fHeightOffFirst, fLookForwardOffFirst, fLookUpOffFirst);
        return camData;
    }
}

/// <summary>
/// 相机数据类
/// </summary>
internal class CameraData
{
    /// <summary>
    /// Follow-camera offsets for one role. The two constructors fill different fields, and any
    /// field a constructor does not set stays zero.
    /// </summary>
    private Vector3 m_vtNormalFollowPos;
    private Vector3 m_vtNearFollowPos;
    private Vector3 m_vtFarFollowPos;
    private float m_fLookAtOff;
    private float m_fFollowTailOff;
    private float m_fFollowHeightOff;
    /// <summary>
    /// Set by the second constructor as the tail offset plus 4.
    /// </summary>
    private float m_fFollowTailWithSharkOff;
    /// <summary>
    /// Set by the second constructor as the height offset plus 1.
    /// </summary>
    private float m_fFollowHeightWithShark;
    //第一人称 往后的距离偏移量
    public float m_fFirstPersonFollowDisOff;
    //第一人称 往上的高度偏移量
    public float m_fFirstPersonFollowHeightOff = 1.5f;
    //第一人称 往前边看的距离偏移量
    public float m_fFirstPersonFollowLookForwardOff = 2.0f;
    //第一人称 往上边看的距离偏移量
    public float m_fFirstPersonFollowLookUpOff = 1.0f;

    //高度
    private float m_fNormalHeightOff;
    /// <summary>
    /// Uphill and downhill variants, readable only through getters after construction.
    /// </summary>
    private float m_fUpHillHeightOff;
    private float m_fDownHillHeightOff;
    //距离
    private float m_fNormalDisOff;
    private float m_fUpHillDisOff;
    private float m_fDownHillDisOff;

    public CameraData(float normalHeightOff, float upHillHeightOff, float downHillHeightOff,
        float normalDisOff, float upDisOff, float downDisOff,
        float fLookAtOff, Vector3 normalPos, Vector3 nearPos, Vector3 farPos)
    {
        // This constructor leaves the tail, height and shark offsets at zero.
        m_fNormalHeightOff = normalHeightOff;
        m_fUpHillHeightOff = upHillHeightOff;
        m_fDownHillHeightOff = downHillHeightOff;

        m_fNormalDisOff = normalDisOff;
        m_fUpHillDisOff = upDisOff;
        m_fDownHillDisOff = downDisOff;

        m_vtNormalFollowPos = normalPos;
        m_vtNearFollowPos = nearPos;
        m_vtFarFollowPos = farPos;
        m_fLookAtOff = fLookAtOff;
    }

    public CameraData(Vector3 runPos, Vector3 normalPos, Vector3 nearPos, Vector3 farPos,
        float fLookAtOff, float fTailOff, float yHeightOff)
    {
        // This constructor leaves the normal, uphill and downhill height and distance offsets at
        // zero.
        m_vtNormalFollowPos = normalPos;
        m_vtNearFollowPos = nearPos;
        m_vtFarFollowPos = farPos;
        m_fLookAtOff = fLookAtOff;
        m_fFollowTailOff = fTailOff;
        m_fFollowHeightOff = yHeightOff;
        // Example: tail 3 and height 1.2 give shark offsets of 7 and 2.2.
        m_fFollowTailWithSharkOff = fTailOff + 4f;
        m_fFollowHeightWithShark = yHeightOff + 1f;
    }

    public Vector3 NormalFollowPos
    {
        get { return m_vtNormalFollowPos; }
        set { m_vtNormalFollowPos = value; }
    }

    public Vector3 NearFollowPos
    {
        get { return m_vtNearFollowPos; }
        set { m_vtNearFollowPos = value; }
    }

    public Vector3 FarFollowPos
    {
        get { return m_vtFarFollowPos; }
        set { m_vtFarFollowPos = value; }
    }

    public float LookAtOff
    {
        get { return m_fLookAtOff; }
        set { m_fLookAtOff = value; }
    }

    /// <summary>
    /// Exposes the tail offset under a forward name. It is zero for data built with the first
    /// constructor, which is the one GetRoerData uses.
    /// </summary>
    public float FollowForwardOff
    {
        get { return m_fFollowTailOff; }
        set { m_fFollowTailOff = value; }
    }

    public float FollowHeightOff
    {
        get { return m_fFollowHeightOff; }
        set { m_fFollowHeightOff = value; }
    }

    public float FollowTailWithSharkOff
    {
        get { return m_fFollowTailWithSharkOff; }
        set { m_fFollowTailWithSharkOff = value; }
    }

    public float FollowHeightWithShark
    {
        get { return m_fFollowHeightWithShark; }
        set { m_fFollowHeightWithShark = value; }
    }

    /// <summary>
    /// Height and distance offsets have only getters, so changing them means building a new
    /// CameraData.
    /// </summary>
    public float NormalHeightOff
    {
        get { return m_fNormalHeightOff; }
    }

    public float UpHillHeightOff
    {
        get { return m_fUpHillHeightOff; }
    }

    public float DownHillHeightOff
    {
        get { return m_fDownHillHeightOff; }
    }

    public float NormalDisOff
    {
        get { return m_fNormalDisOff; }
    }

    public float UpHillDisOff
    {
        get { return m_fUpHillDisOff; }
    }

    public float DownHillDisOff
    {
        get { return m_fDownHillDisOff; }
    }

    /// <summary>
    /// Overwrites the first-person defaults of 0, 1.5, 2 and 1 with the given values.
    /// </summary>
    public void InitFirstPersonFollowData(float disOff, float heightOff, float lookForwardOff, float lookUpOff)
    {
        this.m_fFirstPersonFollowDisOff = disOff;
        this.m_fFirstPersonFollowHeightOff = heightOff;
        this.m_fFirstPersonFollowLookForwardOff = lookForwardOff;
        this.m_fFirstPersonFollowLookUpOff = lookUpOff;
    }
}

/// <summary>
/// 角色装饰品坐标
/// </summary>
public abstract class RolerOrnamentPos
{

    /// <summary>
    /// 翅膀的坐标
    /// </summary>
    public abstract Vector3 GetWingPos();
    /// <summary>
    /// The other ornament positions and Euler angles follow the wing's pattern. GetOrnamentScale
    /// returns a scale for each ornament kind.
    /// </summary>
    public abstract Vector3 GetSharkFinPos();
    public abstract Vector3 GetGoldBagPos();
    public abstract Vector3 GetFrogPos();
    public abstract Vector3 GetCapePos();
    public abstract Vector3 GetDemonHatPos();
    public abstract Vector3 GetHairPos();
    public abstract float GetOrnamentScale(EuOrnament euOrnment);
    public abstract Vector3 GetWingEuler();
    public abstract Vector3 GetDemonHatEuler();
    public abstract Vector3 GetCapeEuler();
    public abstract Vector3 GetSharkFinEuler();
    public abstract Vector3 GetGoldBagEuler();
    public abstract Vector3 GetFrogEuler();
    public abstract Vector3 GetHairEuler();

    /// <summary>
    /// Carrier placements are positions only, with no Euler or scale methods.
    /// </summary>
    public abstract Vector3 GetSwimRingPos();
    public abstract Vector3 GetSurfboardPos();
    public abstract Vector3 GetPanPos();
    public abstract Vector3 GetFishPos();
    public abstract Vector3 GetShellPos();
    public abstract Vector3 GetRaftPos();
}

/// <summary>
/// Placement values for the man role. Its wing and shark fin use Euler (0, 180, 0), and its hat
/// uses a z angle of 272.
/// </summary>
public class ManOrnamentPosFactory : RolerOrnamentPos
{
    public ManOrnamentPosFactory() { }
    public override Vector3 GetWingPos()
    {
        return new Vector3(0f, -0.200f, 0.100f);
    }
    public override Vector3 GetDemonHatPos()
    {
        return new Vector3(-0.08f, 0.1f, -0.006f);
    }
    public override Vector3 GetCapePos()
    {
        return new Vector3(1.7f, -0.050f, 0.000f);
    }
    public override Vector3 GetSharkFinPos()
    {
        return new Vector3(0.000f, -0.220f, 0.450f);
    }

    public override Vector3 GetGoldBagPos()
    {
        return new Vector3(0f, -0.4f, 0f);
    }

    public override Vector3 GetFrogPos()
    {
        return new Vector3(-0.130f, -0.060f, 0.000f);
    }

    public override Vector3 GetHairPos()
    {
        return new Vector3(-0.150f, -0.050f, 0.000f);
    }

    public override Vector3 GetHairEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetWingEuler()
    {
        return new Vector3(0f, 180f, 0f);
    }

    public override Vector3 GetDemonHatEuler()
    {
        return new Vector3(0, 180, 272);
    }

    public override Vector3 GetCapeEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetSharkFinEuler()
    {
        return new Vector3(0f, 180f, 0f);
    }

    public override Vector3 GetGoldBagEuler()
    {
        return new Vector3(310f, 90f, 0f);
    }

    public override Vector3 GetFrogEuler()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Any ornament not listed, including none, gets 1. This role uses wing 1.5, shark fin 0.8 and
    /// feet 0.6.
    /// </summary>
    public override float GetOrnamentScale(EuOrnament euOrnment)
    {
        switch (euOrnment)
        {
            case EuOrnament.eu_gold_bag_1:
                return 1f;
            case EuOrnament.eu_wing_1:
                return 1.5f;
            case EuOrnament.eu_magic_cloak_1:
                return 1f;
            case EuOrnament.eu_shark_fin_1:
                return 0.8f;
            case EuOrnament.eu_feets_1:
                return 0.6f;
            case EuOrnament.eu_hat_1:
                return 1f;
            case EuOrnament.eu_hair_1:
                return 1f;
            default:
                return 1f;
        }
    }

    /// <summary>
    /// Swim ring and shell sit at the origin for this role, while the boy lowers both by 0.1.
    /// </summary>
    public override Vector3 GetSwimRingPos()
    {
        return Vector3.zero;
    }

    public override Vector3 GetSurfboardPos()
    {
        return new Vector3(0f, -0.16f, 0f);
    }

    public override Vector3 GetPanPos()
    {
        return new Vector3(0f, -0.16f, -0.12f);
    }

    public override Vector3 GetFishPos()
    {
        return new Vector3(0f, -0.3f, 0f);
    }

    public override Vector3 GetShellPos()
    {
        return Vector3.zero;
    }

    public override Vector3 GetRaftPos()
    {
        return new Vector3(0f, -0.21f, 0f);
    }
}

/// <summary>
/// Boy placements. The wing and shark fin use Euler (270, 90, 0) instead of the man's (0, 180, 0),
/// and the hat's z angle is 250 instead of 272.
/// </summary>
public class BoyOrnamentPosFactory : RolerOrnamentPos
{
    public BoyOrnamentPosFactory() { }

    public override Vector3 GetWingPos()
    {
        return new Vector3(0.15f, -0.08f, 0f);
    }
    public override Vector3 GetDemonHatPos()
    {
        return new Vector3(-0.146f, -0.044f, 0.000f);
    }
    public override Vector3 GetCapePos()
    {
        return new Vector3(1.700f, 0.000f, 0.000f);
    }
    public override Vector3 GetSharkFinPos()
    {
        return new Vector3(0.138f, -0.334f, 0.000f);
    }
    public override Vector3 GetGoldBagPos()
    {
        return new Vector3(0f, -0.4f, 0f);
    }

    public override Vector3 GetFrogPos()
    {
        return new Vector3(-0.10f, 0.000f, 0.000f);
    }

    public override Vector3 GetHairPos()
    {
        return new Vector3(-0.150f, -0.050f, 0.000f);
    }

    public override Vector3 GetHairEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetWingEuler()
    {
        return new Vector3(270, 90, 0);
    }

    public override Vector3 GetDemonHatEuler()
    {
        return new Vector3(0, 180, 250);
    }

    public override Vector3 GetCapeEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetSharkFinEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }
    public override Vector3 GetGoldBagEuler()
    {
        return new Vector3(310f, 90f, 0f);
    }

    public override Vector3 GetFrogEuler()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Boy scales differ from man and girl: wing 1.2, shark fin 0.6 and hat 1.2. Unlisted ornaments
    /// get 1.
    /// </summary>
    public override float GetOrnamentScale(EuOrnament euOrnment)
    {
        switch (euOrnment)
        {
            case EuOrnament.eu_gold_bag_1:
                return 1f;
            case EuOrnament.eu_wing_1:
                return 1.2f;
            case EuOrnament.eu_magic_cloak_1:
                return 1f;
            case EuOrnament.eu_shark_fin_1:
                return 0.6f;
            case EuOrnament.eu_feets_1:
                return 0.6f;
            case EuOrnament.eu_hat_1:
                return 1.2f;
            case EuOrnament.eu_hair_1:
                return 1f;
            default:
                return 1f;
        }
    }

    public override Vector3 GetSwimRingPos()
    {
        return new Vector3(0f, -0.1f, 0f);
    }

    public override Vector3 GetSurfboardPos()
    {
        return new Vector3(0f, -0.16f, 0f);
    }

    public override Vector3 GetPanPos()
    {
        return new Vector3(0f, -0.16f, -0.12f);
    }

    public override Vector3 GetFishPos()
    {
        return new Vector3(0f, -0.3f, 0f);
    }

    public override Vector3 GetShellPos()
    {
        return new Vector3(0f, -0.1f, 0f);
    }

    /// <summary>
    /// Raft offset sits between the man's -0.21 and the girl's -0.3.
    /// </summary>
    public override Vector3 GetRaftPos()
    {
        return new Vector3(0f, -0.25f, 0f);
    }
}

/// <summary>
/// Girl placements share the boy's Euler angles and the man's scales, with their own position
/// offsets, such as hair at -0.21 on x.
/// </summary>
public class GirlOrnamentPosFactory : RolerOrnamentPos
{
    public GirlOrnamentPosFactory() { }
    public override Vector3 GetWingPos()
    {
        return new Vector3(0.200f, 0.000f, 0.000f);
    }
    public override Vector3 GetDemonHatPos()
    {
        return new Vector3(-0.142f, -0.020f, 0.000f);
    }
    public override Vector3 GetCapePos()
    {
        return new Vector3(1.700f, -0.100f, 0.000f);
    }
    public override Vector3 GetSharkFinPos()
    {
        return new Vector3(0.163f, -0.439f, 0.000f);
    }
    public override Vector3 GetGoldBagPos()
    {
        return new Vector3(0f, -0.4f, 0f);
    }

    public override Vector3 GetFrogPos()
    {
        return new Vector3(-0.130f, -0.060f, 0.000f);
    }

    public override Vector3 GetHairPos()
    {
        return new Vector3(-0.210f, -0.050f, 0.000f);
    }

    public override Vector3 GetHairEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetWingEuler()
    {
        return new Vector3(270, 90, 0);
    }

    public override Vector3 GetDemonHatEuler()
    {
        return new Vector3(0, 180, 250);
    }

    public override Vector3 GetCapeEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }

    public override Vector3 GetSharkFinEuler()
    {
        return new Vector3(270f, 90f, 0f);
    }
    public override Vector3 GetGoldBagEuler()
    {
        return new Vector3(310f, 90f, 0f);
    }

    public override Vector3 GetFrogEuler()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Same scales as the man role, and unlisted ornaments get 1.
    /// </summary>
    public override float GetOrnamentScale(EuOrnament euOrnment)
    {
        switch (euOrnment)
        {
            case EuOrnament.eu_gold_bag_1:
                return 1f;
            case EuOrnament.eu_wing_1:
                return 1.5f;
            case EuOrnament.eu_magic_cloak_1:
                return 1f;
            case EuOrnament.eu_shark_fin_1:
                return 0.8f;
            case EuOrnament.eu_feets_1:
                return 0.6f;
            case EuOrnament.eu_hat_1:
                return 1f;
            case EuOrnament.eu_hair_1:
                return 1f;
            default:
                return 1f;
        }
    }

    /// <summary>
    /// Swim ring stays at the origin as for the man, while the shell is lowered by 0.1 as for the
    /// boy.
    /// </summary>
    public override Vector3 GetSwimRingPos()
    {
        return Vector3.zero;
    }

    public override Vector3 GetSurfboardPos()
    {
        return new Vector3(0f, -0.16f, 0f);
    }

    public override Vector3 GetPanPos()
    {
        return new Vector3(0f, -0.16f, -0.12f);
    }

    public override Vector3 GetFishPos()
    {
        return new Vector3(0f, -0.3f, 0f);
    }

    public override Vector3 GetShellPos()
    {
        return new Vector3(0f, -0.1f, 0f);
    }

    /// <summary>
    /// The raft sits lowest for this role: -0.3, against -0.25 for the boy and -0.21 for the man.
    /// </summary>
    public override Vector3 GetRaftPos()
    {
        return new Vector3(0f, -0.3f, 0f);
    }
}
