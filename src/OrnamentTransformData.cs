using UnityEngine;

// Where the chosen vehicle and accessory sit on the chosen rider: the rider's RolerOrnamentPos
// factory (man, boy, girl; the other riders use the man's) read by the menu's selection.
public class OrnamentTransformData
{
    RolerOrnamentPos m_oPos;
    int m_iOrnamentIndex;

    public OrnamentTransformData()
    {
        switch (SelectUI.m_iSelectRolerIndex) {
            case 1: m_oPos = new BoyOrnamentPosFactory(); break;
            case 2: m_oPos = new GirlOrnamentPosFactory(); break;
            default: m_oPos = new ManOrnamentPosFactory(); break;
        }
        m_iOrnamentIndex = SelectUI.m_iSelectDecorationIndex;
    }

    // In PrefabMgr.GetCarrier's order: 1 swim ring, 2 surfboard, 3 pan, 4 raft, 5 shell, 6 fish.
    public Vector3 GetVehiclePos()
    {
        switch (SelectUI.m_iSelectCarrierIndex) {
            case 1: return m_oPos.GetSwimRingPos();
            case 2: return m_oPos.GetSurfboardPos();
            case 3: return m_oPos.GetPanPos();
            case 4: return m_oPos.GetRaftPos();
            case 5: return m_oPos.GetShellPos();
            case 6: return m_oPos.GetFishPos();
            default: return Vector3.zero;
        }
    }

    // In PrefabMgr.GetOrnament's order: 1 wing, 2 shark fin, 3 feet, 4 gold bag, 5 cape, 6 hat, 7 hair.
    public Vector3 GetOrnamentPos()
    {
        switch (m_iOrnamentIndex) {
            case 1: return m_oPos.GetWingPos();
            case 2: return m_oPos.GetSharkFinPos();
            case 3: return m_oPos.GetFrogPos();
            case 4: return m_oPos.GetGoldBagPos();
            case 5: return m_oPos.GetCapePos();
            case 6: return m_oPos.GetDemonHatPos();
            case 7: return m_oPos.GetHairPos();
            default: return Vector3.zero;
        }
    }

    public Vector3 GetOrnamentEuler()
    {
        switch (m_iOrnamentIndex) {
            case 1: return m_oPos.GetWingEuler();
            case 2: return m_oPos.GetSharkFinEuler();
            case 3: return m_oPos.GetFrogEuler();
            case 4: return m_oPos.GetGoldBagEuler();
            case 5: return m_oPos.GetCapeEuler();
            case 6: return m_oPos.GetDemonHatEuler();
            case 7: return m_oPos.GetHairEuler();
            default: return Vector3.zero;
        }
    }

    // The accessory's value as Player works it out: (index - 1) * 3 + level - 1.
    public float GetOrnamentScalar()
    {
        if (m_iOrnamentIndex < 1) {
            return 1f;
        }
        int iLevel = CGameDataMgr.Instance.GetOrnamentLevel(m_iOrnamentIndex - 1);
        return m_oPos.GetOrnamentScale((EuOrnament)((m_iOrnamentIndex - 1) * 3 + iLevel - 1));
    }
}
