using UnityEngine;

public class CapeAnim : MonoBehaviour {

	/// <summary>
	/// Order must match the EuCapeAnim values, which index this array; two entries share the
	/// fall-up clip.
	/// </summary>
	string[] strAnimName = {

		"AnimCapeRun",
		"AnimCapeFallUp",
		"AnimCapeFallUp",
		"AnimCapeFlutter",

	};

	EuCapeAnim m_euLastAnim = EuCapeAnim.eu_default;

	float m_fFallUpAnimLength;

	// Use this for initialization
	void Start () {
		// Slowed to 0.3 speed here, and the stored length is the clip's length, not the slowed
		// play time.
		animation[strAnimName[1]].speed = 0.3f;
		m_fFallUpAnimLength = animation[strAnimName[1]].length;
	}

	public void PlayAnim( EuCapeAnim euCapeAnim )
	{
		// Repeated requests for the current animation are ignored so the cross-fade does not
		// restart.
		if(m_euLastAnim == euCapeAnim)
			return ;

		m_euLastAnim = euCapeAnim;

		int nIndex = (int)euCapeAnim;
		if(euCapeAnim == EuCapeAnim.eu_sit_from_run)
		{
			// Starting at the clip's end time skips the fall-up motion, and flutter is scheduled
			// after the clip length, unless another animation is requested before then.
			animation[strAnimName[1]].time = m_fFallUpAnimLength;
			animation.Play(strAnimName[1]);

			Invoke("PlayFlutter", m_fFallUpAnimLength);
		}
		else
		{
			animation.CrossFade( strAnimName[nIndex], 0.2f);
		}
	} 

	private void PlayFlutter()
	{
		if(m_euLastAnim == EuCapeAnim.eu_sit_from_run)
			PlayAnim( EuCapeAnim.eu_normal_flutter );
	}
}
