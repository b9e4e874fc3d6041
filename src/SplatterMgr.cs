/*
 * Keeps a pool of two water splash objects under GameMgr and shows them in turn, except in VR
 * mode.
 */
using UnityEngine;

public class SplatterMgr {

    private GameObject[] m_arrSplatter;
    private int iSplatterCount = 2;
    private int m_iCurIndex;

    /// <summary>
    /// initialize partical object
    /// </summary>
    public SplatterMgr() {
        m_arrSplatter = new GameObject[iSplatterCount];

        GameObject objSplatter = Resources.Load("Particle/Watermark",
                                    typeof(GameObject)) as GameObject;

        GameMgr parentScript = GameMgr.Instance;
        for (int i = 0; i < iSplatterCount; ++i) {
            // Each copy is parented under GameMgr and starts inactive.
            m_arrSplatter[i] = GameObject.Instantiate(objSplatter) as GameObject;
            m_arrSplatter[i].transform.parent = parentScript.transform;
            m_arrSplatter[i].SetActiveRecursively(false);
        }

        objSplatter = null;
        // Drops the prefab reference before UnloadUnusedAssets; the instantiated copies stay in
        // the pool.
        Resources.UnloadUnusedAssets();

        m_iCurIndex = 0;
    }

    public void ShowSplatter(Vector3 pos) {
        // In VR mode no splash is shown and the index does not move.
        if (ShiftSceneMgr.g_bVRMode) {
            return;
        }
        // Round robin over the pool: with two slots the third call reuses the first splash,
        // restarting it from a fresh Reset.
        m_arrSplatter[m_iCurIndex].transform.localPosition = pos;
        m_arrSplatter[m_iCurIndex].GetComponent<ScreenWaterFollow>().Reset();
        m_arrSplatter[m_iCurIndex].SetActiveRecursively(true);
        m_iCurIndex = (m_iCurIndex + 1) % iSplatterCount;
    }

    public void DisableSplatter() {
        for (int i = 0; i < m_arrSplatter.Length; ++i) {
            m_arrSplatter[i].SetActiveRecursively(false);
        }
        // Hides every splash and starts the next show from the first slot.
        m_iCurIndex = 0;
    }
}
