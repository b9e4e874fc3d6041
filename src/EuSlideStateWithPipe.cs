// Whether the rider touches the pipe body or hovers off it.
public enum EuSlideStateWithPipe
{
    enum_slide_state_touch,
    enum_slide_state_hover,
}
