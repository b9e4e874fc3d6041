/// <summary>
/// The city's rings ("yuanhuan2") on its pipes, as SaveCityPipeChildrenObject exports them to
/// CitePipeObjectData: per pipe id, each ring's pose relative to the pipe.
/// </summary>
public class CityRelativePosElemMgr : DependPipeElem
{
	public CityRelativePosElemMgr() : base(null)
	{
		Init("Data/SceneData/CitePipeObjectData", new string[]{ "Scene/City/yuanhuan2" }) ;
	}
}
