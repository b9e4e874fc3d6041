/*
 * Gravel obstacle made of eight child stones. It records its position on first rider contact,
 * retextures the stones for the current scene each time it is enabled, and hides itself when taken
 * out of play.
 */
using UnityEngine;

public class ObsGravel : BaseObstacle
{
	private GameObject[] arrChildStone;
	
	private bool m_bRecordPos = false;
	private Vector3 m_vtOriginalPos;
	
	void Awake()
	{
		arrChildStone = new GameObject[8];
		
		// Enumerating a Transform visits its direct children. Each name's text from the seventh
		// character on is a 1-based slot, so a suffix of 3 fills slot 2.
		foreach( Transform trans in GetComponentInChildren<Transform>() )
		{
			int iIndex = ConvertType.ToInt( trans.name.Substring(6) ) - 1;
			arrChildStone[iIndex] = trans.gameObject;
		}
	}
	
	// 恢复初始位置
	private void ResetPos()
	{
		m_bRecordPos = false;
		
		transform.position = m_vtOriginalPos;
	}
	
	void OnEnable()
	{
		base.OnEnable();
		
		for( int i = 0; i < arrChildStone.Length; ++i )
		{
			// Only forest and glacier scenes change the texture; other scenes keep what the
			// material already had.
			if( GameMgr.g_euSceneType == EuSceneType.eu_scene_forest )
			{
				arrChildStone[i].renderer.material.mainTexture = PrefabMgr.GetInstance().m_textureForestGrotto;
			}
			else if( GameMgr.g_euSceneType == EuSceneType.eu_scene_glacier_jokul )
			{
				arrChildStone[i].renderer.material.mainTexture = PrefabMgr.GetInstance().m_textureSnowGround;
			}
		}
	}
	
    protected override void Init( )
	{
		m_objParent = gameObject;
		m_bCanCollideFly = true;
    }

    //Trigger碰撞------
    void OnTriggerEnter( Collider other )
	{
        if( other.gameObject.layer == (int)EuGameLayerDefine.GameLayer_Plyaer )
		{
			if( !m_bRecordPos )
			{
				m_vtOriginalPos = transform.position;
				m_bRecordPos = true;
			}
			
			DealCollision( other );
       	}
    }
	
	protected override void InactiveMyself( )
	{
		gameObject.SetActiveRecursively( false );
	}
}
