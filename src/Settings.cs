/*
 * Player options and the input lock, read across the game. Sound, flying text, quotes and
 * particles are on by default.
 */
public static class Settings
{
    public static bool BlockInput = false;
    public static bool ColoredTips = false;
    public static bool FlyingText = true;
    public static bool Mute = false;
    public static bool SoundOn = true;
    public static bool Particles = true;
    public static bool Quotes = true;
    public static bool AutoClose = false;
    public static bool VIP3Autoclick = false;
}
