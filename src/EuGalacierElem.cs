// Kinds of glacier scenery along the pipe edges.
public enum EuGalacierElem
{
    eu_galacier_rock,
    eu_galacier_tree,
}
