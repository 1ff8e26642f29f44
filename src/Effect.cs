/// <summary>
/// Three public delegate fields, null until set; apply and delete share one delegate type.
/// </summary>
public class Effect
{
    public EffectFactory.effect_preview preview;
    public EffectFactory.effect_action  apply;
    public EffectFactory.effect_action  delete;
}
