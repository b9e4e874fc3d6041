// Shared delegate types.
public class Common
{
    public delegate void ActionDelegate();
}
