/*
 * Same setup as the girl's, except that the last entry of the 13-entry speed table is 1 instead of
 * 2.
 */
using UnityEngine;

public class ManAnimControl : RolerAnimation
{
	public ManAnimControl()
	{
		base.m_fThirdRotateSpeed = 1f;
		base.m_fFirstRotateSpeed = 1.5f;
		base.arrAnimSpeed = new float[13]
		{
			1f, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, 0.8f, 1f, 1.3f, 1f, 1.3f,
			0.5f, 2f, 1f
		};
	}

	public override void SetCurPlayAnim(EuAnimationType state)
	{
		base.SetCurPlayAnim(state);
	}
}
