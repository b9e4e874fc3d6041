/*
 * Times the rider's tool effects. DealActive decides whether a tool met on the track is knocked
 * away or applied, and DealTool starts a tool's timer, shows its prop object and starts its Player
 * and CameraFollow effects. UpdateToolTime runs each frame; it counts the timers down through Tick
 * and undoes a tool's effects on the frame its timer runs out. When the shark or the glider ends,
 * the rider is put back on the vehicle in NormalState. All timers share the same Tick rule.
 */
using UnityEngine;

// The rider's tools: a tool picked up on the track or tapped on the screen runs for its time, and
// its effect ends when the time is out or ClearToolTime ends every tool. Each timer holds the
// seconds left and is negative while its tool is off.
public class CToolMgr
{
    /// <summary>
    /// Tool lengths in seconds; speed down and reverse take theirs from CommonData instead.
    /// </summary>
    const float TOOL_TIME_SPEEDUP = 5f;
    const float TOOL_TIME_MAGNET = 8f;
    const float TOOL_TIME_DOUBLE_COIN = 10f;
    const float TOOL_TIME_SHARK = 6f;
    const float TOOL_TIME_SHIELD = 8f;
    const float TOOL_TIME_AUTO_FLY = 5f;
    const float TOOL_TIME_BUCKET = 8f;
    const float TOOL_TIME_REVIVE_SHIELD = 3f;

    Player m_oPlayer;

    /// <summary>
    /// The objects shown while their tools run; any may be left null, because Show skips a null
    /// object.
    /// </summary>
    public GameObject m_objSpeedLine;
    public GameObject m_objGlider;
    public GameObject m_objSpeedDown;
    public GameObject m_objMagnet;
    public GameObject m_objReverse;
    public GameObject m_objShark;
    public GameObject m_objShield;

    public bool m_bActiveAutoFly;
    public bool m_bSharkActive;
    public bool m_bDoubleCoinActive;
    // Set when the shark or the glider starts, so ControlSlide picks its first target once.
    public bool m_bActiveAutoSlide;
    public bool m_bInitAutoFlyData;

    public float fSpeedUpTime = -1f;
    public float fSpeedDownTime = -1f;
    public float fReverseTime = -1f;
    public float fSharkTime = -1f;
    public float fAutoFlyTime = -1f;
    public float fShieldTime = -1f;
    public float fReviveShieleTime = -1f;
    public float fMagnetTime = -1f;
    /// <summary>
    /// Kept private: double coin is read through m_bDoubleCoinActive, and the bucket through
    /// GetBucketRemainTime.
    /// </summary>
    float fDoubleCoinTime = -1f;
    float fBucketTime = -1f;

    public CToolMgr(Player player)
    {
        m_oPlayer = player;
    }

    // A tool met on the track: a shield knocks a harmful one away, and a fish vehicle the bucket;
    // any other is used up.
    public void DealActive(EuProp prop, CBaseTool tool)
    {
        bool bHarmful = prop == EuProp.eu_prop_speeddown || prop == EuProp.eu_prop_reverse || prop == EuProp.eu_prop_bucket;
        // && binds tighter than ||, so IsDefendBucket counts only for the bucket, while either
        // shield blocks all three harmful tools. Example: a speed down met with fShieldTime 2.5 is
        // knocked away, and DealTool is never reached, so no timer starts.
        if (bHarmful && (fShieldTime > 0f || fReviveShieleTime > 0f || prop == EuProp.eu_prop_bucket && m_oPlayer.IsDefendBucket())) {
            tool.DisappearByShieldProp();
            return;
        }
        tool.InactiveMyself();
        DealTool(prop);
    }

    public void DealTool(EuProp prop)
    {
        Debug.Log("[game] tool " + prop);
        switch (prop) {
            case EuProp.eu_prop_coin:
                m_oPlayer.IncreaseCoin();
                break;
            case EuProp.eu_prop_diamond:
                m_oPlayer.m_iDiamondsCount++;
                break;
            case EuProp.eu_prop_speedup:
                // A tool picked up again while it runs restarts its timer at full length instead
                // of adding to it, and its Show, Player and camera calls run again.
                fSpeedUpTime = TOOL_TIME_SPEEDUP;
                Show(m_objSpeedLine, true);
                m_oPlayer.SpeedUp();
                CameraFollow.GetInstance().EnableBlur();
                CameraFollow.GetInstance().AccCameraEffect();
                break;
            case EuProp.eu_prop_speeddown:
                fSpeedDownTime = CommonData.TOOL_TIME_SPEEDDOWN;
                Show(m_objSpeedDown, true);
                m_oPlayer.SpeedDown();
                CameraFollow.GetInstance().SlowCameraEffect();
                m_oPlayer.ActiveScreenSpray();
                GameMgr.Instance.PlayAudio(EuAudioType.eu_debuff);
                break;
            case EuProp.eu_prop_magnet:
                fMagnetTime = TOOL_TIME_MAGNET;
                Show(m_objMagnet, true);
                break;
            case EuProp.eu_prop_double_coin:
                fDoubleCoinTime = TOOL_TIME_DOUBLE_COIN;
                m_bDoubleCoinActive = true;
                break;
            case EuProp.eu_prop_reverse:
                fReverseTime = CommonData.TOOL_TIME_REVERSE_CONTROL;
                Show(m_objReverse, true);
                break;
            case EuProp.eu_prop_shark:
                fSharkTime = TOOL_TIME_SHARK;
                m_bSharkActive = true;
                m_bActiveAutoSlide = true;
                Show(m_objShark, true);
                m_oPlayer.ActiveShark();
                break;
            case EuProp.eu_prop_shield:
                fShieldTime = TOOL_TIME_SHIELD;
                Show(m_objShield, true);
                break;
            case EuProp.eu_prop_bucket:
                fBucketTime = TOOL_TIME_BUCKET;
                break;
            case EuProp.eu_prop_auto_fly:
                fAutoFlyTime = TOOL_TIME_AUTO_FLY;
                m_bActiveAutoFly = true;
                m_bInitAutoFlyData = true;
                Show(m_objGlider, true);
                m_oPlayer.ActiveAutoFly();
                break;
        }
    }

    public void UpdateToolTime()
    {
        UpdateToolTime(Time.deltaTime);
    }

    // Ends every tool that runs.
    public void ClearToolTime()
    {
        // float.MaxValue drives every running timer below zero in one pass, so each running tool's
        // end block runs. Timers already off are negative, so Tick skips them.
        UpdateToolTime(float.MaxValue);
    }

    void UpdateToolTime(float dt)
    {
        if (Tick(ref fSpeedUpTime, dt, EuProp.eu_prop_speedup)) {
            Show(m_objSpeedLine, false);
            m_oPlayer.m_oControlSlide.InitSpeedData();
            CameraFollow.GetInstance().CameraEffectToNormal();
            CameraFollow.GetInstance().DisableBlur();
        }
        if (Tick(ref fSpeedDownTime, dt, EuProp.eu_prop_speeddown)) {
            Show(m_objSpeedDown, false);
            m_oPlayer.m_oControlSlide.InitSpeedData();
            CameraFollow.GetInstance().CameraEffectToNormal();
        }
        if (Tick(ref fReverseTime, dt, EuProp.eu_prop_reverse)) {
            Show(m_objReverse, false);
        }
        if (Tick(ref fMagnetTime, dt, EuProp.eu_prop_magnet)) {
            Show(m_objMagnet, false);
        }
        if (Tick(ref fDoubleCoinTime, dt, EuProp.eu_prop_double_coin)) {
            m_bDoubleCoinActive = false;
        }
        Tick(ref fBucketTime, dt, EuProp.eu_prop_bucket);
        // Both shield timers are ticked before Show is called, so the shield object stays up while
        // either one lasts. Example: if the shield ends with 1.2 s of revive shield left, Show
        // gets true.
        bool bShieldEnd = Tick(ref fShieldTime, dt, EuProp.eu_prop_shield);
        bool bReviveShieldEnd = Tick(ref fReviveShieleTime, dt, EuProp.eu_prop_shield);
        if (bReviveShieldEnd || bShieldEnd) {
            Show(m_objShield, fShieldTime > 0f || fReviveShieleTime > 0f);
        }
        // The rider blinks while the revive shield lasts.
        if (fReviveShieleTime > 0f) {
            m_oPlayer.BlinkWithRoler();
        } else if (bReviveShieldEnd) {
            m_oPlayer.ResetRolerBlink();
        }
        if (Tick(ref fSharkTime, dt, EuProp.eu_prop_shark)) {
            m_bSharkActive = false;
            Show(m_objShark, false);
            m_oPlayer.ActiveSplash(false);
            m_oPlayer.ActiveSharkSplatter(false);
            m_oPlayer.ActiveSprayParticle(false);
            EndAutoMove();
        }
        if (Tick(ref fAutoFlyTime, dt, EuProp.eu_prop_auto_fly)) {
            m_bActiveAutoFly = false;
            Show(m_objGlider, false);
            EndAutoMove();
        }
    }

    /// <summary>
    /// Returns true on exactly the frame the timer drops below zero. It then parks the timer at -1
    /// so later frames skip it. Example: 0.02 s left minus 1/30 gives -0.013, so the timer is set
    /// to -1 and true is returned; 0.05 s left gives 0.017, so it returns false. A timer that lands
    /// exactly on 0 runs for one more frame.
    /// </summary>
    static bool Tick(ref float fTime, float dt, EuProp prop)
    {
        if (fTime < 0f) {
            return false;
        }
        fTime -= dt;
        if (fTime >= 0f) {
            return false;
        }
        fTime = -1f;
        Debug.Log("[game] tool " + prop + " ends");
        return true;
    }

    // Back to sliding on the vehicle after the shark or the glider.
    void EndAutoMove()
    {
        // Clears the flags that DealTool set for the shark or the glider, before the slide changes
        // state.
        m_bActiveAutoSlide = false;
        m_bInitAutoFlyData = false;
        m_oPlayer.SetCarrierState(true);
        m_oPlayer.m_oControlSlide.ChangeState(new NormalState());
    }

    /// <summary>
    /// Hides the prop objects only; the timers and flags are left as they are.
    /// </summary>
    public void DisableAllProp()
    {
        Show(m_objSpeedDown, false);
        Show(m_objMagnet, false);
        Show(m_objReverse, false);
        Show(m_objShark, false);
        Show(m_objShield, false);
        Show(m_objGlider, false);
        Show(m_objSpeedLine, false);
    }

    /// <summary>
    /// Clears the flags only; the timers keep their values, so a running timer still ends through
    /// UpdateToolTime.
    /// </summary>
    public void ResetData()
    {
        m_bActiveAutoFly = false;
        m_bSharkActive = false;
        m_bDoubleCoinActive = false;
        m_bActiveAutoSlide = false;
        m_bInitAutoFlyData = false;
    }

    // After a trip or a revive the rider is safe from obstacles for 3 s.
    public void ReviveShieldIn3Seconds()
    {
        fReviveShieleTime = TOOL_TIME_REVIVE_SHIELD;
        Show(m_objShield, true);
    }

    /// <summary>
    /// Seconds of bucket left, or -1 while the bucket is off.
    /// </summary>
    public float GetBucketRemainTime()
    {
        return fBucketTime;
    }

    static void Show(GameObject obj, bool bActive)
    {
        if (obj != null) {
            obj.SetActiveRecursively(bActive);
        }
    }
}
