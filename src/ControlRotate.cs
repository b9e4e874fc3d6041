/*
 * Turns player input into left and right rotation calls on Player. ResetRotate chooses one
 * handler: tilt on Android with gravity control, LeftBegin/RightBegin hold timing on Android
 * otherwise, and the keyboard elsewhere. Rotate runs the chosen handler, so it has to be called
 * every frame. Held inputs grow a buff with hold time, while tilt is mapped through the
 * IControlRotate curves. Any rotation input can also advance a matching tutorial step.
 */
using UnityEngine;

public class ControlRotate
{
    private float fBeginLeftTime;
    private float fBeginRightTime;
    
    private bool bLeftKeyboard;
    private bool bRightKeyboard;
    
    private float fBeginRotateTime;
    private float fBuff;
    private float fScreenMid;
    
    private bool bLeftBack;
    private bool bRightBack;
    
    private Player m_oPlayer;
	
	/// <summary>
	/// Public, but every ResetRotate call replaces it, so an assignment from outside lasts only
	/// until the next reset.
	/// </summary>
	public Common.ActionDelegate DgRotateControl;

    public IControlRotate oControlRotate;

    /// <summary>
    /// 速度的Y值的加速度
    /// </summary>
    private float m_fLastYAcceleration;
    
    public ControlRotate( Player player, IControlRotate controlRotate )
    {
        m_oPlayer = player;

        fScreenMid = Screen.width * 0.5f;
        oControlRotate = controlRotate;
        ResetRotate();
    }

    public void Rotate()
    {
		if(DgRotateControl != null)
		{
			DgRotateControl();
		}
    }
	
    public void ResetRotate()
    {
        if( Application.platform == RuntimePlatform.Android )
        {
            if( CGameDataMgr.Instance.IsGravityControl() )
            {
                DgRotateControl = GravityRotate;
            }
            else
            {
                DgRotateControl = ManualRotate;
            }
        }
        else
        {
            DgRotateControl = KeyBoardControl;
        }
        
        // Clearing the flags drops any held rotation without calling EndLeft or EndRight on the
        // player.
        ClearData();
    }

    public void ClearData()
    {
        bLeftKeyboard = false;
        bRightKeyboard = false;
        
        bLeftBack = false;
        bRightBack = false;
    }

    private void KeyBoardControl()
    {
        // Key-up is checked first, so a release in the same frame as a press ends the turn instead
        // of starting it; A and the left arrow both count.
        if( Input.GetKeyUp( KeyCode.A ) || Input.GetKeyUp( KeyCode.LeftArrow ) )
        {
            LeftEnd();
        }
        else if( Input.GetKeyDown( KeyCode.A ) || Input.GetKeyDown( KeyCode.LeftArrow ) )
        {
            LeftBegin();
        }
        
        if( Input.GetKeyUp( KeyCode.D ) || Input.GetKeyUp( KeyCode.RightArrow ) )
        {
            RightEnd();
        }
        else if( Input.GetKeyDown( KeyCode.D ) || Input.GetKeyDown( KeyCode.RightArrow ) )
        {
            RightBegin();
        }
        
        // The keyboard only sets flags and start times; the turning itself is done by the shared
        // manual path.
        ManualRotate();
    }
    
    private float GetRotateBuff( float buff )
    {
        return oControlRotate.ManualControlFun( buff );
    }
    
    private void ManualRotate()
    {
        float SPEED = 2.0f;

        if( bLeftKeyboard )
        {
            // The buff grows at 2 per second of holding, so 0.75 s gives 1.5, before
            // ManualControlFun reshapes it. Left and right are handled separately, so both can
            // apply in one call.
            float fDeltaBuff = ( Time.time - fBeginLeftTime ) * SPEED;
            float rotateBuff = GetRotateBuff( fDeltaBuff );
            m_oPlayer.Left( rotateBuff );
        }
        
        if( bRightKeyboard )
        {
            float fDeltaBuff = ( Time.time - fBeginRightTime ) * SPEED;
            float rotateBuff = GetRotateBuff( fDeltaBuff );
            m_oPlayer.Right( rotateBuff );
        }
    }
    
    public void LeftBegin()
    {
        TutorialLeftRight();
        
        // The start time resets on each press, so the buff restarts from zero.
        fBeginLeftTime = Time.time;
        bLeftKeyboard = true;
    }

    public void LeftEnd()
    {
        bLeftKeyboard = false;
        
        m_oPlayer.EndLeft();
    }

    public void RightBegin()
    {
        TutorialLeftRight();
        
        fBeginRightTime = Time.time;
        bRightKeyboard = true;
    }

    public void RightEnd()
    {
        bRightKeyboard = false;
        
        m_oPlayer.EndRight();
    }
    
    private void GravityRotate()
    {
        float FIX = 0.4f;
        float fMaxAccelerate = 0.2f;

        //                                                                 20130301 增加左右滚动的变化
        float Accelerate = Input.acceleration.y - m_fLastYAcceleration;
        // Accelerate is the change in tilt since the last call, scaled by 0.4 and capped at ±0.2,
        // and it is added in the tilt's direction. For example, last y 0.2 and now 0.5 gives 0.12,
        // so FunBuff receives 0.62; on the right, last −0.2 and now −0.5 also gives 0.62.
        Accelerate = Mathf.Clamp( Accelerate * FIX, -fMaxAccelerate, fMaxAccelerate );
        
        // Tilt within ±0.1 is a dead zone that ends the rotation.
        if (Input.acceleration.y > 0.1f)
        {
            TutorialLeftRight();
            BeginLeft( FunBuff( Input.acceleration.y + Accelerate ) );
        }
        else if (Input.acceleration.y < -0.1f)
        {
            TutorialLeftRight();
            BeginRight( FunBuff( -Input.acceleration.y - Accelerate ) );
        }
        else
        {
            m_fLastYAcceleration = 0;

            // Ending happens only inside the dead zone, so tilting straight from left to right
            // keeps both back flags set until the tilt returns near zero.
            EndRotate();
        }
        // This is stored on every call, dead zone included, so the next difference is measured
        // from this frame's reading.
        m_fLastYAcceleration = Input.acceleration.y;
    }
    
    private float FunBuff( float input )
    {
        return oControlRotate.GravityControlFun( input );
    }
    
    private void BeginLeft( float buff )
    {
        if( m_oPlayer != null )
        {
            // Marks that an EndLeft is owed; EndRotate sends it once the tilt returns to the dead
            // zone.
            bLeftBack = true;
            m_oPlayer.Left( buff );
        }
    }
    
    private void BeginRight( float buff )
    {
        if( m_oPlayer != null )
        {
            bRightBack = true;
            m_oPlayer.Right( buff );
        }
    }

    private void TutorialLeftRight()
    {
        // finish tutorial
        TutorialControl con = CGameDataMgr.Instance.m_oTutorialControl;
        CGameDataMgr oDataMgr = CGameDataMgr.Instance;
        // This runs on every rotation input but advances only when the current step matches, and a
        // left or right input satisfies any of the three rotation steps alike.
        if(!oDataMgr.IsFinishTutorial())
        {
            TutorialUI tUI = TutorialUI.Instance;
            if(tUI == null)
            {
                return;
            }

            if( tUI.m_bActiveRotateUI )
            {
                if(oDataMgr.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_leftrotate ||
                    oDataMgr.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_rightrotate ||
                    oDataMgr.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_to_leftavoid)
                {
                    tUI.HideBackground();
                    // Hides the rotate prompt after 1.5 seconds, moves the main tutorial to its
                    // next step and clears the pause.
                    tUI.DelayInactiveRotate( 1.5f );
                    con.SetNextStepTask();
                    GameControlUI.Instance.ReSetPauseState();
                }
            }
            else if(tUI.m_bActiveFingerUI)
            {
                // 增加一个手指提示开启护盾 20130425
                if(oDataMgr.m_oTutorialControl.m_euTutorialNextStep == EuTutorialTask.eu_use_shield_tool )
                {
                    tUI.InactiveFinger();
                    con.SetNextStepTask();
                    GameControlUI.Instance.ReSetPauseState();
                }
            }
        }
        else if(SubTutorial.g_bGuidInOneLevel)//sub
        {
            TutorialUI tUI = TutorialUI.Instance;
            if(tUI == null)
            {
                return;
            }
            
            if( tUI.m_bActiveRotateUI && SubTutorial.Instance != null )
            {
                if(SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_leftrotate ||
                    SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_rightrotate ||
                    SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_to_leftavoid)
                {
                    tUI.HideBackground();
                    tUI.DelayInactiveRotate( 1.5f );
                    SubTutorial.Instance.SetNextStepTask();
                    GameControlUI.Instance.ReSetPauseState();
                }
            }
            else if(tUI.m_bActiveFingerUI && SubTutorial.Instance != null)
            {
                // 增加一个手指提示开启护盾 20130425
                if(SubTutorial.Instance.m_euNextGuide == EuTutorialTask.eu_use_shield_tool )
                {
                    tUI.InactiveFinger();
                    SubTutorial.Instance.SetNextStepTask();
                    GameControlUI.Instance.ReSetPauseState();
                }
            }
        }
    }
    
    private void EndRotate()
    {
        // Each end is sent at most once per tilt, since its flag is cleared right after the call.
        if( bLeftBack )
        {
            m_oPlayer.EndLeft();
            bLeftBack = false;
        }
        if( bRightBack )
        {
            m_oPlayer.EndRight();
            bRightBack = false;
        }
    }
}
