/*
 * Saving and loading (GameManager.SaveData): a save as text for export and import, loading a save
 * snapshot, and the shards a time away brings.
 */
public class SaveManager
{
    public string Export()
    {
        // gap: issue 12
        return string.Empty;
    }

    public bool Import(string text)
    {
        // gap: issue 12
        return false;
    }

    public void load_save(SaveData save)
    {
        // gap: issue 12
    }

    public void ShardsOffline(int seconds)
    {
        // gap: issue 12
    }
}
