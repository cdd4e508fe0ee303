using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

// The player's part: starts the game, delivers one command a line and tells what the screen shows afterwards.
public class Player
{
    Dictionary<TextMeshProUGUI, string> _Shown = new Dictionary<TextMeshProUGUI, string>();
    Dictionary<DialogController, string> _Open = new Dictionary<DialogController, string>();

    public bool Quit { get { return PlayerLoop.QuitRequested; } }

    // A fresh run: loads "Boot", which loads "Game"; runs until the game has started.
    public IList<string> Start()
    {
        PlayerLoop.Reset();
        SceneManager.LoadScene("Boot");
        for (int i = 0; i < 100 && SceneManager.GetActiveScene().name != "Game"; i++)
        {
            PlayerLoop.Frame();
        }
        PlayerLoop.Frame();
        return Changes(null);
    }

    public IList<string> Execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return new List<string>();
        }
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
                    Input.SimulateKeyUp((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                    PlayerLoop.Frame();
                    break;
                case "rightclick":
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
                    return Changes(rest == null ? null : Find(rest).transform, true);
                default:
                    Press(words[0], rest);
                    PlayerLoop.Frame();
                    break;
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e);
            output.Add("! " + e.GetType().Name + ": " + e.Message);
        }
        output.AddRange(Changes(null));
        return output;
    }

    // Object.Method [int]: what a button's onClick does.
    void Press(string target, string arg)
    {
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
                if (m.Name != method || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional))
                {
                    continue;
                }
                object[] values = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    values[i] = i < args.Length ? Convert.ChangeType(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
                }
                m.Invoke(mb, values);
                return;
            }
        }
        throw new ArgumentException("no method " + target);
    }

    static IEnumerable<T> Own<T>(GameObject go)
    {
        return go.GetComponentsInChildren<T>(true).Where(c => ((Component)(object)c).gameObject == go);
    }

    // The object of that name or label, else the one holding a script of that name (as onClick names it);
    // active objects first, as a button may call a hidden one.
    GameObject Find(string name)
    {
        Type script = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
        foreach (KeyValuePair<string, GameObject> o in Objects(null, true).Concat(Objects(null, false)))
        {
            if (o.Key == name || o.Value.name == name || (script != null && o.Value.activeInHierarchy && o.Value.GetComponent(script) != null))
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
        Dictionary<string, int> clones = new Dictionary<string, int>();
        foreach (GameObject root in PlayerLoop.Roots)
        {
            Walk(root.transform, null, top == null || top == root.transform, top, active, clones, list);
        }
        return list;
    }

    static void Walk(Transform t, string parent, bool inside, Transform top, bool active, Dictionary<string, int> clones, List<KeyValuePair<string, GameObject>> list)
    {
        if (active && !t.gameObject.activeSelf)
        {
            return;
        }
        string label = parent == null ? t.name : parent + "/" + t.name;
        if (t.name.EndsWith("(Clone)"))
        {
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
            Walk(t.GetChild(i), t.parent == null ? null : label, inside, top, active, clones, list);
        }
    }

    // Dialogs opened or closed, and each active text that changed or appeared since it was last shown.
    IList<string> Changes(Transform top, bool all = false)
    {
        List<string> output = new List<string>();
        List<KeyValuePair<string, GameObject>> objects = Objects(top, true);
        Dictionary<TextMeshProUGUI, string> shown = !all ? new Dictionary<TextMeshProUGUI, string>() : _Shown;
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
        }
        foreach (KeyValuePair<string, GameObject> o in objects)
        {
            TextMeshProUGUI text = o.Value.GetComponent<TextMeshProUGUI>();
            string last;
            if (text == null)
            {
                continue;
            }
            if (all || (_Shown.TryGetValue(text, out last) ? last != text.text : text.text != ""))
            {
                output.Add("[" + o.Key + "] " + text.text.Replace("\r\n", " | ").Replace("\n", " | "));
            }
            shown[text] = text.text;
        }
        _Shown = shown;
        return output;
    }
}
