// What the rider is doing on the slide; eu_slide is the obstacles' name for normal sliding.
public enum EuSlideState
{
    eu_normal,
    eu_slide = eu_normal,
    eu_trip,
    eu_qte_slide,
    eu_qte_ready,
    eu_qte_nophysic,
    eu_qte_exit,
}
