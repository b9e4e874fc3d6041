/*
 * At Awake, writes the local transforms of selected descendants into CitePipeObjectData.txt under
 * Assets/Resources/Data/SceneData. Direct children other than StartPlatform, EndLine and
 * EndPool(Clone) are scanned, and only transforms named yuanhuan2 are written.
 */
using UnityEngine;

public class SaveCityPipeChildrenObject : MonoBehaviour 
{
	void Awake()
	{
		string sData = GetObjectLocalData() ;		
		string sPath = string.Format("./Assets/Resources/Data/SceneData/{0}.txt", "CitePipeObjectData") ;
		WriteFile.StoreData(sPath, sData) ;			
	}
	
	private string GetObjectLocalData()
	{
		string sData ;	
		string sNeedData = string.Empty ;
		int iIndex = 0 ;
		// GetComponentInChildren returns this object's own Transform, and iterating it visits its
		// direct children.
		foreach (Transform childTrsf in gameObject.GetComponentInChildren<Transform>())
		{
			if(childTrsf.name.Equals("StartPlatform") || childTrsf.name.Equals("EndLine") ||childTrsf.name.Equals("EndPool(Clone)"))
			{
				continue ;
			}
			// Drops the first 12 characters of the name and adds 1; for example, a suffix of 5
			// gives pipe index 6.
			string ts = childTrsf.name.Substring(12) ;
			iIndex = ConvertType.ToInt(ts) + 1 ;
			// Also includes the child itself and all deeper descendants.
			foreach (Transform childChild/* 二级节点*/  in childTrsf.GetComponentsInChildren<Transform>() )
			{
				int iX = GetIndexFromName(childChild.name) ;
				if(-1 == iX )
				{
					continue ;
				}
				// Each record holds the pipe index, element index, local position, Euler angles
				// and scale, and ends in '|'.
				sData = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}, {10}|", iIndex, iX, ConvertData.FormatFloat(childChild.localPosition.x)
												, ConvertData.FormatFloat(childChild.localPosition.y), ConvertData.FormatFloat(childChild.localPosition.z)
												, ConvertData.FormatFloat(childChild.localEulerAngles.x), ConvertData.FormatFloat(childChild.localEulerAngles.y)
												, ConvertData.FormatFloat(childChild.localEulerAngles.z), ConvertData.FormatFloat(childChild.localScale.x)
												, ConvertData.FormatFloat(childChild.localScale.y), ConvertData.FormatFloat(childChild.localScale.z)) ;
				sNeedData += sData ;
			}
		}
		
		return sNeedData ;
	}
	
	int GetIndexFromName(string name)
	{
		switch(name)
		{
		case "yuanhuan2":
			return 0;
		}
		return -1 ;
	}
}
