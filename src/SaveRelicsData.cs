/*
 * At Awake, writes relative-pipe data to GroundRelativePosData.txt, numbering four relics, two
 * stones and the far tree 0 to 6.
 */
using UnityEngine;

public class SaveRelicsData : SceneDataRelativePipe
{
	void Awake()
	{
		string sData = GetRelativePipeData() ;		
		string sPath = string.Format("./Assets/Resources/Data/SceneData/{0}.txt", "GroundRelativePosData") ;
		WriteFile.StoreData(sPath, sData) ;			
	}
	
	protected override int GetIndexFromName(string name)
	{
		switch(name)
		{
		case "relics1" :
			return 0;
		case "relics2" :
			return 1;
		case "relics3" :
			return 2;
		case "relics4" :
			return 3;
		case "stone1" :
			return 4;	
		case "stone2" :
			return 5;	
		// Only the far tree is matched with its (Clone) suffix; the other names must match
		// exactly.
		case "farTree(Clone)" :
			return 6;			
		}
		return -1 ;
	}
}
