/// <summary>
/// Spends a share of another spell's charges for a lump of mana. The spell is found by key on first
/// use and cached, and its charge count sets a multiplier k on the base time of mana per second.
/// </summary>
public class MultiChargesEffect : EffectDiminishing
{
    private Spells spellkey;
    private float part;
    public float time = 20;
    public float k = 1;
    Spell spell;
    public MultiChargesEffect(float t, Spells key, float percent)
    {
        time = t;
        spellkey = key;
        part = percent;
    }
    public override void Apply()
    {
        if (spell == null)
            spell = GameManager.Instance.SpellBook.SpellList.Find(x => x.NameKey == spellkey);

        // k is 1 plus the truncated chargeCount*part, and the loop spends k-1 charges. With 5
        // charges and part 0.5, k is 3, two charges go, and 60 seconds of PPS is granted before
        // efficiency.
        k = 1+(int)(spell.chargeCount * part);
        for (int i = 1; i < k; i++)
        {
            spell.Spend();
        }
        var t = ApplyEfficiency(time*k);
        GameManager.Instance.ManaChange(GameManager.Instance.PPS.Value*t);
    }

    public override string Preview(string key = "")
    {
        if (spell == null)
            spell = GameManager.Instance.SpellBook.SpellList.Find(x => x.NameKey == spellkey);

        k = 1+(int)(spell.chargeCount * part);

        var t = ApplyEfficiency(time*k);
        if (key == "t")
        {
            if (t > ulong.MaxValue)
            {
                return t.ToReadableString("F0");
            }
            return Statistic.time_to_string(t);
        }
        return "+"+ (GameManager.Instance.PPS.Value*t).ToReadableString("F0");
    }
}
