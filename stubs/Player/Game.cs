// Stand-in for Unity's player around this game: app start (scene load), the frame loop, touches, app
// events and a text view of the screen, driven by one-line commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using HexServer;
using UnityEngine;
using UnityEngine.UI;

namespace HexPlayer
{
    public class Game
    {
        /// <summary>Frame time: Global sets targetFrameRate 30.</summary>
        public const float Frame = 1f / 30;

        /// <summary>The in-process server (null when HEX_SERVER points at one already running).</summary>
        public static GameServer Server;

        static readonly Assembly GameAssembly = typeof(Global).Assembly;

        public bool Paused { get; private set; }
        public bool Quit { get; private set; }

        /// <summary>A fresh app start: the engine and the game's statics as a new process has them, the
        /// server, the scene, one frame.</summary>
        public void Build()
        {
            EngineLoop.Reset();
            ResetStatics();
            Paused = false;
            Quit = false;
            Activity.Reset();
            Activity.Install();
            string url = Environment.GetEnvironmentVariable("HEX_SERVER");
            if (string.IsNullOrEmpty(url))
            {
                if (Server == null)
                {
                    Server = new GameServer();
                    Server.Start();
                }
                url = Server.Url;
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("HEX_WWW_REDIRECT")))
            {
                Environment.SetEnvironmentVariable("HEX_WWW_REDIRECT", url);
            }
            Scene.Build();
            EngineLoop.Step(Frame);
        }

        /// <summary>Static fields of the game's classes back to their initial values, as in a new process.</summary>
        static void ResetStatics()
        {
            foreach (Type t in GameAssembly.GetTypes())
            {
                if (t.ContainsGenericParameters)
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly)
                    {
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
                if (t.TypeInitializer != null)
                {
                    // ConstructorInfo.Invoke does not run a type initializer twice; a call from IL does.
                    DynamicMethod dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t, true);
                    ILGenerator il = dm.GetILGenerator();
                    il.Emit(OpCodes.Call, t.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    dm.Invoke(null, null);
                }
            }
        }

        public void Run(float seconds)
        {
            EngineLoop.Run(seconds, Frame);
        }

        /// <summary>Runs one command line and returns what it printed (also written to standard output).</summary>
        public string Exec(string line)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                Do(line.Trim(), sb);
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            string s = sb.ToString();
            Console.Out.Write(s);
            Console.Out.Flush();
            return s;
        }

        void Do(string line, StringBuilder o)
        {
            if (line.Length == 0)
            {
                return;
            }
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait":
                    Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(w[1], w.Skip(2).ToArray(), o);
                    break;
                case "set":
                    SetText(w[1], line.Substring(line.IndexOf(w[1]) + w[1].Length).Trim(), o);
                    break;
                case "drag":
                    Drag(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), o);
                    break;
                case "swipe":
                    Swipe(w[1], float.Parse(w[2], CultureInfo.InvariantCulture), o);
                    break;
                case "tap":
                    // Unity passes a pointer handler a PointerEventData after a raycast has hit
                    // the object; here the handler gets null and is called directly, so nothing
                    // covering the piece can stop the tap.
                    Plan.Plans[int.Parse(w[1])].OnPointerClick(null);
                    EngineLoop.Step(Frame);
                    break;
                case "pause":
                    EngineLoop.SendApplicationMessage("OnApplicationFocus", false);
                    EngineLoop.SendApplicationMessage("OnApplicationPause", true);
                    Paused = true;
                    break;
                case "resume":
                    Paused = false;
                    EngineLoop.SendApplicationMessage("OnApplicationPause", false);
                    EngineLoop.SendApplicationMessage("OnApplicationFocus", true);
                    EngineLoop.Step(Frame);
                    break;
                case "quit":
                    if (!Paused)
                    {
                        Do("pause", o);
                    }
                    EngineLoop.SendApplicationMessage("OnApplicationQuit");
                    Quit = true;
                    break;
                case "net":
                    if (Server == null)
                    {
                        o.AppendLine("net: the server is not in this process");
                    }
                    else
                    {
                        Server.Online = w.Length < 2 || w[1] != "off";
                        o.AppendLine("net " + (Server.Online ? "on" : "off"));
                    }
                    break;
                case "restart":
                    if (!Paused)
                    {
                        Do("pause", o);
                    }
                    Build();
                    break;
                case "cancel":
                    Activity.CancelNext = true;
                    o.AppendLine("the next sign-in or share dialog answers cancelled");
                    break;
                case "screen":
                    o.Append(Screen());
                    break;
                default:
                    o.AppendLine("unknown command: " + w[0]);
                    break;
            }
        }

        /// <summary>Game time passes in frames; while the app is in the background no frame runs and only the
        /// wall clock moves on (the game measures time away with DateTime); offline, frames keep wall-clock pace.</summary>
        void Wait(float seconds)
        {
            if (Paused)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
            else if (Server != null && !Server.Online)
            {
                // Offline, the game measures the time lost with DateTime: frames keep wall-clock pace.
                DateTime start = DateTime.Now;
                for (float t = 0; t < seconds - 1e-4f; t += Frame)
                {
                    EngineLoop.Step(Mathf.Min(Frame, seconds - t));
                    TimeSpan ahead = start.AddSeconds(t + Frame) - DateTime.Now;
                    if (ahead > TimeSpan.Zero)
                    {
                        Thread.Sleep(ahead);
                    }
                }
            }
            else
            {
                Run(seconds);
            }
        }

        static Type FindType(string name)
        {
            Type t = GameAssembly.GetType(name);
            if (t == null)
            {
                throw new ArgumentException("no type " + name);
            }
            return t;
        }

        /// <summary>The newest live, active and enabled component of a type.</summary>
        public static Component Newest(Type t)
        {
            UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfType(t);
            for (int i = all.Length - 1; i >= 0; i--)
            {
                Component c = (Component)all[i];
                Behaviour b = c as Behaviour;
                if (c != null && c.gameObject.activeInHierarchy && (b == null || b.enabled))
                {
                    return c;
                }
            }
            return null;
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string))
            {
                return s;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        void Click(string target, string[] args, StringBuilder o)
        {
            int dot = target.LastIndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            if (t == typeof(MySocial) || t == typeof(OrderManager))
            {
                o.AppendLine("refused: " + t.Name + " takes the Android side's answers, it is no button");
                return;
            }
            string name = target.Substring(dot + 1);
            MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new ArgumentException("no method " + target + " with " + args.Length + " arguments");
            }
            object self = null;
            if (!m.IsStatic)
            {
                self = Newest(t);
                if (self == null)
                {
                    o.AppendLine("no active " + t.Name);
                    return;
                }
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] vs = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                vs[i] = Convert(args[i], ps[i].ParameterType);
            }
            // In Unity a button reaches its method only after the EventSystem's raycast hits an
            // interactable Button; this call invokes the method directly on the newest active
            // instance, so neither a covering panel nor Button.interactable stops it.
            object r = m.Invoke(self, vs);
            if (m.ReturnType != typeof(void) && !(r is UnityEngine.Object))
            {
                o.AppendLine(r + "");
            }
            EngineLoop.Step(Frame);
        }

        void SetText(string target, string text, StringBuilder o)
        {
            int dot = target.LastIndexOf('.');
            Type t = FindType(target.Substring(0, dot));
            Component c = Newest(t);
            if (c == null)
            {
                o.AppendLine("no active " + t.Name);
                return;
            }
            FieldInfo f = t.GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object v = f.GetValue(c);
            // Assigning InputField.text fires its onValueChanged, but not the onEndEdit that
            // typing into the field and leaving it raises in Unity.
            if (v is InputField)
            {
                ((InputField)v).text = text;
            }
            else
            {
                ((Text)v).text = text;
            }
            EngineLoop.Step(Frame);
        }

        /// <summary>Drags a piece so its first tile lies over a cell, then releases it: the finger is placed
        /// where Plan.Update's mapping puts the piece, frames run until the piece is there.</summary>
        void Drag(int p, int x, int y, StringBuilder o)
        {
            Plan plan = Plan.Plans[p];
            Grid g = Grid.OutIndex(x, y) ? null : Grid.Grids[x, y];
            if (g == null)
            {
                o.AppendLine("no cell " + x + "," + y);
                return;
            }
            // Unity's EventSystem sends OnBeginDrag only after the pointer has moved past its drag
            // threshold, and always with a PointerEventData; here it comes at once and with null,
            // and the finger's position exists only as EngineLoop.MousePosition.
            plan.OnBeginDrag(null);
            if (!plan.drag)
            {
                o.AppendLine("drag refused");
                return;
            }
            float tw = (float)typeof(Plan).GetField("TempWidth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plan);
            float th = (float)typeof(Plan).GetField("TempHight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plan);
            Transform parent = plan.transform.parent;
            for (int i = 0; i < 120; i++)
            {
                Vector3 offset = plan.blocks[0].transform.position - plan.transform.position;
                Vector3 world = g.transform.position - offset;
                Vector3 scale = parent.lossyScale;
                Vector3 local = world - parent.position;
                local = new Vector3(local.x / scale.x, local.y / scale.y, 0);
                EngineLoop.MousePosition = new Vector3(local.x * UnityEngine.Screen.width / tw + UnityEngine.Screen.width / 2f,
                    (local.y - 150) * UnityEngine.Screen.height / th + UnityEngine.Screen.height / 2f, 0);
                EngineLoop.Step(Frame);
                plan.OnDrag(null);
                Vector3 d = plan.blocks[0].transform.position - g.transform.position;
                if (Mathf.Abs(d.x) < 0.5f && Mathf.Abs(d.y) < 0.5f)
                {
                    break;
                }
            }
            // Placed when the board changed (a merge can empty the cell the piece went to).
            string before = Board(Grid.Grids, c => (int)c.blockType, c => true);
            plan.OnEndDrag(null);
            o.AppendLine(before == Board(Grid.Grids, c => (int)c.blockType, c => true) ? "not placed" : "placed");
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.Step(Frame);
            }
        }

        /// <summary>A finger laid on the newest active component of a type that takes drags (the skin
        /// carousel), moved DX pixels across over ten frames, then lifted.</summary>
        void Swipe(string type, float dx, StringBuilder o)
        {
            Component c = Newest(FindType(type));
            if (!(c is UnityEngine.EventSystems.IBeginDragHandler))
            {
                o.AppendLine("nothing to swipe: " + type);
                return;
            }
            // As in Drag, the drag begins with no threshold and every handler call gets null;
            // Unity also calls OnDrag only on frames where the pointer moved, while here it runs
            // on each of the ten frames, even when dx is 0.
            Vector3 start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
            EngineLoop.MousePosition = start;
            ((UnityEngine.EventSystems.IBeginDragHandler)c).OnBeginDrag(null);
            for (int i = 1; i <= 10; i++)
            {
                EngineLoop.MousePosition = start + Vector3.right * dx * i / 10;
                EngineLoop.Step(Frame);
                if (c is UnityEngine.EventSystems.IDragHandler)
                {
                    ((UnityEngine.EventSystems.IDragHandler)c).OnDrag(null);
                }
            }
            ((UnityEngine.EventSystems.IEndDragHandler)c).OnEndDrag(null);
            EngineLoop.Step(Frame);
        }

        static string Board<T>(T[,] grids, Func<T, int> tier, Func<T, bool> enabled) where T : class
        {
            StringBuilder sb = new StringBuilder();
            if (grids == null)
            {
                return sb.ToString();
            }
            for (int i = 0; i < grids.GetLength(0); i++)
            {
                sb.Append("  ");
                for (int j = 0; j < grids.GetLength(1); j++)
                {
                    T g = grids[i, j];
                    sb.Append(g == null ? ' ' : !enabled(g) ? '-' : tier(g) == 0 ? '.' : (char)('0' + tier(g)));
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>Both boards (tier per cell; '.' empty, '-' closed), the scores, the time left, the
        /// pieces, the open forms' texts and the message on screen.</summary>
        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("board:");
            sb.Append(Board(Grid.Grids, g => (int)g.blockType, g => g.Enable || !g.empty));
            if (GameControl.ModeType == 2)
            {
                sb.AppendLine("ai board:");
                sb.Append(Board(AIGrid.Grids, g => (int)g.blockType, g => true));
                if (AIView.instance != null && AIView.instance.gameObject.activeInHierarchy)
                {
                    sb.AppendLine("opponent " + AIView.instance.name.text + "  " + AIView.instance.city.text + "  " + AIView.instance.distance.text);
                }
            }
            sb.AppendLine("score " + Global.Score + "  ai " + Global.AIScore + "  time " + (int)(GameControl.residualTime / 60) + ":"
                + ((int)(GameControl.residualTime % 60)).ToString("00") + "  mode " + GameControl.ModeType + "  gold " + global::Player.LocalPlayer.gold
                + "  best " + global::Player.LocalPlayer.score + "  bin " + RubbishBin.BinCount);
            for (int i = 0; i < Plan.Plans.Count; i++)
            {
                Plan p = Plan.Plans[i];
                if (p != null && p.node != null && p.blocks != null)
                {
                    sb.Append("piece " + i + ":");
                    for (int k = 0; k < p.node.GetLength(0); k++)
                    {
                        sb.Append(" " + (int)p.blocks[k].blockType);
                    }
                    sb.AppendLine(p.node.GetLength(0) > 1 ? "  (" + p.node[1, 0] + "," + p.node[1, 1] + ")" : "");
                }
            }
            foreach (UnityEngine.Object f in UnityEngine.Object.FindObjectsOfType(typeof(Form)))
            {
                Form form = (Form)f;
                if (form == null || !form.gameObject.activeInHierarchy)
                {
                    continue;
                }
                sb.Append("form " + form.GetType().Name + ":");
                foreach (Text t in form.GetComponentsInChildren<Text>())
                {
                    if (!string.IsNullOrEmpty(t.text))
                    {
                        sb.Append(" [" + t.text.Replace("\r", "").Replace("\n", " ") + "]");
                    }
                }
                foreach (InputField input in form.GetComponentsInChildren<InputField>())
                {
                    sb.Append(" {" + input.text + "}");
                }
                sb.AppendLine();
            }
            foreach (UnityEngine.Object m in UnityEngine.Object.FindObjectsOfType(typeof(TagText)))
            {
                TagText tag = (TagText)m;
                Text t = tag == null ? null : tag.GetComponent<Text>();
                if (t != null && tag.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text))
                {
                    sb.AppendLine("message: " + t.text.Replace("\r", "").Replace("\n", " "));
                }
            }
            return sb.ToString();
        }
    }
}
