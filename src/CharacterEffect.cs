/*
 * The main effect of an attribute: a SimpleEffect whose strength follows the attribute level, with
 * based the multiplier it gives.
 */
public class CharacterEffect : SimpleEffect
{
    public double based;
}
