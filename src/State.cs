/*
 * Base for the slide states: ChangeState calls Exit, then Enter; FixedUpdate calls Execute.
 */
using UnityEngine;

public abstract class State
{
	public abstract void Enter(ControlSlide roler);

	public abstract void Execute(ControlSlide roler);

	public abstract void Exit(ControlSlide roler);
}
