/*
 * Supplies the desert's depend-pipe prop manager: eight prop names are prefixed with
 * "Scene/Palace/" and passed, with the relative-position data path, to the inherited Init.
 */
using UnityEngine;

public class EgyptRelativePosElemMgr : DependPipeElem {
	
	public EgyptRelativePosElemMgr() : base(null)
	{
		string[] aszClassifyPipeElemName = { "statueGuard", "torch", "coffinNoMummy", "coffinWithMummy", "mask", "statueDog", "coffin", "statueLion_b"};
        for (int i = 0; i < aszClassifyPipeElemName.Length; ++i) {
            aszClassifyPipeElemName[i] = string.Format("Scene/Palace/{0}", aszClassifyPipeElemName[i]);
        }
        Init("Data/SceneData/EgyptDesertRelativePipeData", aszClassifyPipeElemName);
	}
}
