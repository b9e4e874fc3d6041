// How a run ended, for the death report.
public enum EuDieType
{
    eu_collide_obstacle,
    eu_sliding_out_pipe,
    eu_qte_fail,
}
