// Headless stand-ins for Unity's static services: Time, Debug, Application, Screen, Input, Cursor,
// PlayerPrefs, Resources (JSON tables, prefabs the host registers, blank placeholders for missing art)
// and the SceneManagement namespace the scripts import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static event Action<string> Logged;
        public static void Log(object message)
        {
            var s = message == null ? "Null" : message.ToString();
            Console.WriteLine(s);
            Logged?.Invoke(s);
        }
        /// <summary>
        /// Writes the same way as Log, with no error level or stack trace, while Unity records the
        /// message as an error.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.PendingScene = name; }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
            // Also writes a log line, which Unity's SetResolution does not.
            Debug.Log("Screen.SetResolution " + w + "x" + h + (full ? " fullscreen" : " windowed"));
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool buttonDown, buttonUp, nextDown, nextUp;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled;
        /// <summary>Host API: a key pressed for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>Host API: mouse button 0 goes down (true) or up (false) in the next frame.</summary>
        public static void SetButton(bool down) { if (down) nextDown = true; else nextUp = true; }
        internal static void BeginFrame() { buttonDown = nextDown; buttonUp = nextUp; nextDown = nextUp = false; }
        internal static void EndFrame() { keysDown.Clear(); buttonDown = buttonUp = false; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Any button other than 0 always reads false here, while Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
    }

    public static class Cursor
    {
        /// <summary>
        /// Ignores all its arguments and changes nothing, unlike Unity, which sets the cursor
        /// image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { }
    }

    public static class PlayerPrefs
    {
        // No game script sets a pref: there is nothing to write.
        public static void Save() { }
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (Engine.Assets.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            var file = Path.Combine(Engine.ResourcesRoot, path + ".json");
            if (File.Exists(file))
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                var name = doc.RootElement.GetProperty("m_Script").GetString();
                var t = FindType(name);
                var obj = (Object)JsonSerializer.Deserialize(doc.RootElement.GetRawText(), t, new JsonSerializerOptions { IncludeFields = true });
                obj.name = Path.GetFileName(path);
                return Engine.Assets[path] = obj;
            }
            // Missing art: a blank placeholder of the asked type.
            if (type == typeof(Sprite))
            {
                // For a missing path Unity's Resources.Load returns null, but a Sprite request
                // gets this blank object here.
                var blank = (Object)Activator.CreateInstance(type);
                blank.name = Path.GetFileName(path);
                return blank;
            }
            return null;
        }
        static Type FindType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name);
                if (t != null) return t;
            }
            throw new InvalidDataException("no ScriptableObject class " + name);
        }
        /// <summary>
        /// Unloads nothing and returns a new operation, while Unity frees assets that nothing
        /// references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    // The scripts name this namespace but call nothing in it.
    public static class SceneManager { }
}
