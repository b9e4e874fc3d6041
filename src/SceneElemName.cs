/// <summary>
/// Names of the hand-placed scenery prefabs; the element number of a record in a scene data file
/// is the index here. Each call gives a fresh array, which callers turn into resource paths.
/// </summary>
public class SceneElemName
{
	public string[] GetForest()
	{
		return new string[]{ "closeRangeTree1", "closeRangeTree2", "mediumTree", "mediumTree2", "deadTree1", "deadTree2"
							, "rock4", "mushroom", "leaves2" } ;
	}

	public string[] GetEgyptDesert()
	{
		return new string[]{ "statueGuard", "torch", "coffinNoMummy", "coffinWithMummy", "mask", "statueDog", "coffin"
							, "statueLion_b", "door" } ;
	}
}
