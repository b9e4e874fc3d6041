// The player's front-head collider sits on its own layer; tools and QTE stone triggers answer only
// to it.
public enum EuLayer
{
    eu_player_front_head = 13,
}
