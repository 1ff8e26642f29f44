/*
 * The calendar (GameManager.Calendar): which seasonal event runs, and the secret character of the
 * bats with its hint.
 */
public class Calendar
{
    public string GetCharacterS()
    {
        // gap: issue 13
        return null;
    }

    public string GetCharacterSHint()
    {
        // gap: issue 13
        return string.Empty;
    }

    public void LoadCharacter()
    {
        // gap: issue 13
    }
}
