// Stand-in for Unity's Time, Input (fed by the host), PlayerPrefs (in memory), JsonUtility, Debug (to the console),
// Application, Screen, Cursor, the yield instructions and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        None, Backspace, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, LeftControl
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] buttonHeld = new bool[3], buttonDown = new bool[3], buttonUp = new bool[3];
        static float mouseX, mouseY;
        static Vector3 pointer = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonDown[button];
        public static bool GetMouseButtonUp(int button) => buttonUp[button];
        public static float GetAxisRaw(string axis) => axis == "Mouse X" ? mouseX : axis == "Mouse Y" ? mouseY : 0;
        public static Vector3 mousePosition => Cursor.lockState == CursorLockMode.Locked ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0) : pointer;

        /// <summary>Host surface: holds or releases a key; a key pressed now is down for this frame.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) down.Add(key);
            if (!isHeld) held.Remove(key);
        }

        /// <summary>Host surface: presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (isHeld && !buttonHeld[button]) buttonDown[button] = true;
            if (!isHeld && buttonHeld[button]) buttonUp[button] = true;
            buttonHeld[button] = isHeld;
        }

        /// <summary>Host surface: the mouse's movement for the next frame, and its place on the screen.</summary>
        public static void MoveMouse(float dx, float dy) { mouseX = dx; mouseY = dy; }
        public static void SetMousePosition(Vector3 p) => pointer = p;

        internal static void EndFrame()
        {
            down.Clear();
            Array.Clear(buttonDown); Array.Clear(buttonUp);
            mouseX = mouseY = 0;
        }

        internal static void Reset() { held.Clear(); Array.Clear(buttonHeld); EndFrame(); }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, while Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Debug
    {
        /// <summary>Host surface: every line logged.</summary>
        public static event Action<string> logged;
        /// <summary>Host surface: where the log goes (standard error unless the host says otherwise).</summary>
        public static System.IO.TextWriter output = Console.Error;

        static void Write(string prefix, object message)
        {
            string line = prefix + message;
            output?.WriteLine(line);
            logged?.Invoke(line);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception e) => Write("Exception: ", e);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        /// <summary>
        /// Nothing is written anywhere, so values live only as long as the process, unlike Unity,
        /// which stores them on disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() => prefs.Clear();
    }

    public static class JsonUtility
    {
        // Public fields of a serializable class; a null string is written as "".
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            // Only public fields are written here, and private fields marked SerializeField are
            // left out, though Unity writes them. A nested object, array or list becomes its
            // quoted ToString text rather than a JSON object or array.
            IEnumerable<string> fields = obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => Quote(f.Name) + (prettyPrint ? ": " : ":") + Value(f.GetValue(obj)));
            return prettyPrint ? "{\n    " + string.Join(",\n    ", fields) + "\n}" : "{" + string.Join(",", fields) + "}";
        }

        static string Value(object v) => v switch
        {
            null => "\"\"",
            string s => Quote(s),
            bool b => b ? "true" : "false",
            IFormattable n => n.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => Quote(v.ToString())
        };

        static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
                sb.Append(c switch { '"' => "\\\"", '\\' => "\\\\", '\n' => "\\n", '\r' => "\\r", '\t' => "\\t", _ => c < ' ' ? $"\\u{(int)c:x4}" : c.ToString() });
            return sb.Append('"').ToString();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> done = () => true;
        public bool isDone => done();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName(Engine.activeScene), buildIndex = Engine.activeScene };

        // The load takes effect at the end of the frame; a scene that was not registered is not loaded.
        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings."); return; }
            Engine.pendingScene = index;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count) { Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex); return; }
            Engine.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Assertions
{
    // The scripts import this namespace and call nothing in it.
    public static class Assert { }
}
