/// <summary>
/// Wraps a delegate as an effect. Both Apply and Update invoke it, so it runs on cast and again on
/// every update, while efficiency, Delete and Preview do nothing.
/// </summary>
public class EffectFunction : IEffect
{
    private System.Action action;

    public EffectFunction(System.Action func)
    {
        action = func;
    }

    public void Apply()
    {
        action();
    }

    public void SetEfficiency(Variable eff = null)
    {
    }


    public void Delete()
    {
    }


    public void Update()
    {
        action();
    }

    public string Preview(string key = "") => string.Empty;
}
