/*
 * Whether Steam is up: the gate of every Steam stats call.
 */
public static class SteamBaseManager
{
    public static bool IsInitialized;
}
