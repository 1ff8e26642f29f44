/*
 * The game's data, read from the JSON files in Resources by JsonLoader before scene "main" opens.
 */
using System.Collections.Generic;

public static class GlobalData
{
}
