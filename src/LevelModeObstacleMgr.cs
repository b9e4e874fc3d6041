/*
 * Level-mode obstacle manager that hands each pipe's obstacle creation and recovery to a
 * ScenePoolMgr built from the base obstacle set and a level data file.
 */
using UnityEngine;

public class LevelModeObstacleMgr : ObstacleMgr
{
    protected ScenePoolMgr m_oScenePoolMgr;

    public LevelModeObstacleMgr( string levelObstacleDataFilePath )
    {
        m_oScenePoolMgr = new ScenePoolMgr( GetObstacleSet(), levelObstacleDataFilePath );
    }
	
	public override void CreateObstacle( int pipeIndex, int pipeId, Transform trsPipe )
	{
        // In VR mode no obstacles are placed, but recovery is still forwarded.
        if( ShiftSceneMgr.g_bVRMode )
        {
            return;
        }

		m_oScenePoolMgr.CreateObstacle( pipeIndex, pipeId, trsPipe );
	}
	
	public override void RecoverObstacle( int pipeIndex )
	{
		m_oScenePoolMgr.RecoverObstacle( pipeIndex );	
	}
}
