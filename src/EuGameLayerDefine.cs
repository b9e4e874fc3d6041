// The scene layers the game's triggers test by number: the player (rider and vehicle) is on 14.
public enum EuGameLayerDefine
{
    GameLayer_Plyaer = 14,
}
