/*
 * Drives the scene from text commands. The constructor resets the engine, builds the scene and
 * steps one frame. Each Run call strips a trailing comment and splits off the command word, and Do
 * dispatches it. A press first resolves its path with Find and checks with Refusal that a player
 * could press it, then acts on the control and steps one frame so listeners' effects show by the
 * next command. Time only moves in whole 1/60 s frames through Wait, which stops once quit is set.
 * Show and Print report the tree under a path, and Describe uses the same Refusal check to mark
 * controls as clickable or locked.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part at run time: builds the scene, runs its frames and takes a player's commands
/// (click, toggle, slide, tap, wait, show, quit), as shared/scene.md describes them.
/// </summary>
public class Player
{
    /// <summary>
    /// Fixed step for every Engine.Step call; waits are rounded to a whole count of these frames.
    /// </summary>
    const float Frame = 1 / 60f;
    public bool quit;
    public System.IO.TextWriter echo;

    public Player()
    {
        // With the invariant culture, float.Parse on command arguments and the number formats in
        // Show always use '.' as the decimal point, whatever the host's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The engine is reset before the scene is built, and one frame is stepped after, so the
        // first command sees a scene that has already run once.
        Engine.Reset();
        // A quit raised from inside the scene ends Wait's loop and the caller's read loop, the
        // same way the quit command does.
        Application.quitting += () => quit = true;
        Scene.Build();
        Engine.Step(Frame);
    }

    /// <summary>
    /// Runs one command line, echoed first when echo is set, and returns its result; null for a
    /// blank line.
    /// </summary>
    public string Run(string line)
    {
        // A line that starts with '#' is all comment. Elsewhere only ' #' with a space before it
        // starts one, so a '#' inside a word survives, as in a NAME#2 path; 'click Play # start'
        // becomes 'click Play'.
        int comment = line.StartsWith("#") ? 0 : line.IndexOf(" #");
        line = (comment < 0 ? line : line.Substring(0, comment)).Trim();
        if (line.Length == 0) return null;
        // Splits at the first space only, so the argument keeps its own spaces, which slide's path
        // and value and tap's two coordinates need.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : null;
        // The echo shows the cleaned line, without its comment.
        echo?.WriteLine("> " + line);
        return Do(words[0], arg);
    }

    string Do(string command, string arg)
    {
        switch (command)
        {
            case "click":
                return Press<Button>(arg, b => b.onClick.Invoke());
            case "toggle":
                return Press<Toggle>(arg, t => t.isOn = !t.isOn);
            case "slide":
                // The value is the last word, so the path before it may contain spaces: 'slide
                // GameCanvas/HUD/Xp 0.5' splits at the final space into the path and 0.5.
                int cut = arg.LastIndexOf(' ');
                return Press<Slider>(arg.Substring(0, cut), s => s.value = float.Parse(arg.Substring(cut + 1)));
            case "tap":
                // Tap clears any control selected by an earlier press, hands the point to Input,
                // then steps one frame so the tap is handled.
                float[] xy = arg.Split(' ').Select(float.Parse).ToArray();
                EventSystem.current.currentSelectedGameObject = null;
                Input.Tap(xy[0], xy[1]);
                Wait(Frame);
                return "ok";
            case "wait":
                Wait(float.Parse(arg));
                return "ok";
            case "show":
                return Show(arg);
            case "quit":
                quit = true;
                return "bye";
            default:
                return "unknown command";
        }
    }

    void Wait(float seconds)
    {
        // Rounds to whole frames: 'wait 1' runs 60 steps, and 'wait 0.005' runs none because 0.3
        // frames rounds to 0. quit is tested before each step, so a quit during a wait stops it at
        // once.
        for (int i = 0; i < System.Math.Round(seconds / Frame) && !quit; i++) Engine.Step(Frame);
    }

    /// <summary>
    /// A refusal comes back as text and leaves everything unchanged. Otherwise the object becomes
    /// the EventSystem's selection before act runs, and one frame follows.
    /// </summary>
    string Press<T>(string path, System.Action<T> act) where T : Selectable
    {
        GameObject go = Find(path);
        if (go == null) return "refused: no object " + path;
        T control = go.GetComponent<T>();
        string refusal = Refusal(go, control);
        if (refusal != null) return "refused: " + refusal;
        EventSystem.current.currentSelectedGameObject = go;
        act(control);
        Wait(Frame);
        return "ok";
    }

    /// <summary>
    /// Checks in order: the object is active, the component exists, the control is interactable,
    /// every CanvasGroup from the object itself up to its root allows interaction and raycasts, and
    /// no shown panel covers it. The first check that fails names the reason; null means the
    /// control can be pressed.
    /// </summary>
    static string Refusal(GameObject go, Selectable control)
    {
        if (!go.activeInHierarchy) return "not active";
        if (control == null) return "nothing to press";
        if (!control.interactable) return "not interactable";
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup cg = t.GetComponent<CanvasGroup>();
            if (cg != null && !cg.interactable) return t.name + " is not interactable";
            if (cg != null && !cg.blocksRaycasts) return t.name + " does not block raycasts";
        }
        GameObject panel = Cover(go);
        return panel == null ? null : "covered by " + panel.name;
    }

    /// <summary>
    /// The shown panel, taken as full-screen, that takes a press on go, or null: any shown panel
    /// covers the field, and within one canvas a shown panel covers its earlier siblings and all
    /// under them.
    /// </summary>
    static GameObject Cover(GameObject go)
    {
        Transform canvas = CanvasOf(go.transform);
        // Panels are taken in Engine.all's order, so the first covering panel found is the one
        // named.
        foreach (GameObject panel in Engine.all.Where(Shown))
        {
            // An object outside every canvas, such as a castle spot, is covered by any shown panel
            // at all.
            if (canvas == null) return panel;
            if (CanvasOf(panel.transform) != canvas) continue;
            // Walks up from go. If go or one of its ancestors is a sibling of the panel with a
            // lower index, the panel comes later and covers it. For example, Play under MenuPanel
            // (index 0) is covered by LevelSelectPanel (index 1) while that panel is shown; a
            // panel never covers its own children.
            for (Transform t = go.transform; t.parent != null; t = t.parent)
                if (t.parent == panel.transform.parent && Index(t) < Index(panel.transform)) return panel;
        }
        return null;
    }

    static bool Shown(GameObject go)
    {
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        // A panel counts as shown only if it is active, has a CanvasGroup, is visible (alpha above
        // 0) and blocks raycasts; Scene's Panel sets these together.
        return go.activeInHierarchy && cg != null && cg.alpha > 0 && cg.blocksRaycasts;
    }

    static int Index(Transform t)
    {
        // Sibling position, found by scanning the parent's children; Cover only passes transforms
        // that have a parent.
        return Children(t.parent).ToList().IndexOf(t.gameObject);
    }

    static IEnumerable<GameObject> Children(Transform t)
    {
        return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject);
    }

    /// <summary>
    /// Object names from a root joined by '/'; NAME#N is the N-th sibling of that name.
    /// </summary>
    public GameObject Find(string path)
    {
        // Lookup starts from the roots, and each path part narrows the search to the children of
        // the previous match.
        IEnumerable<GameObject> level = Engine.all.Where(g => g.transform.parent == null);
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            // A '#' counts only after the first character and only when a number follows it:
            // 'Close#2' picks the second sibling named Close. A part without such a suffix keeps
            // its whole text as the name and picks the first match.
            int hash = part.LastIndexOf('#'), n = 1;
            bool numbered = hash > 0 && int.TryParse(part.Substring(hash + 1), out n);
            string name = numbered ? part.Substring(0, hash) : part;
            found = level.Where(g => g.name == name).Skip(n - 1).FirstOrDefault();
            if (found == null) return null;
            level = Children(found.transform);
        }
        return found;
    }

    string Show(string path)
    {
        var text = new StringBuilder();
        text.AppendFormat("time {0:0.00} s, {1}\n", Time.time, Time.timeScale == 0 ? "paused" : "running");
        // Without a path every root is printed; with a path that finds nothing, the single null
        // entry ends the output with 'no object'.
        IEnumerable<GameObject> roots = path == null ? Engine.all.Where(g => g.transform.parent == null) : new[] { Find(path) };
        foreach (GameObject root in roots)
        {
            if (root == null) return "no object " + path;
            Print(root, 0, text);
        }
        return text.ToString().TrimEnd();
    }

    void Print(GameObject go, int depth, StringBuilder text)
    {
        // Inactive objects and their subtrees are left out; a CanvasGroup at alpha 0 prints only
        // the name and 'hidden', with none of its children.
        if (!go.activeSelf) return;
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        bool hidden = cg != null && cg.alpha == 0;
        List<string> parts = hidden ? new List<string> { "hidden" } : Describe(go);
        text.Append(new string(' ', depth * 2)).Append(go.name).Append(parts.Count > 0 ? ": " + string.Join(", ", parts) : "").Append('\n');
        if (!hidden) foreach (GameObject child in Children(go.transform)) Print(child, depth + 1, text);
    }

    static Transform CanvasOf(Transform t)
    {
        // The nearest transform, itself included, that carries a Canvas, or null when none does.
        // Describe prints world positions only for objects outside every canvas.
        return t == null || t.GetComponent<Canvas>() != null ? t : CanvasOf(t.parent);
    }

    static List<string> Describe(GameObject go)
    {
        var parts = new List<string>();
        Text t = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (t != null) parts.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null) parts.Add("image " + (image.sprite != null ? image.sprite.name : "none") + (image.enabled ? "" : " (off)"));
        Button button = go.GetComponent<Button>();
        // Goes through Refusal, so a button under a shown later panel, or inside a closed panel,
        // reads as not clickable.
        if (button != null) parts.Add(Refusal(go, button) == null ? "clickable" : "not clickable");
        Toggle toggle = go.GetComponent<Toggle>();
        if (toggle != null) parts.Add((toggle.isOn ? "on" : "off") + (Refusal(go, toggle) == null ? "" : " (locked)"));
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) parts.Add(string.Format("{0:0.##}/{1:0.##}", slider.value, slider.maxValue) + (Refusal(go, slider) == null ? "" : " (locked)"));
        if (CanvasOf(go.transform) == null)
        {
            Vector3 p = go.transform.position;
            parts.Add(string.Format("at ({0:0.00}, {1:0.00})", p.x, p.y));
            float angle = go.transform.rotation.eulerAngles.z;
            // The angle is printed only when it is nonzero.
            if (angle != 0) parts.Add(string.Format("rot {0:0}", angle));
        }
        Enemy enemy = go.GetComponent<Enemy>();
        if (enemy != null) parts.Add("health " + enemy.health);
        Castle castle = go.GetComponent<Castle>();
        if (castle != null) parts.Add("hp " + castle.hp);
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.clip != null) parts.Add(string.Format("audio {0} pitch {1:0.##}{2}", audio.clip.name, audio.pitch, audio.isPlaying ? " playing" : ""));
        return parts;
    }
}
