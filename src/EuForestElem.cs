// Kinds of forest scenery along the pipe edges, each with its own distance from the edge.
public enum EuForestElem
{
    eu_forest_closetree,
    eu_forest_mediumtree,
    eu_forest_deadtree,
    eu_forest_rock,
    eu_forest_leaf,
    eu_forest_mushroom,
}
