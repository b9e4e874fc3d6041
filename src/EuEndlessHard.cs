// Difficulty of an endless-mode obstacle, queued easy first, then normal, then hard.
public enum EuEndlessHard
{
    eu_none,
    eu_easy,
    eu_normal,
    eu_hard,
}
