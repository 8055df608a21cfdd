// Typed commands: what a person does with the keyboard and mouse, applied through the engine stand-in's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the state that lasts from one frame to the next: keys waiting to be released, click
/// handlers waiting to run, frames left to wait, and the object under the pointer.
/// </summary>
public class Commands
{
    public const string Help = @"commands:
  press KEY | hold KEY | release KEY    a key (a, 1, space, return, escape, up, leftshift, ...)
  click NAME | rclick NAME | hover NAME the pointer goes to the named object and clicks / right-clicks / rests
  drag NAME VALUE                       set a slider
  pick NAME ENTRY                       pick a dropdown entry (index or text)
  type TEXT                             type into the focused field
  mouse DX DY | wheel N                 move the mouse / the wheel
  turn NAME                             the player looks at the named object
  wait SECONDS | screen | quit | help";

    /// <summary>
    /// The host loop stops once this is set.
    /// </summary>
    public bool Quit;
    /// <summary>
    /// Frame counts this down by one. The object is Idle only when it reaches zero.
    /// </summary>
    int waitFrames;
    /// <summary>
    /// Keys pressed through Press. They are released after the next Engine.Step, so each press
    /// lasts exactly one stepped frame.
    /// </summary>
    readonly List<KeyCode> release = new List<KeyCode>();
    /// <summary>
    /// Click handlers are held here and run only after the step of the frame that saw the mouse
    /// button go down.
    /// </summary>
    readonly List<Action> clicks = new List<Action>();
    /// <summary>
    /// The object the pointer last entered. Its exit handlers run before the next object's enter
    /// handlers.
    /// </summary>
    GameObject hovered;

    public bool Idle => waitFrames == 0;

    public void Frame()
    {
        // The lists are copied and cleared before the step, so a Press or Click made during the
        // step waits for the following frame.
        var up = release.ToArray();
        var clicked = clicks.ToArray();
        release.Clear();
        clicks.Clear();
        Engine.Step();
        foreach (var k in up) Engine.KeyUp(k);
        // as in Unity, a UI element takes a click when the button comes up, after the frame that saw it go down
        foreach (var a in clicked) Engine.Call(a);
        if (waitFrames > 0) waitFrames--;
    }

    /// <summary>Runs the commands one after another as a person typing them would, frames going on between them.</summary>
    public void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            Do(line);
            // The do-while runs at least one frame even when the command set no wait.
            do Frame(); while (!Idle);
        }
    }

    public void Do(string line)
    {
        line = line.Trim();
        // Blank lines and lines that start with "#" do nothing.
        if (line.Length == 0 || line.StartsWith("#")) return;
        int space = line.IndexOf(' ');
        // Only the verb is lower-cased. The rest keeps its case because object names are compared
        // exactly, so "DRAG Music Volume 0.5" gives the verb "drag" and the rest "Music Volume
        // 0.5".
        string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (verb)
            {
                case "press": Press(Key(rest)); break;
                // Unlike press, hold does not queue a release, so the key stays down until a
                // release command.
                case "hold": Engine.KeyDown(Key(rest)); Typed(Key(rest)); break;
                case "release": Engine.KeyUp(Key(rest)); break;
                case "click": Click(Named(rest), 0); break;
                case "rclick": Click(Named(rest), 1); break;
                case "hover": Hover(Named(rest)); break;
                // The value is split off at the last space, so a slider name may contain spaces.
                // "Music Volume 0.5" becomes the name "Music Volume" and the value "0.5".
                case "drag": Last(rest, out string slider, out string value); var s = Named(slider).GetComponent<Slider>(); Engine.Call(() => s.value = Number(value)); break;
                case "pick": Last(rest, out string drop, out string entry); Pick(Named(drop), entry); break;
                case "type": Engine.InputString(rest); break;
                // If DY is missing, d[1] throws IndexOutOfRangeException, which the filter below
                // reports.
                case "mouse": var d = rest.Split(' '); Engine.MouseDelta = new Vector2(Number(d[0]), Number(d[1])); Engine.MousePosition += (Vector3)Engine.MouseDelta; break;
                case "wheel": Engine.Scroll(Number(rest)); break;
                case "turn": Turn(Named(rest)); break;
                // Seconds are turned into frames at 60 a second, with a minimum of one. So "wait
                // 0.5" gives 30 frames, and "wait 0.001" rounds to 0 and becomes 1.
                case "wait": waitFrames = Math.Max(1, (int)Math.Round(Number(rest) * 60)); break;
                case "screen": Screen(); break;
                case "quit": Quit = true; break;
                case "help": Console.WriteLine(Help); break;
                default: Console.WriteLine("? unknown command: " + verb + " (help lists them)"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Only the listed exception types are printed here; any other propagates. Bad numbers
            // (FormatException) and unknown key names or objects (ArgumentException) land here.
            Console.WriteLine("? " + e.Message);
        }
    }

    void Press(KeyCode key)
    {
        Engine.KeyDown(key);
        Typed(key);
        release.Add(key);
    }

    // Keys that type a character put it in Input.inputString, as a keyboard does.
    static void Typed(KeyCode key)
    {
        // Maps a key to the character it types. This relies on A..Z and Alpha0..Alpha9 being
        // consecutive in KeyCode, so C gives 'a' + 2 = 'c'. Keys not listed here type nothing.
        if (key >= KeyCode.A && key <= KeyCode.Z) Engine.InputString(((char)('a' + (key - KeyCode.A))).ToString());
        else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) Engine.InputString(((char)('0' + (key - KeyCode.Alpha0))).ToString());
        else if (key == KeyCode.Space) Engine.InputString(" ");
        else if (key == KeyCode.Return || key == KeyCode.KeypadEnter) Engine.InputString("\n");
        else if (key == KeyCode.Backspace) Engine.InputString("\b");
    }

    static KeyCode Key(string name)
    {
        name = name.Trim();
        // A single digit maps to the Alpha row, so "1" becomes Alpha1 rather than a numeric enum
        // value.
        if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
        switch (name.ToLowerInvariant())
        {
            case "enter": return KeyCode.Return;
            case "esc": return KeyCode.Escape;
            case "up": return KeyCode.UpArrow;
            case "down": return KeyCode.DownArrow;
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
            case "shift": return KeyCode.LeftShift;
            case "ctrl": return KeyCode.LeftControl;
            case "lmb": return KeyCode.Mouse0;
            case "rmb": return KeyCode.Mouse1;
        }
        // Any other name is parsed without regard to case, so "leftshift" becomes LeftShift. An
        // unknown name throws ArgumentException.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Invariant culture means "0.5" is read with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Last(string rest, out string name, out string last)
    {
        int i = rest.LastIndexOf(' ');
        // A rest with no space has no value part, so this is reported as a usage error.
        if (i < 0) throw new ArgumentException("give a name and a value");
        name = rest.Substring(0, i);
        last = rest.Substring(i + 1);
    }

    /// <summary>The active object of that name; among several, the one drawn last (deepest, latest) is on top.</summary>
    public static GameObject Named(string name)
    {
        // Engine.Objects is searched from its end, so if several active objects share the name,
        // the one latest in the list wins.
        var found = Engine.Objects.LastOrDefault(g => g.activeInHierarchy && g.name == name);
        if (found == null) throw new ArgumentException("nothing active is named '" + name + "'");
        return found;
    }

    static Vector3 ScreenPoint(GameObject go)
    {
        // UI objects are placed directly. World objects are projected through the main camera, and
        // with no camera their raw world position is used.
        if (go.transform is RectTransform) return go.transform.position;
        var cam = Camera.main;
        return cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
    }

    void Hover(GameObject go)
    {
        Engine.MousePosition = ScreenPoint(go);
        // The pointer moves on every hover, but enter and exit fire only when the hovered object
        // changes.
        if (hovered == go) return;
        var data = new PointerEventData(EventSystem.current);
        // Unity's bool conversion of an object is false once the object is destroyed, so no exit
        // is sent to a destroyed object.
        if (hovered) foreach (var h in hovered.GetComponents<IPointerExitHandler>()) Engine.Call(() => h.OnPointerExit(data));
        hovered = go;
        foreach (var h in go.GetComponents<IPointerEnterHandler>()) Engine.Call(() => h.OnPointerEnter(data));
    }

    void Click(GameObject go, int button)
    {
        // Hovering first makes the enter handlers run before the click, as they would with a real
        // pointer.
        Hover(go);
        var data = new PointerEventData(EventSystem.current) { button = button == 0 ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right };
        // Mouse0 + 1 is Mouse1, so a right click also holds the right button down for one frame.
        Press(KeyCode.Mouse0 + button);
        // The handlers are queued for Frame and not called now. When any are queued, waitFrames
        // becomes 2: the click's frame brings it to 1 and the next frame to 0, and only then is
        // the next command taken.
        foreach (var h in go.GetComponents<IPointerClickHandler>()) clicks.Add(() => h.OnPointerClick(data));
        // the next command waits for the frame after the click, as the next one a person does would
        if (clicks.Count > 0) waitFrames = 2;
    }

    static void Pick(GameObject go, string entry)
    {
        var tmp = go.GetComponent<TMP_Dropdown>();
        // Text that parses as a number is always used as an index, even if an option's text is
        // that number. Otherwise the first option whose text matches exactly is used, and no match
        // gives -1.
        int index = int.TryParse(entry, out int i) ? i : tmp.options.FindIndex(o => o.text == entry);
        if (index < 0) throw new ArgumentException("no entry '" + entry + "'");
        Engine.Call(() => tmp.value = index);
    }

    static void Turn(GameObject target)
    {
        var cam = Camera.main;
        var player = GameObject.Find("Player");
        if (player != null)
        {
            var flat = target.transform.position - player.transform.position;
            flat.y = 0;
            // Zeroing y turns only the player's heading. When the target is straight above or
            // below, flat is zero and LookRotation would have no direction, so the rotation is
            // left as it was.
            if (flat != Vector3.zero) player.transform.rotation = Quaternion.LookRotation(flat);
        }
        // The camera, unlike the player, gets a full LookAt that includes pitch.
        if (cam != null) cam.transform.LookAt(target.transform.position);
    }

    static void Screen()
    {
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            // An object shows its text if it has any. Otherwise it shows its sprite name in
            // brackets, taken from an Image first and then from a SpriteRenderer.
            string shown = go.GetComponent<TMP_Text>()?.text;
            if (shown == null)
            {
                var sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
                if (sprite != null) shown = "[" + sprite.name + "]";
            }
            Console.WriteLine("  " + go.name + (shown != null ? ": " + shown : ""));
        }
    }

    /// <summary>While a Windows Forms box is open, `click NAME` presses its button of that text.</summary>
    public static bool ClickBoxButton(string line)
    {
        line = line.Trim();
        if (!line.StartsWith("click ", StringComparison.OrdinalIgnoreCase)) return false;
        string name = line.Substring(6).Trim();
        foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
        {
            // A button's text may mark its access key with "&". Removing the ampersands lets
            // "click Yes" match "&Yes". A false result leaves the line queued for the host.
            var button = Buttons(form).FirstOrDefault(b => b.Text.Replace("&", "") == name);
            if (button != null) { button.PerformClick(); return true; }
        }
        return false;
    }

    /// <summary>
    /// Searches depth-first. The search does not look inside a Button for further buttons.
    /// </summary>
    static IEnumerable<System.Windows.Forms.Button> Buttons(System.Windows.Forms.Control c) =>
        c.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x is System.Windows.Forms.Button b ? new[] { b } : Buttons(x));
}
