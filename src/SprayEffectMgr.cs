using UnityEngine;

// Hands out copies of the scene's spray particle effect.
public class SprayEffectMgr
{
    static SprayEffectMgr g_oInstance;
    public static SprayEffectMgr Instance {
        get {
            if (g_oInstance == null) {
                g_oInstance = new SprayEffectMgr();
            }
            return g_oInstance;
        }
    }

    public GameObject Pop()
    {
        return Object.Instantiate(PrefabMgr.GetInstance().m_SprayEffect) as GameObject;
    }
}
