/*
 * Base for exporters that turn the local transforms of named descendants of each pipe child into
 * one '|'-separated string. Subclasses map each object name to an element index, or -1 to skip it.
 */
using UnityEngine;

public  abstract class SceneDataRelativePipe : MonoBehaviour 
{	
	protected string GetRelativePipeData()
	{
		string sData ;	
		string sNeedData = string.Empty ;
		int iIndex = 0 ;
		
		// Iterating this Transform visits this object's direct children.
		foreach (Transform childTrsf in gameObject.GetComponentInChildren<Transform>())
		{
			if(childTrsf.name.Equals("StartPlatform") || childTrsf.name.Equals("EndLine") ||childTrsf.name.Equals("EndPool(Clone)"))
			{
				continue ;
			}
			// Each scanned child needs an integer after its first '_'; for example, pipe_3 gives
			// index 3.
			string[] arrName = childTrsf.name.Split('_') ;
			iIndex = ConvertType.ToInt(arrName[1]) ;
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
	
	protected abstract int GetIndexFromName(string name) ;
}
