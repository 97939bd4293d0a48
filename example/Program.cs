/*
 * Drives the game from standard input as a headless engine loop. Main either runs a static method
 * named after -executeMethod, or starts the map and passes each input line to Command until input
 * ends. Command splits a line into words and turns tap and drag into sequences of pointer events
 * sent straight to the components of the found object. It also presses keys, advances time, or
 * prints the active object tree through Show and Describe. A failing command prints its message
 * and the loop goes on, so one bad line does not end the session.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The start: plays the engine's part. It opens the map, then reads one command a line:
/// tap PATH [X Y], drag PATH X1 Y1 X2 Y2, key NAME, wait SECONDS, show [PATH].
/// With -executeMethod Class.Method it runs that static method instead, as the editor's command line does.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "-executeMethod");
        if (at >= 0)
        {
            // The argument after the flag is split at its last dot, so a namespaced name keeps its
            // own dots: A.B.Run gives type A.B and method Run.
            string name = args[at + 1];
            int dot = name.LastIndexOf('.');
            // Only the assembly that holds MiniGameManager is searched, and GetType with true
            // throws when the type is missing. Invoke with no target and no arguments fits only a
            // parameterless static method.
            typeof(MiniGameManager).Assembly.GetType(name.Substring(0, dot), true).GetMethod(name.Substring(dot + 1)).Invoke(null, null);
            return 0;
        }
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Any exception from a command is printed, and reading continues with the next line.
            // This includes a missing object, a missing word or an unparsable number.
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    /// <summary>Registers the scenes, loads the map and runs its first frame.</summary>
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadSceneNow(Scenes.Map);
        Engine.Frame();
    }

    /// <summary>Runs one command; tap, drag and key are followed by one frame.</summary>
    public static void Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // Numbers are parsed with the invariant culture, so 1.5 reads the same whatever the
        // machine's locale.
        Func<int, float> number = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "tap":
                GameObject tapped = Find(w[1]);
                // Without coordinates the tap lands at the object's world position. "tap
                // Canvas/Button 10 20" sends (10, 20) instead.
                Vector2 point = w.Length > 3 ? new Vector2(number(2), number(3)) : (Vector2)tapped.transform.position;
                // Down, up and click go in that order, each to every component on the object that
                // implements the handler.
                Send<IPointerDownHandler>(tapped, point, (h, e) => h.OnPointerDown(e));
                Send<IPointerUpHandler>(tapped, point, (h, e) => h.OnPointerUp(e));
                Send<IPointerClickHandler>(tapped, point, (h, e) => h.OnPointerClick(e));
                break;
            case "drag":
                GameObject dragged = Find(w[1]);
                Vector2 from = new Vector2(number(2), number(3)), to = new Vector2(number(4), number(5));
                Send<IPointerDownHandler>(dragged, from, (h, e) => h.OnPointerDown(e));
                Send<IBeginDragHandler>(dragged, from, (h, e) => h.OnBeginDrag(e));
                // Ten evenly spaced OnDrag calls follow. From (0,0) to (100,50), the first lands
                // at (10,5) and the tenth exactly at the end point, before EndDrag and PointerUp
                // arrive there.
                for (int step = 1; step <= 10; step++)
                    Send<IDragHandler>(dragged, new Vector2(from.x + (to.x - from.x) * step / 10, from.y + (to.y - from.y) * step / 10), (h, e) => h.OnDrag(e));
                Send<IEndDragHandler>(dragged, to, (h, e) => h.OnEndDrag(e));
                Send<IPointerUpHandler>(dragged, to, (h, e) => h.OnPointerUp(e));
                break;
            case "key":
                Engine.PressKey(w[1]);
                break;
            case "wait":
                Engine.Run(double.Parse(w[1], CultureInfo.InvariantCulture));
                // wait and show return early, so unlike tap, drag and key they are not followed by
                // an extra frame.
                return;
            case "show":
                Console.Write(Show(w.Length > 1 ? w[1] : null));
                return;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                return;
        }
        Engine.Frame();
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        // GameObject.Find sees only active objects, so a path under an inactive parent fails here
        // with a named path rather than a null reference later.
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    static void Send<T>(GameObject go, Vector2 position, Action<T, PointerEventData> send)
    {
        // Each handler gets a fresh event carrying only the position; the other event fields keep
        // their defaults.
        foreach (T handler in go.GetComponents<T>()) send(handler, new PointerEventData { position = position });
    }

    /// <summary>The active objects under PATH (all when none is given), with what they show.</summary>
    public static string Show(string path)
    {
        StringBuilder text = new StringBuilder();
        Action<Transform, string> show = null;
        show = (t, indent) =>
        {
            text.Append(indent + t.name);
            // The test uses the local position, but the printed value is the world position. An
            // object at its parent's origin prints no position.
            if (t.localPosition.x != 0 || t.localPosition.y != 0) text.Append(" at " + t.position);
            foreach (Component c in t.GetComponents<Component>()) text.Append(Describe(c));
            text.AppendLine();
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) show(t.GetChild(i), indent + "  ");
        };
        if (path != null) show(Find(path).transform, "");
        else foreach (GameObject root in Engine.AllObjects().Where(o => o.transform.parent == null && o.activeSelf).ToList()) show(root.transform, "");
        return text.ToString();
    }

    static string Describe(Component c)
    {
        // The first matching component type decides the tag, and components of any other type add
        // nothing.
        if (c is Text) return " text=\"" + ((Text)c).text + "\"" + (((Text)c).font != null ? " font=" + ((Text)c).font.name : "");
        if (c is Image) return (((Image)c).sprite != null ? " sprite=" + ((Image)c).sprite.name : "") + (((Image)c).color != Color.white ? " color=" + ((Image)c).color : "");
        if (c is RawImage) return ((RawImage)c).texture != null ? " texture=" + ((RawImage)c).texture.width + "x" + ((RawImage)c).texture.height : "";
        // A button reads locked when it is not interactable or its component is disabled.
        if (c is Button) return " [button" + (((Button)c).interactable && ((Button)c).enabled ? "]" : " locked]");
        if (c is ScrollRect) return " scroll=" + ((ScrollRect)c).verticalNormalizedPosition.ToString(CultureInfo.InvariantCulture);
        // A sound is reported only once it has played at least once, by its clip's name.
        if (c is AudioSource) return ((AudioSource)c).timesPlayed > 0 ? " played " + ((AudioSource)c).clip.name : "";
        Animator animator = c as Animator;
        if (animator == null) return "";
        return " animator" + (animator.enabled ? "" : " off") + (animator.state != null ? " state=" + animator.state : "")
            + string.Concat(animator.parameters.Select(p => " " + p.Key + "=" + p.Value));
    }
}
