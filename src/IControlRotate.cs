// The steering force curve that ControlRotate asks for: by hold time, or by tilt input.
public interface IControlRotate
{
    float ManualControlFun(float delTime);
    float GravityControlFun(float input);
}
