// The element layer: the player's front-head collider (EuLayer.eu_player_front_head), which opens
// scene elements such as the palace door ahead of the rider.
public enum EuPhysicLayer
{
    eu_physic_elemnet = 13,
}
