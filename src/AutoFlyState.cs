/*
 * Auto-flight state: entry seeds the flight direction from the player's facing and calls
 * ResetPhysicProperty(true, false), each step runs AutoFly, and exit calls
 * ResetPhysicProperty(false, true).
 */
using UnityEngine;

public class AutoFlyState : State
{
	public override void Enter(ControlSlide roler)
	{
		roler.SetCurSlideVelocityDir();
		Player instance = Player.GetInstance();
		if (instance != null)
		{
			instance.ResetPhysicProperty(true, false);
		}
	}

	public override void Execute(ControlSlide roler)
	{
		roler.AutoFly();
	}

	public override void Exit(ControlSlide roler)
	{
		Player instance = Player.GetInstance();
		if (instance != null)
		{
			instance.ResetPhysicProperty(false, true);
		}
	}
}
