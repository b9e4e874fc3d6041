/*
 * Sets up the base manager with a far-tree texture, the GroundRelativePosData file and seven
 * prefab paths ordered as SaveRelicsData numbers them.
 */
using UnityEngine;

public class GroundDependPipeElemMgr  : DependPipeElem
{
	public GroundDependPipeElemMgr(Texture textFarTree)
		:base(textFarTree)
	{
		string[] arrSceneElemPrefabName = new string[]{  "Scene/Forest/relics1", "Scene/Forest/relics2"
															,"Scene/Forest/relics3", "Scene/Forest/relics4"
															,"Scene/Forest/stone1", "Scene/Forest/stone2"
															, "Scene/Forest/farTree"
														};
		Init("Data/SceneData/GroundRelativePosData", arrSceneElemPrefabName) ;
	}
}
