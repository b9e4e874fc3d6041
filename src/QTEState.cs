/*
 * Forwards each physics step to the current QTE, if one is set, and nothing else.
 */
using UnityEngine;

public class QTEState : State
{
	public override void Enter(ControlSlide roler)
	{
	}

	public override void Execute(ControlSlide roler)
	{
		roler.FixedUpdateQTE();
	}

	public override void Exit(ControlSlide roler)
	{
	}
}
