/*
 * An upgrade built from its UpgradeFormat record: its cost, effect and the conditions that offer
 * it.
 */
public class Upgrade
{
    public string ID;
}
