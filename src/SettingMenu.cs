/*
 * The settings menu: the player options of Settings, and the change log.
 */
public class SettingMenu
{
    public void Open()
    {
        // gap: issue 14
    }

    public void OpenChangeLog()
    {
        // gap: issue 14
    }
}
