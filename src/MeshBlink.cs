/*
 * Moves a float shader property back and forth between a minimum and a maximum. ShowBlinkEffect
 * takes one step per call and is meant to run once per frame, since each step is scaled by
 * Time.deltaTime.
 */
using UnityEngine;

/// <summary>
/// 模型块闪烁
/// </summary>
public class MeshBlink {
	private Renderer m_oRender;		// 模型
	private string m_strShaderName;		// 变化的shader属性名
	private float m_fMaxValue;		// 变化最大值
	private float m_fMinValue;		// 变化最小值
	private float m_fCurValue;		// 当前值
	private bool m_bIncrease = false;	// 是否加
	private float m_fChangeRatio;		// 值变化的速率

	public MeshBlink(Renderer render, string shaderName, float min, float max) {
		m_oRender = render;
		m_strShaderName = shaderName;
		m_fMinValue = min;
		m_fMaxValue = max;

		// Two units per second: with min 0 and max 1, one sweep takes 0.5 s and a full blink takes
		// 1 s.
		m_fChangeRatio = 2.0f;
	}

	public void ShowBlinkEffect() {
		if (m_bIncrease) {
			m_fCurValue += m_fChangeRatio * Time.deltaTime;
			if (m_fCurValue >= m_fMaxValue) {
				m_fCurValue = m_fMaxValue;
				m_bIncrease = false;
			}
		}
		else {
			m_fCurValue -= m_fChangeRatio * Time.deltaTime;
			if (m_fCurValue <= m_fMinValue) {
				m_fCurValue = m_fMinValue;
				m_bIncrease = true;
			}
		}
		m_oRender.material.SetFloat(m_strShaderName, m_fCurValue);
	}

	/// <summary>
	/// Sets the property to the given value and makes the next steps rise. Before this is called,
	/// the value starts at 0 and falls first.
	/// </summary>
	public void ResetMeshValue(float defaultValue) {
		m_fCurValue = defaultValue;
		m_bIncrease = true;
		m_oRender.material.SetFloat(m_strShaderName, defaultValue);
	}
}
