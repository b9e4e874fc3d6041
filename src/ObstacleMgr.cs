using UnityEngine;

/// <summary>
/// Places the obstacles of each pipe and recovers them when the pipe is passed; level mode reads
/// them from the level's obstacle file, endless mode picks them by difficulty.
/// </summary>
public abstract class ObstacleMgr
{
	public abstract void CreateObstacle(int pipeIndex, int pipeId, Transform trsPipe) ;
	public abstract void RecoverObstacle(int pipeIndex) ;

	// The element number of a record in the obstacle files is the slot here.
	protected string[] GetObstacleSet()
	{
		return new string[]{ "Obstacle/axe", "Obstacle/barricade", "Obstacle/bear", "Obstacle/building", "Obstacle/coconut"
							, "Obstacle/coffin", "Obstacle/gravel", "Obstacle/ball", ScenePoolMgr.WARN_BOARD_PATH, "Obstacle/ice" } ;
	}
}
