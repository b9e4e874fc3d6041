/*
 * Checks the rider data against the shipped CSV tables: the stats a rider, vehicle and accessory
 * combine into, the attribute callbacks, SlideData addition and steering curves, and the tuning
 * screen that edits DataAdjust's static values. Expected stats are rebuilt from raw table cells,
 * so the tests follow edits to the tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RolerDataTests : GameTest
{
    // One cell of a shipped table, read straight from its text.
    static string Cell(string table, int row, int col)
    {
        // Rows and columns are zero-based positions in the raw text with no header skipped, so an
        // enum value cast to int picks its row; Trim drops the carriage return a CRLF line leaves
        // on its last cell.
        string text = (Resources.Load("Data/" + table) as TextAsset).text;
        return text.Split('\n')[row].Split(',')[col].Trim();
    }

    static int IntCell(string table, int row, int col) { return int.Parse(Cell(table, row, col)); }
    /// <summary>
    /// The invariant culture parses a cell such as 0.4 alike under locales that use a decimal
    /// comma.
    /// </summary>
    static float FloatCell(string table, int row, int col) { return float.Parse(Cell(table, row, col), System.Globalization.CultureInfo.InvariantCulture); }

    [Fact]
    public void RiderVehicleAndAccessoryRowsCombineIntoClampedStats()
    {
        RolerData data = new RolerData();
        int r = (int)EuRoler.eu_roler_refrigerator, c = (int)EuCarrier.eu_fish_3, o = (int)EuOrnament.eu_hat_1;
        SlideData s = data.GetRolerSlideSpeed(EuRoler.eu_roler_refrigerator, EuCarrier.eu_fish_3, EuOrnament.eu_hat_1);

        // Max speed clamps to 35..70 twice, after rider plus vehicle and again after the
        // accessory: 40 + 35 = 75 becomes 70, then an accessory of -3 gives 67, not 72; normal
        // speed below is an unclamped sum.
        int maxSpeed = Mathf.Clamp(Mathf.Clamp(IntCell("rolerData", r, 3) + IntCell("carrierData", c, 3), 35, 70) + IntCell("ornamentData", o, 3), 35, 70);
        Assert.Equal(maxSpeed, s.iMaxSpeed);
        Assert.Equal(IntCell("rolerData", r, 2) + IntCell("carrierData", c, 2) + IntCell("ornamentData", o, 2), s.iNormalSpeed);
        float maxForce = Mathf.Clamp(Mathf.Clamp(FloatCell("rolerData", r, 6) + FloatCell("carrierData", c, 6), 0.4f, 1.8f) + FloatCell("ornamentData", o, 6), 0.4f, 1.8f);
        Assert.Equal(maxForce, s.fRotateMaxForce, 4);
        // The time factor comes from the rider row alone, and downhill acceleration from rider and
        // vehicle only.
        Assert.Equal(FloatCell("rolerData", r, 4), s.fRotateTimeFactor, 4);
        Assert.Equal(IntCell("rolerData", r, 9) + IntCell("carrierData", c, 9), s.iDownAcceleration);

        Assert.Equal(Cell("rolerData", r, 0), data.m_oRolerData.GetData(r).strName);
        Assert.StartsWith("* Double Storeroom!", data.m_oRolerData.GetData(r).m_strRolerRemark);
        // The UI speed is read from row 7, not from the rider's row r.
        Assert.Equal(IntCell("rolerData", 7, 3), data.m_oRolerData.UIDisplayMaxSpeed);
    }

    [Fact]
    public void AttributesReachTheCallbackButNoAccessoryGivesNone()
    {
        RolerData data = new RolerData();
        List<string> calls = new List<string>();
        // The invariant culture keeps the expected 1.2 the same on any locale.
        DGDealAttribute deal = (type, param) => calls.Add(type + " " + param.ToString(System.Globalization.CultureInfo.InvariantCulture));

        data.RolerAttributeDeal(EuRoler.eu_roler_oldman, deal);
        data.OrnamentAttributeDeal(EuOrnament.eu_ornment_none, deal);
        data.OrnamentAttributeDeal(EuOrnament.eu_gold_bag_1, deal);
        Assert.Equal(new[] { "eu_scores 1.2", "eu_gems_occurrence 1.2" }, calls);
        Assert.Equal(string.Empty, data.m_oRolerData.GetData(0).strSpecial);
    }

    [Fact]
    public void AddingClampsEachStatButLeavesNormalSpeedAndTimeFactor()
    {
        SlideData a = new SlideData(20, 30, 68, 2f, 0.2f, 1.7f, 39, 49, -12);
        SlideData b = new SlideData(-5, 25, 5, 0.5f, -0.1f, 0.3f, 5, 5, 5);
        SlideData sum = a + b;
        // Worked sums: 15 rises to 20, 73 drops to 70, 0.1 rises to 0.2, 2.0 drops to 1.8, 44 to
        // 40, 54 to 50 and -7 to -10, while 55 and 2.5 pass unclamped.
        Assert.Equal(new object[] { 20, 55, 70, 2.5f, 0.2f, 1.8f, 40, 50, -10 },
            new object[] { sum.iMinSpeed, sum.iNormalSpeed, sum.iMaxSpeed, sum.fRotateTimeFactor, sum.fRotateMinForce, sum.fRotateMaxForce, sum.iRunAcceleration, sum.iInitAcceleration, sum.iDownAcceleration });
        // The sum leaves a unchanged, and adding null hands back a itself.
        Assert.Equal(68, a.iMaxSpeed);
        Assert.Same(a, a + null);
    }

    [Fact]
    public void SteeringForceEasesFromMinToMaxAndTiltIsScaledByTheTimeFactor()
    {
        IControlRotate rotate = new SlideData(25, 35, 55, 2f, 0.2f, 1.8f, 25, 30, -30);
        // 0.6 is a quarter of the way from the min force 0.2 to the max 1.8; a hold of 3 reaches
        // the max and stays there.
        Assert.Equal(0.6f, rotate.ManualControlFun(0.5f), 4);
        Assert.Equal(1.8f, rotate.ManualControlFun(3f), 4);
        Assert.Equal(0.6f, rotate.GravityControlFun(0.25f), 4);
        Assert.Equal(0.2f, rotate.GravityControlFun(-1f), 4);
    }

    [Fact]
    public void TuningScreenSelectsAValueStepsItAndGoesBack()
    {
        SelectUI.m_iSelectRolerIndex = 1;
        DataAdjust.InitBaseData(1);
        GameObject selectUI = new GameObject("SelectUI");
        selectUI.SetActive(false);
        GameObject view = (GameObject)Object.Instantiate(Resources.Load("UI/DataAdjust", typeof(GameObject)));
        view.GetComponent<DataAdjust>().objSelectUI = selectUI;
        UILabel maxSpeed = Engine.Find("LabelMaxSpeed").GetComponent<UILabel>();
        UILabel timeFactor = Engine.Find("LabelTimeFactor").GetComponent<UILabel>();

        // Two later adds give 52, so this first add, with no value picked yet, changed nothing.
        Host.Tap("BtnAdd");
        Assert.Equal("MaxSpeed:50", maxSpeed.text);
        Assert.Equal("RolerName:boy", Engine.Find("LabelName").GetComponent<UILabel>().text);

        // A tapped label turns red, and its value then steps by one per add.
        Host.Tap("LabelMaxSpeed");
        Assert.Equal(Color.red, maxSpeed.color);
        Host.Tap("BtnAdd");
        Host.Tap("BtnAdd");
        Assert.Equal(52, DataAdjust.iMaxSpeed);
        Assert.Equal("MaxSpeed:52", maxSpeed.text);

        Host.Tap("LabelTimeFactor");
        Assert.Equal(Color.white, maxSpeed.color);
        Assert.Equal(Color.red, timeFactor.color);
        Host.Tap("BtnSub");
        Assert.Equal(1.9f, DataAdjust.fRotateTimeFactor, 4);
        Assert.Equal(52, DataAdjust.iMaxSpeed);

        // Re-initialising the same rider keeps the edited 52, while rider 2 loads its own 55.
        DataAdjust.InitBaseData(1);
        Assert.Equal(52, DataAdjust.iMaxSpeed);
        DataAdjust.InitBaseData(2);
        Assert.Equal(55, DataAdjust.iMaxSpeed);

        // Back reactivates the hidden select screen and removes the tuning view with its buttons.
        Host.Tap("BtnBack");
        Assert.True(selectUI.activeSelf);
        Assert.Null(Engine.Find("BtnAdd"));
    }
}
