/*
 * The time warp of the Wormhole spells: skips time, its production scaled by bonus, and stops the
 * running spells unless StopSpells is off. In namespace Scrolls, which the weapon files import.
 */
namespace Scrolls
{
    public class WarpEffect : EffectDiminishing
    {
        public BigNumber bonus;
        public bool StopSpells;
    }
}
