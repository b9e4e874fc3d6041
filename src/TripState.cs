/*
 * Trip state: each step runs FixedUpdateTrip, which brakes forward motion and pushes the player
 * down.
 */
using UnityEngine;

public class TripState : State
{
	public override void Enter(ControlSlide roler)
	{
	}

	public override void Execute(ControlSlide roler)
	{
		roler.FixedUpdateTrip();
	}

	public override void Exit(ControlSlide roler)
	{
	}
}
