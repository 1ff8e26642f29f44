// Stand-in for UnityEngine's Application, Debug, GUIUtility and Cursor (no engine here): values kept for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        // Every url the game asked to open, in order.
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url) => OpenedURLs.Add(url);

        internal static void Forget()
        {
            OpenedURLs.Clear();
            GUIUtility.systemCopyBuffer = "";
            Cursor.texture = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine("[Log] " + (message ?? "Null"));
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public enum CursorMode { ForceSoftware }

    public static class Cursor
    {
        // The texture of the last SetCursor (null: the system cursor).
        public static Texture2D texture { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }
}
