/*
 * An entry of the companion list: its companion; a click chooses it.
 */
public class PetChoose
{
    public Pet Pet;
}
