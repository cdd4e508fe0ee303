/*
 * Drives the game from text commands: Start builds the scenes and runs frames until Game is
 * active, and Execute runs frames, simulates a key or right click, or calls a public script method
 * by reflection as a button's onClick would. Objects are addressed by hierarchy labels built by
 * Objects and Walk, which Find resolves to a GameObject. After each command Changes compares the
 * screen with three snapshots (texts and sprites, open dialogs, active flags) and reports only the
 * differences, so Start must take those snapshots before the first Execute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The player's part: starts the game, delivers one command a line and tells what the screen shows afterwards.
public class Player
{
    /// <summary>
    /// Last value reported per text or image component; a normal report rebuilds it from the
    /// components seen in that call, so one that leaves the screen and returns is reported again.
    /// </summary>
    Dictionary<Component, string> _Shown = new Dictionary<Component, string>();
    Dictionary<DialogController, string> _Open = new Dictionary<DialogController, string>();
    /// <summary>
    /// Last activeSelf per scene object; an object absent here is not reported as shown or hidden
    /// on the call that first sees it.
    /// </summary>
    Dictionary<GameObject, bool> _Active = new Dictionary<GameObject, bool>();

    public bool Quit { get { return PlayerLoop.QuitRequested; } }

    // A fresh run: loads "Boot", which loads "Game"; runs until the game has started.
    public IList<string> Start()
    {
        PlayerLoop.Reset();
        SceneManager.LoadScene("Boot");
        // Boot loads Game during these frames; the cap of 100 frames ends the loop even if that
        // never happens.
        for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != "Game"; i++)
        {
            PlayerLoop.Frame();
        }
        // The flags are taken before the extra frame, so anything the first game frame shows or
        // hides appears in the returned lines.
        _Active = SceneObjects().ToDictionary(o => o.Value, o => o.Value.activeSelf);
        PlayerLoop.Frame();
        return Changes(null);
    }

    public IList<string> Execute(string line)
    {
        // At most two parts, so an argument may itself contain spaces.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return new List<string>();
        }
        // With no argument, wait and key throw on the null, and the catch turns that into a "!"
        // line.
        string rest = words.Length > 1 ? words[1].Trim() : null;
        List<string> output = new List<string>();
        try
        {
            switch (words[0])
            {
                case "wait":
                    PlayerLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // This Enum.Parse overload is case-sensitive, so the name must match a KeyCode
                    // member exactly, e.g. "key Escape".
                    Input.SimulateKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    PlayerLoop.Frame();
                    break;
                case "rightclick":
                    // Only handlers on the found object itself get the click, not those on its
                    // children.
                    foreach (IPointerClickHandler h in Own<IPointerClickHandler>(Find(rest)))
                    {
                        h.OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Right });
                    }
                    PlayerLoop.Frame();
                    break;
                case "pause":
                case "resume":
                    PlayerLoop.Pause(words[0] == "pause");
                    break;
                case "show":
                    // Returns at once with every active text under the object, or everywhere, and
                    // skips the dialog and show/hide diff.
                    return Changes(rest == null ? null : Find(rest).transform, true);
                default:
                    // A refused press returns just the reason: no frame runs and no changes are
                    // reported.
                    string refused = Press(words[0], rest);
                    if (refused != null)
                    {
                        return new List<string> { "! " + refused };
                    }
                    PlayerLoop.Frame();
                    break;
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown by a method called through MethodInfo.Invoke arrive wrapped; the
            // inner one carries the real type and message.
            if (e is TargetInvocationException)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e);
            output.Add("! " + e.GetType().Name + ": " + e.Message);
        }
        // Runs after a failure too, so whatever a command changed before throwing is still
        // reported.
        output.AddRange(Changes(null));
        return output;
    }

    // Object.Method [int]: what a button's onClick does; the reason when no shown button would make the click.
    string Press(string target, string arg)
    {
        // The split is at the last dot, so "A.B.Method" looks for an object labelled "A.B".
        int dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            throw new ArgumentException("unknown command " + target);
        }
        string method = target.Substring(dot + 1);
        object[] args = arg == null ? new object[0] : new object[] { int.Parse(arg) };
        foreach (MonoBehaviour mb in Own<MonoBehaviour>(Find(target.Substring(0, dot))))
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] ps = m.GetParameters();
                // Parameters beyond the given ones must begin with an optional one, and C# puts
                // optional parameters last. The first match returns, so later overloads and
                // behaviours are never tried.
                if (m.Name != method || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional))
                {
                    continue;
                }
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    // The int argument is converted to the parameter's type and missing ones take
                    // their declared defaults, since Invoke needs a value for every parameter.
                    values[i] = i < args.Length ? Convert.ChangeType(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
                }
                string refused = Refused(mb, method, args);
                if (refused == null)
                {
                    m.Invoke(mb, values);
                }
                return refused;
            }
        }
        throw new ArgumentException("no method " + target);
    }

    // A click comes through the button the scene wires to the method (the element named by the argument in an array),
    // else through the script's own object; only while it is shown and interactable.
    string Refused(MonoBehaviour mb, string method, object[] args)
    {
        GameObject go = mb.gameObject;
        string button;
        // Without a Scenes.Buttons entry the script's own object stands for the button.
        if (Scenes.Buttons.TryGetValue(mb.GetType().Name + "." + method, out button))
        {
            FieldInfo f = mb.GetType().GetField(button);
            // A field of that name on the script wins; otherwise Find resolves the name, as it
            // does for DebugButton.
            object o = f == null ? Find(button) : f.GetValue(mb);
            // For array fields the press argument is the index, e.g.
            // CardGameController.CardPressed 2 checks Cards[2].
            o = o is Array ? ((Array)o).GetValue((int)args[0]) : o;
            go = o as GameObject ?? ((Component)o).gameObject;
        }
        Selectable s = go.GetComponent<Selectable>();
        if (!go.activeInHierarchy || (s != null && !s.interactable))
        {
            // The label comes from the full walk because the object may be inactive; an active
            // object fails only when its Selectable is not interactable.
            return Objects(null, false).First(o => o.Value == go).Key + (go.activeInHierarchy ? " is switched off" : " is hidden");
        }
        return null;
    }

    static IEnumerable<T> Own<T>(GameObject go)
    {
        // The inactive flag lets an inactive object still yield its own components; the filter
        // drops those of its children.
        return go.GetComponentsInChildren<T>(true).Where(c => ((Component)(object)c).gameObject == go);
    }

    // The object of that name or label, else the one holding a script of that name (as onClick names it);
    // active objects first.
    GameObject Find(string name)
    {
        // An exact script name reaches the object carrying that script, e.g. GameController.
        Type script = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        // Active objects are tried first, so a visible object wins over a hidden one of the same
        // name.
        foreach (KeyValuePair<string, GameObject> o in Objects(null, true).Concat(Objects(null, false)))
        {
            if (o.Key == name || o.Value.name == name || (script != null && o.Value.GetComponent(script) != null))
            {
                return o.Value;
            }
        }
        throw new ArgumentException("no object " + name);
    }

    // Objects in hierarchy order with their labels: the path below the root, instantiated rows as Prefab#n.
    static List<KeyValuePair<string, GameObject>> Objects(Transform top, bool active)
    {
        List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
        // Shared by all roots, so the n in Prefab#n counts across the whole walk.
        Dictionary<string, int> clones = new Dictionary<string, int>();
        foreach (GameObject root in PlayerLoop.Roots)
        {
            Walk(root.transform, null, top == null || top == root.transform, top, active, clones, list);
        }
        return list;
    }

    static void Walk(Transform t, string parent, bool inside, Transform top, bool active, Dictionary<string, int> clones, List<KeyValuePair<string, GameObject>> list)
    {
        // An inactive object cuts off its whole subtree here, so in an active walk clone numbers
        // count only the rows reached and can differ from the full walk.
        if (active && !t.gameObject.activeSelf)
        {
            return;
        }
        string label = parent == null ? t.name : parent + "/" + t.name;
        if (t.name.EndsWith("(Clone)"))
        {
            // Seven is the length of "(Clone)"; the third "Row(Clone)" met becomes Row#2 and its
            // children Row#2/Child.
            string prefab = t.name.Substring(0, t.name.Length - 7);
            int n;
            clones.TryGetValue(prefab, out n);
            clones[prefab] = n + 1;
            label = prefab + "#" + n;
        }
        inside = inside || t == top;
        if (inside)
        {
            list.Add(new KeyValuePair<string, GameObject>(label, t.gameObject));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            // Children of a root get no parent label, so labels leave out the root: its child is
            // "Panel" and the grandchild "Panel/Title".
            Walk(t.GetChild(i), t.parent == null ? null : label, inside, top, active, clones, list);
        }
    }

    // The objects of the scene, not the rows instantiated in it.
    static IEnumerable<KeyValuePair<string, GameObject>> SceneObjects()
    {
        // Clone rows and everything below them carry # in their label.
        return Objects(null, false).Where(o => !o.Key.Contains("#"));
    }

    // Dialogs opened or closed, scene objects shown or hidden, and each active text or picture that changed or
    // appeared since it was last shown.
    IList<string> Changes(Transform top, bool all = false)
    {
        List<string> output = new List<string>();
        List<KeyValuePair<string, GameObject>> objects = Objects(top, true);
        // In show mode _Shown is updated in place and keeps entries outside top; otherwise it is
        // rebuilt from this walk alone.
        Dictionary<Component, string> shown = !all ? new Dictionary<Component, string>() : _Shown;
        if (!all)
        {
            Dictionary<DialogController, string> open = new Dictionary<DialogController, string>();
            foreach (KeyValuePair<string, GameObject> o in objects)
            {
                DialogController d = o.Value.GetComponent<DialogController>();
                if (d != null)
                {
                    open[d] = o.Key;
                }
            }
            // Closed dialogs are listed before opened ones.
            foreach (KeyValuePair<DialogController, string> d in _Open)
            {
                if (!open.ContainsKey(d.Key))
                {
                    output.Add(d.Value + " closed");
                }
            }
            foreach (KeyValuePair<DialogController, string> d in open)
            {
                if (!_Open.ContainsKey(d.Key))
                {
                    output.Add(d.Value + " opened");
                }
            }
            _Open = open;
            Dictionary<GameObject, bool> active = new Dictionary<GameObject, bool>();
            foreach (KeyValuePair<string, GameObject> o in SceneObjects())
            {
                bool was;
                Transform parent = o.Value.transform.parent;
                // Dialogs get their own lines, and a flip under a hidden parent cannot be seen, so
                // both are skipped.
                if (_Active.TryGetValue(o.Value, out was) && was != o.Value.activeSelf && o.Value.GetComponent<DialogController>() == null
                    && (parent == null || parent.gameObject.activeInHierarchy))
                {
                    output.Add(o.Key + (was ? " hidden" : " shown"));
                }
                active[o.Value] = o.Value.activeSelf;
            }
            _Active = active;
        }
        foreach (KeyValuePair<string, GameObject> o in objects)
        {
            // Pictures are left out of show output; a missing sprite counts as empty.
            Image image = all ? null : o.Value.GetComponent<Image>();
            foreach (Component c in new Component[] { o.Value.GetComponent<TextMeshProUGUI>(), image })
            {
                string last;
                if (c == null)
                {
                    continue;
                }
                string now = c == image ? (image.sprite == null ? "" : image.sprite.name ?? "") : ((TextMeshProUGUI)c).text;
                // A component seen before is reported when its value changed, a new one only when
                // it is non-empty.
                if (all || (_Shown.TryGetValue(c, out last) ? last != now : now != ""))
                {
                    // \r\n is replaced first so it gives one separator, not two.
                    output.Add("[" + o.Key + "] " + now.Replace("\r\n", " | ").Replace("\n", " | "));
                }
                shown[c] = now;
            }
        }
        _Shown = shown;
        return output;
    }
}
