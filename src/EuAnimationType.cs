// The rider's animations, in the order of the *AnimControl speed tables (arrAnimSpeed): the right
// and left turn share one clip, played backwards for the left.
public enum EuAnimationType
{
    anim_run,
    anim_right_rotation,
    anim_left_rotation,
    anim_right_rotation_back,
    anim_left_rotation_back,
    anim_sit,
    anim_hypsokinesis,
    anim_run_idle,
    anim_fly,
    anim_fly_2,
    anim_fly_end,
    anim_swim,
    anim_trip,
}
