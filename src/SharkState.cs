/*
 * Shark state: entry seeds the steering direction from the player's facing, then each step runs
 * AITool.
 */
using UnityEngine;

public class SharkState : State
{
	public override void Enter(ControlSlide roler)
	{
		roler.SetCurSlideVelocityDir();
	}

	public override void Execute(ControlSlide roler)
	{
		roler.AITool();
	}

	public override void Exit(ControlSlide roler)
	{
	}
}
