/*
 * Sets no speeds of its own and leaves those fields as RolerAnimation sets them.
 */
using UnityEngine;

public class PenguinAnimControl : RolerAnimation
{
	public override void SetCurPlayAnim(EuAnimationType state)
	{
		base.SetCurPlayAnim(state);
	}
}
