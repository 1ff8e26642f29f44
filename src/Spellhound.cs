/*
 * The Spellhound, the tier-1 companion Arcanaworg grows from. It has no ability of its own: it
 * gains experience from each cast of a shard-building spell, the way its tier-2 form does, until
 * it is strong enough to change.
 */
using System.Text;

public class Spellhound : Pet
{
    public override void Init()
    {
        base.Init();

        Name = "Spellhound";
        NameKey = PetNames.Spellhound;
        LevelReq = 25;
        Feature = "Grows into the Arcanaworg.";
        ExpDescription = "Gains experience with each spell cast.";
        Description = "A hound that follows the scent of spell shards. Grows stronger with each spell cast.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.Shards", "1e4", "Reach scroll shards collected "));
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.Scrolls.OnCast += update_exp;
    }

    public override void DisableAll()
    {
        GameManager.Instance.Scrolls.OnCast -= update_exp;
    }

    void update_exp(Spell spell)
    {
        // Only shard-building spells give experience, their FullBuild through ExpBonus.
        if (spell.ShardsBuilding)
            AddExp(spell.FullBuild);
    }

    public override string Tips_text()
    {
        StringBuilder tip = new StringBuilder();
        tip.Append(base.Tips_text());
        tip.AppendLine("Gains experience with each spell cast. Experience gained scales with spell's shard cost.");
        tip.Append(AdditionalDescription());
        return tip.ToString();
    }
}
