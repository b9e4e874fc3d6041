// The camera hint ControlSlide gives CameraFollow from the slope and speed; normal is the start value.
public enum EuCameraFollowState
{
    enum_camera_normal,
    enum_camera_speedup,
    enum_camera_speeddown,
    enum_camera_qteready,
    enum_camera_qteshow,
}
