/*
 * The time warp of the Wormhole spells: skips time, its production scaled by bonus, and stops the
 * running spells unless StopSpells is off. In namespace Scrolls, which the weapon files import.
 */
namespace Scrolls
{
    public class WarpEffect : EffectDiminishing
    {
        public BigNumber bonus = 1;
        public bool StopSpells = true;
        /// <summary>Seconds skipped, before efficiency and bonus.</summary>
        public float time;

        public WarpEffect(float t)
        {
            time = t;
        }

        public override void Apply()
        {
            if (StopSpells)
                foreach (Scroll s in GameManager.Instance.Scrolls.Scrolls) s.StopAction();
            GameManager.Instance.SkipTime(ApplyEfficiency(time * bonus).ToInt(), true, false, true);
        }
    }
}
