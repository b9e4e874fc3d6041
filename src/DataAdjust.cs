/*
 * A debug panel for tuning the rider's movement values at run time. InitBaseData loads a preset
 * per rider index into static fields shared with the rest of the game. Awake binds the child
 * buttons and labels by name. Clicking a label selects it and marks it red, and the add and sub
 * buttons then step the selected value and redraw every label through ShowValue. The back button
 * swaps this panel for objSelectUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataAdjust: UILogic {

	private UILabel m_labelName;
    private UILabel m_labelMinSpeed;
    private UILabel m_labelMaxSpeed;
    private UILabel m_labelNormalSpeed;
    private UILabel m_labelRotateMinAcce;
    private UILabel m_labelRotateMaxAcce;
    private UILabel m_labelRotateTimeFactor;
    private UILabel m_labelRunAcce;
    private UILabel m_labelInitAcce;
    private UILabel m_labelDownAcce;
    private List<UILabel> listUILabelData;

    /// <summary>
    /// Sign of the label picked for editing; it is static, so the choice outlives one panel
    /// instance. ChangeValue changes nothing while it matches none of the label signs.
    /// </summary>
    private static int iCurSelectUISign = 0;

    /// <summary>
    /// Indexed by SelectUI.m_iSelectRolerIndex in ShowValue, so it must stay in the order of the
    /// riders (EuRoler).
    /// </summary>
    private string[] rolerName = new string[]{"man", "boy", "girl", "oldman", "penguin", "alpaca", "refrigerator"};

    public GameObject objSelectUI;

    /// <summary>
    /// Tuning values shared through statics: InitBaseData fills them from presets and ChangeValue
    /// edits them in place.
    /// </summary>
    public static int iMinSpeed, iNormalSpeed, iMaxSpeed;
    public static float fRotateMinForce, fRotateMaxForce, fRotateTimeFactor;
    public static int iRunAcceleration, iInitAcceleration, iDownAcceleration;

    /// <summary>
    /// Starts at -1 so the first InitBaseData call always loads a preset.
    /// </summary>
    private static int iLastSelectRoerIndex = -1;
    /// <summary>
    /// The parameters come in a different order from the fields: the time factor is the fourth
    /// argument, before the two rotate forces.
    /// </summary>
    static void InitValue(int minSpeed, int normalSpeed, int maxSpeed, float timeFactor,
        float rotateMinForce, float rotateMaxForce, int runAcceleration, int initAcceleration, int downAcce) {
        iMinSpeed = minSpeed;
        iNormalSpeed = normalSpeed;
        iMaxSpeed = maxSpeed;
        fRotateMinForce = rotateMinForce;
        fRotateMaxForce = rotateMaxForce;
        iRunAcceleration = runAcceleration;
        iInitAcceleration = initAcceleration;
        iDownAcceleration = downAcce;
		fRotateTimeFactor = timeFactor;
    }

    public static void InitBaseData(int rolerIndex) {
        // Repeat calls with the same index return at once, so edits made with ChangeValue survive
        // until another rider is chosen.
        if (iLastSelectRoerIndex == rolerIndex) {
            return;
        }
        // Only indexes 0 to 4 have presets; any other index leaves the values as they are but is
        // still recorded. For index 2 the call sets min 25, normal 30, max 55, time factor 2.0,
        // rotate forces 20 and 48, run 20, init 25 and down -2.
        switch (rolerIndex) {
            case 0:
                InitValue(20, 25, 45, 2.0f, 20f, 40f, 15, 20, -10);                
                break;
            case 1:
                InitValue(20, 30, 50, 2.0f, 20f, 45f, 15, 25, -6);
                break;
            case 2:
                InitValue(25, 30, 55, 2.0f, 20f, 48f, 20, 25, -2);    
                break;
            case 3:
                InitValue(30, 40, 60, 2.0f, 20f, 55f, 20, 30, 0);
                break;
            case 4:
                InitValue(40, 45, 70, 2.0f, 25f, 70f, 25, 40, 0);
                break;
        }
        iLastSelectRoerIndex = rolerIndex;
    }

    private void InitContent() {
        listUILabelData = new List<UILabel>();

        // GetComponentInChildren<Transform>() returns this object's own transform, so the loop
        // walks its direct children and binds each by exact name. Buttons and editable labels
        // register their sign with Init, LabelName only shows text, and unknown names are skipped.
        foreach (Transform t in gameObject.transform.GetComponentInChildren<Transform>()) {
            switch (t.name) {
                case "BtnStart":
                    this.Init(t.gameObject, (int)EuDataSign.eu_start);
                    break;
                case "BtnAdd":
                    this.Init(t.gameObject, (int)EuDataSign.eu_add);
                    break;
                case "BtnSub":
                    this.Init(t.gameObject, (int)EuDataSign.eu_sub);
                    break;
                case "BtnBack":
                    this.Init(t.gameObject, (int)EuDataSign.eu_back);
                    break;
                case "LabelTimeFactor":
                    m_labelRotateTimeFactor = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_time_factor);
                    break;
                case "LabelRunAce":
                    m_labelRunAcce = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_run_ace);
                    break;
                case "LabelNormalSpeed":
                    m_labelNormalSpeed = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_normal_speed);
                    break;
                case "LabelName":
                    m_labelName = t.GetComponent<UILabel>();
                    break;
                case "LabelMinSpeed":
                    m_labelMinSpeed = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_min_speed);
                    break;
                case "LabelMinRotateAce":
                    m_labelRotateMinAcce = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_min_rotate_ace);
                    break;
                case "LabelMaxSpeed":
                    m_labelMaxSpeed = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_max_speed);
                    break;
                case "LabelMaxRotateAce":
                    m_labelRotateMaxAcce = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_max_rotate_ace);
                    break;
                case "LabelInitAce":
                    m_labelInitAcce = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_init_ace);
                    break;
                case "LabelDownForce":
                    m_labelDownAcce = t.GetComponent<UILabel>();
                    this.Init(t.gameObject, (int)EuDataSign.eu_down_force);
                    break;
            }
        }

        // OnBtnClick picks a label with iSign minus eu_min_speed, so this order has to follow the
        // EuDataSign values from eu_min_speed to eu_down_force. A label not found above is added
        // as null.
        listUILabelData.Add(m_labelMinSpeed);
        listUILabelData.Add(m_labelNormalSpeed);
        listUILabelData.Add(m_labelMaxSpeed);
        listUILabelData.Add(m_labelRotateTimeFactor);
        listUILabelData.Add(m_labelRotateMinAcce);
        listUILabelData.Add(m_labelRotateMaxAcce);

        listUILabelData.Add(m_labelRunAcce);
        listUILabelData.Add(m_labelInitAcce);
        listUILabelData.Add(m_labelDownAcce);
    }

    /// <summary>
    /// Rewrites every label from the statics; the name comes from rolerName, so
    /// SelectUI.m_iSelectRolerIndex must be below 7.
    /// </summary>
    public void ShowValue() {
        m_labelRotateTimeFactor.text = "RotateTimeFacotr:" + fRotateTimeFactor.ToString();
        m_labelRunAcce.text = "RunAcceleration:" + iRunAcceleration.ToString();
        m_labelName.text = "RolerName:" + rolerName[SelectUI.m_iSelectRolerIndex];
        m_labelNormalSpeed.text = "NormalSpeed:" + iNormalSpeed.ToString();
        m_labelMinSpeed.text = "MinSpeed:" + iMinSpeed.ToString();
        m_labelRotateMinAcce.text = "RotateMinAcceleration:" + fRotateMinForce.ToString();
        m_labelMaxSpeed.text = "MaxSpeed:" + iMaxSpeed.ToString();
        m_labelRotateMaxAcce.text = "RotateMaxAcceleration:" + fRotateMaxForce.ToString();
        m_labelInitAcce.text = "InitAcceleration:" + iInitAcceleration.ToString();
        m_labelDownAcce.text = "DownAcceleration:" + iDownAcceleration.ToString();
    }

	void Awake() {
        InitContent();
	}

    void Enable() {
        ShowValue();
    }

    /// <summary>
    /// Dispatches on the sign given at Init; eu_start does nothing here.
    /// </summary>
    public override void OnBtnClick(BaseButton obj) {
        switch (obj.iSign) {
            case (int)EuDataSign.eu_start:
                break;
            case (int)EuDataSign.eu_add:
                ChangeValue(1);
                break;
            case (int)EuDataSign.eu_sub:
                ChangeValue(-1);
                break;
            case (int)EuDataSign.eu_back:
                // The select panel is shown before this one is hidden, in the same click.
                objSelectUI.SetActiveRecursively(true);
                gameObject.SetActiveRecursively(false);
                break;
            default:
                // Any sign from eu_min_speed to eu_down_force selects a label: all labels go
                // white, the chosen one turns red, and its sign is kept for ChangeValue.
                if (obj.iSign >= (int)EuDataSign.eu_min_speed && obj.iSign <= (int)EuDataSign.eu_down_force) {
                    foreach (UILabel label in listUILabelData) {
                        label.color = Color.white;
                    }
                    listUILabelData[obj.iSign - (int)EuDataSign.eu_min_speed].color = Color.red;
                    iCurSelectUISign = obj.iSign;
                }
                break;
        }
    }

    /// <summary>
    /// Steps the selected value by flag, which is 1 or -1. Speeds, accelerations and rotate forces
    /// move by whole units and the time factor by 0.1, so a time factor of 2.0 becomes 1.9 after
    /// one sub. Nothing is clamped, so values can go below zero or cross each other. The labels are
    /// redrawn afterwards.
    /// </summary>
    private void ChangeValue(int flag) {
        switch (iCurSelectUISign) {
            case (int)EuDataSign.eu_min_speed:
                iMinSpeed += 1 * flag;
                break;
            case (int)EuDataSign.eu_normal_speed:
                iNormalSpeed += 1 * flag;
                break;
            case (int)EuDataSign.eu_max_speed:
                iMaxSpeed += 1 * flag;
                break;
            case (int)EuDataSign.eu_time_factor:
                fRotateTimeFactor += 0.1f * flag;
                break;
            case (int)EuDataSign.eu_min_rotate_ace:
                fRotateMinForce += 1 * flag;
                break;
            case (int)EuDataSign.eu_max_rotate_ace:
                fRotateMaxForce += 1 * flag;
                break;
            case (int)EuDataSign.eu_run_ace:
                iRunAcceleration += 1 * flag;
                break;
            case (int)EuDataSign.eu_init_ace:
                iInitAcceleration += 1 * flag;
                break;
            case (int)EuDataSign.eu_down_force:
                iDownAcceleration += 1 * flag;
                break;
        }
        ShowValue();
    }

    /// <summary>
    /// Unused button events, left empty.
    /// </summary>
    public override void OnBtnLeave(BaseButton obj) {}
    public override void OnBtnPress(BaseButton obj) {}
    public override void OnBtnTouch(BaseButton obj) {}
}
