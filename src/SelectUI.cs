using UnityEngine;

// The rider, vehicle and accessory choice. The vehicle and accessory indices count from 1, with 0
// for none; the rider and level indices count from 0.
public class SelectUI : UILogic
{
    public static int m_iSelectRolerIndex;
    public static int m_iSelectCarrierIndex;
    public static int m_iSelectDecorationIndex;
    public static int m_iSelectLevelIndex;
}
