/// <summary>
/// Shows itself exclusively: turning it on turns main off, and turning it off restores main first.
/// </summary>
public class DisableCanvasSingle : DisableCanvas
{
    public DisableCanvas main;

    public override void On()
    {
        base.On();
        main.Off();
    }

    public override void Off()
    {
        main.On();
        base.Off();
    }
}
