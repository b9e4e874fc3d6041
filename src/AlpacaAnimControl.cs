/*
 * Sets the animation speeds for one character on top of RolerAnimation: the constructor fills
 * arrAnimSpeed in the order its trailing comments label, SetCurPlayAnim defers to the base, and
 * SetUsingRotateAnim is overridden with an empty body.
 */
using UnityEngine;

public class AlpacaAnimControl : RolerAnimation
{
    public AlpacaAnimControl()
    {
        m_fThirdRotateSpeed = 1.0f;
        m_fFirstRotateSpeed = 1.5f;
        // The left-rotation entry and the unlabeled fifth entry hold the negated third-person
        // rotation speed, so they follow that field but carry the opposite sign.
        arrAnimSpeed = new float[]{
           1.0f,//eu_anim_normal_run,//小车正常状态
           m_fThirdRotateSpeed,//eu_anim_right_rotation,//小车向右回转状态
           -m_fThirdRotateSpeed,//eu_anim_left_rotation,//小车向左
           m_fThirdRotateSpeed,//eu_anim_splash,//小车溅起水花
           -m_fThirdRotateSpeed,
           0.8f,//eu_anim_normal_run_fast,//小车走起步
           1.3f,// eu_anim_normal_run_fast2,
           1.3f,// eu_anim_normal_run_end,
           1.0f,//eu_anim_collide,//小车前方碰到障碍物
           1.3f,// eu_anim_collide_end,//小车前方碰到障碍物时的采省状态结束
           0.5f,// eu_anim_left_collide,//小车左方碰到障碍物
           1f,//eu_anim_trigger_left,//预备左转
           1f,// eu_anim_trigger_right,//预备右转
               };
    }
    
    //--------设置小车播放状态--------//
    public override void SetCurPlayAnim(EuAnimationType state)
    {
        base.SetCurPlayAnim(state);
    }

    public override void SetUsingRotateAnim()
    {
    }
}
