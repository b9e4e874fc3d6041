/*
 * Old man setup: both rotate speeds are 1, and the speed table differs from the man's at the
 * seventh entry (1.2) and the twelfth (1).
 */
using UnityEngine;

public class OldManAnimControl : RolerAnimation
{
	public OldManAnimControl()
	{
		base.m_fFirstRotateSpeed = 1f;
		base.m_fThirdRotateSpeed = 1f;
		base.arrAnimSpeed = new float[13]
		{
			1f, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, 0.8f, 1.2f, 1.3f, 1f, 1.3f,
			0.5f, 1f, 1f
		};
	}

	public override void SetCurPlayAnim(EuAnimationType state)
	{
		base.SetCurPlayAnim(state);
	}
}
