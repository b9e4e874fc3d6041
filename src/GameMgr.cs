using UnityEngine;

public class GameMgr : MonoBehaviour
{
    public static EuLevelType g_euLevelType = EuLevelType.eu_normal_level;
}
