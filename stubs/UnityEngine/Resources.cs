// Stand-in for UnityEngine's Resources (no engine here): text files under <app>/Resources, blank templates and assets for the rest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (loaded.TryGetValue((path, type), out Object cached) && !Object.IsNull(cached)) return (T)cached;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object result;
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                    : null;
                if (file == null) return null;
                result = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // A prefab: a template object out of the scene, its component's fields filled as a scene would.
                EngineLoop.buildingTemplate = true;
                try
                {
                    // A blank object named after the last path segment is built even when no such
                    // prefab exists, whereas Unity's Resources.Load returns null for a path with
                    // no asset.
                    var go = new GameObject(name);
                    result = type == typeof(GameObject) ? go : go.AddComponent(type);
                }
                finally
                {
                    EngineLoop.buildingTemplate = false;
                }
            }
            else
            {
                result = (Object)Activator.CreateInstance(type, true);
                result.name = name;
            }
            loaded[(path, type)] = result;
            return (T)result;
        }

        internal static void Forget() => loaded.Clear();
    }
}
