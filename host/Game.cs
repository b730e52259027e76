// The start: plays Unity's part for the game scripts. It builds a scene as its scene file would load it,
// runs frames at 60 a second and delivers a person's input, read as commands (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public class Game
    {
        const float FrameTime = 1f / 60f;
        public string Scene { get; private set; }

        public Game(string saveDir, string lang = "English", int seed = 0)
        {
            Engine.Reset();
            Directory.CreateDirectory(saveDir);
            Application.persistentDataPath = Path.GetFullPath(saveDir);
            Application.systemLanguage = Enum.Parse<SystemLanguage>(lang, true);
            Engine.ResourcesRoot = Scenes.Up("Resources");
            UnityEngine.Random.InitState(seed);
            // The project's physics setting: the board's "down" is +z (pawns drop and are shot toward +z).
            Physics.Gravity = new Vector3(0f, 0f, 9.81f);
        }

        public void Load(string scene)
        {
            // As in Unity, a scene that is not there logs an error and the loaded scene stays.
            if (!File.Exists(Scenes.SceneFile(scene))) { Debug.LogError("Scene '" + scene + "' couldn't be loaded: there is no scene file for it."); return; }
            Engine.Clear();
            Scene = scene;
            Engine.LoadScene(scene, () => Scenes.Build(scene));
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && !Engine.QuitRequested; i++)
            {
                Engine.Frame(FrameTime);
                if (Engine.QuitRequested) Engine.Quit();
                if (Engine.PendingScene != null)
                {
                    var next = Engine.PendingScene;
                    Engine.PendingScene = null;
                    Load(next);
                }
            }
        }
        public void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f)); }

        // NAME#N is the N-th object with that name or path; NAME alone is the first.
        public static GameObject Obj(string name)
        {
            int hash = name.LastIndexOf('#'), n;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n)) { hash = name.Length; n = 1; }
            var go = Engine.FindAny(name.Substring(0, hash), n - 1);
            if (go == null) throw new ArgumentException("no object " + name);
            return go;
        }

        // Pointer input reaches only what is shown, as Unity's event system does.
        static GameObject Shown(string name)
        {
            var go = Obj(name);
            if (!go.activeInHierarchy) throw new ArgumentException(name + " is not active");
            return go;
        }

        // A pointer event on an object: its EventTrigger entries for the event, else NGUI's message for it
        // (an NGUI button's click entry leaves its press to the message).
        static void Pointer(GameObject go, EventTriggerType type, string message, object arg)
        {
            var entries = go.GetComponent<EventTrigger>()?.triggers.Where(e => e.eventID == type).ToArray();
            if (entries != null && entries.Length > 0)
                foreach (var e in entries) e.callback.Invoke(new BaseEventData());
            else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Vector3 ScreenPoint(GameObject go)
        {
            var cam = Camera.main;
            if (go.transform is RectTransform || cam == null) return go.transform.position;
            return cam.WorldToScreenPoint(go.transform.position);
        }

        static GameObject Gestures()
        {
            foreach (var n in new[] { "GesturesRock", "GesturesMap", "GesturesOrganize", "Gestures" })
            {
                var g = GameObject.Find(n);
                if (g != null) return g;
            }
            return null;
        }


        public void Execute(string line)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return;
            string arg = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : null;
            switch (parts[0])
            {
                case "wait": Wait(Scenes.Float(parts[1])); break;
                case "frames": Frames(int.Parse(parts[1])); break;
                case "tap":
                    {
                        var go = Shown(arg);
                        Input.mousePosition = ScreenPoint(go);
                        Pointer(go, EventTriggerType.PointerDown, "OnPress", true);
                        Pointer(go, EventTriggerType.PointerUp, "OnPress", false);
                        Pointer(go, EventTriggerType.PointerClick, "OnClick", null);
                        Frames(1);
                        break;
                    }
                case "down": Pointer(Shown(arg), EventTriggerType.PointerDown, "OnPress", true); Frames(1); break;
                case "up": Pointer(Shown(arg), EventTriggerType.PointerUp, "OnPress", false); Frames(1); break;
                case "over": Pointer(Shown(arg), EventTriggerType.PointerEnter, "OnHover", true); Frames(1); break;
                case "out": Pointer(Shown(arg), EventTriggerType.PointerExit, "OnHover", false); Frames(1); break;
                case "drag":
                    {
                        var go = Shown(parts[1]);
                        Input.mousePosition = new Vector3(Scenes.Float(parts[2]), Scenes.Float(parts[3]), 0f);
                        Pointer(go, EventTriggerType.Drag, "OnDrag", Vector2.zero);
                        Frames(1);
                        break;
                    }
                case "touch": case "move": case "release":
                    {
                        Input.mousePosition = new Vector3(Scenes.Float(parts[1]), Scenes.Float(parts[2]), 0f);
                        Gesture(parts[0]);
                        break;
                    }
                case "touchat": case "releaseat":
                    {
                        Input.mousePosition = ScreenPoint(Obj(arg));
                        Gesture(parts[0] == "touchat" ? "touch" : "release");
                        break;
                    }
                case "key": Input.PressKey(Enum.Parse<KeyCode>(arg, true)); Frames(1); break;
                case "dump": Console.WriteLine(Dump(Obj(arg))); break;
                case "scene": Load(arg); break;
                case "quit": Engine.Quit(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }

        void Gesture(string kind)
        {
            var g = Gestures();
            if (kind == "touch") { Input.SetButton(true); if (g != null) Pointer(g, EventTriggerType.PointerDown, "OnPress", true); }
            else if (kind == "move") { if (g != null) Pointer(g, EventTriggerType.Drag, "OnDrag", Vector2.zero); }
            else { Input.SetButton(false); if (g != null) Pointer(g, EventTriggerType.PointerUp, "OnPress", false); }
            Frames(1);
        }

        // The object's state: active, position, children and its components' fields.
        public static string Dump(GameObject go)
        {
            var w = new StringWriter();
            var t = go.transform;
            w.WriteLine(go.name + " active=" + go.activeInHierarchy + " localPosition=" + t.localPosition + " position=" + t.position + " localScale=" + t.localScale + " eulerAngles=" + t.eulerAngles);
            w.WriteLine("  children: " + string.Join(", ", t.Cast<Transform>().Select(c => c.name + (c.gameObject.activeSelf ? "" : "(off)"))));
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                w.WriteLine("  [" + c.GetType().Name + "]");
                for (var type = c.GetType(); type != null && type.Namespace != "UnityEngine"; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        w.WriteLine("    " + f.Name + " = " + Show(f.GetValue(c)));
            }
            return w.ToString().TrimEnd();
        }

        static string Show(object v)
        {
            if (v == null) return "null";
            if (v is UnityEngine.Object o) return o ? o.name : "null (destroyed)";
            if (v is string s) return "\"" + s + "\"";
            if (v is System.Collections.IEnumerable e)
            {
                var items = e.Cast<object>().Take(20).Select(Show).ToList();
                return "[" + string.Join(", ", items) + "]";
            }
            return v.ToString();
        }
    }
}
