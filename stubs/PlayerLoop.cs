// Stand-in for Unity's player loop, coroutines, yield instructions and scene loading, written for
// this project. Host is not a Unity API: it is the stand-in's player (frames, object lookup by path,
// a console driver). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Finished;
        internal int m_Kind;
        internal int m_MinFrame;
        internal double m_ResumeAt;
        internal object m_WaitFor;

        internal const int WaitFrame = 0, WaitTime = 1, WaitEndOfFrame = 2, WaitOperation = 3, WaitCoroutine = 4;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        /// <summary>Runs the routine up to its next yield (nested IEnumerators run inline).</summary>
        internal void Advance()
        {
            while (!m_Finished)
            {
                if (m_Stack.Count == 0)
                {
                    m_Finished = true;
                    return;
                }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_Finished = true;
                    return;
                }
                if (m_Finished) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                Wait(y);
                return;
            }
        }

        void Wait(object y)
        {
            m_WaitFor = y;
            m_MinFrame = Time.frameCount + 1;
            if (y is WaitForSeconds)
            {
                m_Kind = WaitTime;
                m_ResumeAt = Host.s_Time + ((WaitForSeconds)y).m_Seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                m_Kind = WaitEndOfFrame;
                m_MinFrame = Host.s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (y is AsyncOperation)
            {
                m_Kind = WaitOperation;
            }
            else if (y is Coroutine)
            {
                m_Kind = WaitCoroutine;
            }
            else
            {
                m_Kind = WaitFrame;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if ((m_Kind == WaitEndOfFrame) != endOfFrame || Time.frameCount < m_MinFrame) return false;
            switch (m_Kind)
            {
                case WaitTime: return Host.s_Time >= m_ResumeAt - 1e-5;
                case WaitOperation: return ((AsyncOperation)m_WaitFor).isDone;
                case WaitCoroutine: return ((Coroutine)m_WaitFor).m_Finished;
                default: return true;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }

        internal AsyncOperation()
        {
            allowSceneActivation = true;
        }

        /// <summary>One frame of loading: progress climbs to 0.9, then activation when allowed.</summary>
        internal void Advance()
        {
            if (isDone) return;
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.3f);
            }
            else if (allowSceneActivation)
            {
                progress = 1f;
                isDone = true;
                SceneManager.s_ActiveScene = m_SceneName;
            }
        }
    }

    public static partial class Host
    {
        internal static double s_Time;
        internal static bool s_InEndOfFrame;
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static bool s_PrefsFromFile;

        /// <summary>Runs one frame: Starts, Updates, coroutines, end of frame, deferred destroys.</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            s_Time += dt;
            Time.time = (float)s_Time;
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = dt;

            foreach (AsyncOperation op in s_Operations.ToArray()) op.Advance();
            s_Operations.RemoveAll(op => op.isDone);

            List<Component> live = new List<Component>();
            foreach (GameObject go in Object.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c.m_EnableSent && (Lifecycle.Has(c, Lifecycle.Start) || Lifecycle.Has(c, Lifecycle.Update))) live.Add(c);
                }
            }
            foreach (Component c in live)
            {
                if (!c.m_Started && c.m_EnableSent && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    Lifecycle.Send(c, Lifecycle.Start);
                }
            }
            foreach (Component c in live)
            {
                if (c.m_Started && c.m_EnableSent && !c.m_Destroyed) Lifecycle.Send(c, Lifecycle.Update);
            }

            RunCoroutines(false);
            s_InEndOfFrame = true;
            try
            {
                RunCoroutines(true);
            }
            finally
            {
                s_InEndOfFrame = false;
            }
            ProcessDestroys();
        }

        /// <summary>Steps 0.02 s frames for the given time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / 0.02 - 1e-4);
            for (int i = 0; i < frames; i++) Step(0.02f);
        }

        /// <summary>The active scene object whose hierarchy path ends with path (the newest if several).</summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            foreach (GameObject go in Object.AllGameObjects())
            {
                if (go.activeInHierarchy && PathEndsWith(go, path)) found = go;
            }
            return found;
        }

        /// <summary>Destroys every object at once, drops coroutines and pending work, time back to 0.</summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && GameObject.s_Scene.Count > 0; round++)
            {
                foreach (GameObject go in Object.AllGameObjects())
                {
                    if (go.m_Transform.m_Parent == null) Lifecycle.DestroyNow(go);
                }
            }
            s_Coroutines.Clear();
            s_PendingDestroys.Clear();
            s_Operations.Clear();
            s_Time = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            SceneManager.s_ActiveScene = SceneManager.FirstScene;
        }

        /// <summary>Loads PlayerPrefs from persistentDataPath/PlayerPrefs.json; from then on Save writes it.</summary>
        public static void LoadPrefs()
        {
            PlayerPrefs.LoadFile();
            s_PrefsFromFile = true;
        }

        internal static bool PrefsFromFile { get { return s_PrefsFromFile; } }

        /// <summary>
        /// Reads commands until quit or end of input: click PATH, drag PATH DX DY (each followed by
        /// 1 s of frames), wait SECONDS, show, quit. PlayerPrefs are saved at the end.
        /// </summary>
        public static void RunConsole(TextReader reader)
        {
            TextWriter output = Console.Out;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "quit") break;
                try
                {
                    switch (command)
                    {
                        case "click":
                        {
                            GameObject go = Find(rest);
                            if (go == null)
                            {
                                output.WriteLine("no such object: " + rest);
                                break;
                            }
                            Click(go);
                            Run(1f);
                            break;
                        }
                        case "drag":
                        {
                            string[] parts = rest.Split(' ');
                            float dx, dy;
                            if (parts.Length < 3
                                || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                                || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
                            {
                                output.WriteLine("usage: drag PATH DX DY");
                                break;
                            }
                            string path = string.Join(" ", parts, 0, parts.Length - 2).Trim();
                            GameObject go = Find(path);
                            if (go == null)
                            {
                                output.WriteLine("no such object: " + path);
                                break;
                            }
                            Drag(go, new Vector2(dx, dy));
                            Run(1f);
                            break;
                        }
                        case "wait":
                        {
                            float seconds;
                            if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                            {
                                output.WriteLine("usage: wait SECONDS");
                                break;
                            }
                            Run(seconds);
                            break;
                        }
                        case "show":
                            foreach (GameObject go in Object.AllGameObjects())
                            {
                                if (!go.activeInHierarchy) continue;
                                string text = Describe(go);
                                if (text != null) output.WriteLine(PathOf(go) + ": " + text);
                            }
                            break;
                        default:
                            output.WriteLine("unknown command: " + command);
                            break;
                    }
                }
                catch (Exception e)
                {
                    output.WriteLine("error: " + e.Message);
                }
                output.Flush();
            }
            if (s_PrefsFromFile) PlayerPrefs.Save();
        }

        /// <summary>The scene's live objects in creation order (a snapshot); same as Object.AllGameObjects.</summary>
        internal static List<GameObject> LiveObjects()
        {
            return Object.AllGameObjects();
        }

        /// <summary>The names from the root down to go, joined by "/".</summary>
        internal static string PathOf(GameObject go)
        {
            string path = go.m_Name;
            for (Transform p = go.m_Transform.m_Parent; p != null; p = p.m_Parent) path = p.m_GameObject.m_Name + "/" + path;
            return path;
        }

        /// <summary>go's path ends with path on a "/" boundary ("/a/b" means the whole path).</summary>
        internal static bool PathEndsWith(GameObject go, string path)
        {
            if (path.StartsWith("/")) return PathOf(go) == path.Substring(1);
            int slash = path.LastIndexOf('/');
            if (go.m_Name != (slash < 0 ? path : path.Substring(slash + 1))) return false;
            string full = PathOf(go);
            return full == path || full.EndsWith("/" + path, StringComparison.Ordinal);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new ArgumentNullException("routine");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)owner && co.m_MethodName == methodName) co.m_Finished = true;
            }
        }

        internal static void StopCoroutinesOf(Component owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)owner) co.m_Finished = true;
            }
        }

        internal static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner.m_GameObject == (object)go) co.m_Finished = true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Finished) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Finished = true;
                    continue;
                }
                if (co.Ready(endOfFrame)) co.Advance();
            }
            s_Coroutines.RemoveAll(co => co.m_Finished);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_PendingDestroys.Count; i++)
                {
                    if (s_PendingDestroys[i].Value <= s_Time + 1e-5)
                    {
                        due.Add(s_PendingDestroys[i].Key);
                        s_PendingDestroys.RemoveAt(i);
                        i--;
                    }
                }
                if (due.Count == 0) return;
                foreach (Object obj in due) Lifecycle.DestroyNow(obj);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name { get { return m_Name; } }
    }

    /// <summary>No scene files exist: loading only changes the active scene's name once activated.</summary>
    public static class SceneManager
    {
        internal const string FirstScene = "";
        internal static string s_ActiveScene = FirstScene;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = sceneName;
            Host.s_Operations.Add(op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            Scene s = new Scene();
            s.m_Name = s_ActiveScene;
            return s;
        }
    }
}
