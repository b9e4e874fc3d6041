/*
 * Girl animation setup: rotate speeds of 1 (third-person) and 1.5 (first-person), with a 13-entry
 * speed table whose second to fifth entries are ±1 and whose last two are 2.
 */
using UnityEngine;

public class GirlAnimControl : RolerAnimation
{
	public GirlAnimControl()
	{
		base.m_fThirdRotateSpeed = 1f;
		base.m_fFirstRotateSpeed = 1.5f;
		base.arrAnimSpeed = new float[13]
		{
			1f, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, base.m_fThirdRotateSpeed, 0f - base.m_fThirdRotateSpeed, 0.8f, 1f, 1.3f, 1f, 1.3f,
			0.5f, 2f, 2f
		};
	}

	public override void SetCurPlayAnim(EuAnimationType state)
	{
		base.SetCurPlayAnim(state);
	}
}
