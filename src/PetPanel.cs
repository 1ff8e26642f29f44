/*
 * The companion list window: an entry for every companion.
 */
using System.Collections.Generic;

public class PetPanel
{
    public List<PetChoose> Pets;

    public void Open()
    {
        // gap: issue 6
    }
}
