/*
 * At Awake, writes relative-pipe data to EgyptDesertRelativePipeData.txt, numbering the Egyptian
 * props 0 to 7.
 */
using UnityEngine;

public class SaveEgyptDesertData  : SceneDataRelativePipe
{
	void Awake()
	{
		string sData = GetRelativePipeData() ;		
		string sPath = string.Format("./Assets/Resources/Data/SceneData/{0}.txt", "EgyptDesertRelativePipeData") ;
		WriteFile.StoreData(sPath, sData) ;			
	}
	
	protected override int GetIndexFromName(string name)
	{
		// Strips the seven-character (Clone) suffix so copies map to their prefab's index.
		if(name.EndsWith("(Clone)"))
		{
			name = name.Substring(0, name.Length - 7) ;
		}
		switch(name)
		{
		case "statueGuard":
			return 0;
		case "torch":
			return 1;
		case "coffinNoMummy":
			return 2;
		case "coffinWithMummy":
			return 3;
		case "mask" :
			return 4;	
		case "statueDog" :
			return 5;
		case "coffin" :
			return 6;	
		case "statueLion_b":
			return 7;
		}
		return -1 ;
	}
}
