/*
 * Ordinary sliding state: entering it rearms the one-time starting impulse, and each step runs
 * Control.
 */
using UnityEngine;

public class NormalState : State
{
	public override void Enter(ControlSlide roler)
	{
		roler.InitForce = true;
	}

	public override void Execute(ControlSlide roler)
	{
		roler.Control();
	}

	public override void Exit(ControlSlide roler)
	{
	}
}
