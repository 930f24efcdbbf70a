// The console in place of the screen and the touch: click, toggle, type, slide and show.
// PATH starts at a root object (a scene's root is named after it); name#N picks the N-th sibling of that name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PlayerConsole
{
    /// <summary>
    /// Splits the line on spaces, so runs of spaces collapse and typed text loses its original
    /// spacing. An empty line returns "". Every command other than show goes through the path
    /// search below and returns one line ending in a newline.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string command = words[0];
        string[] rest = words.Skip(1).ToArray();
        if (command == "show" && rest.Length == 0) return Show(null);
        // Unlike other commands, show does not check activeInHierarchy. If the object's own active
        // flag is off, it prints nothing, because Show skips it.
        if (command == "show") return Find(string.Join(" ", rest)) is GameObject start ? Show(start) : "no such object: " + string.Join(" ", rest) + "\n";

        // The longest run of words that names an object is the path; what follows is the argument.
        for (int n = rest.Length; n > 0; n--)
        {
            // Tries the longest prefix first. For "type Login/Name Ann Lee" it tests "Login/Name
            // Ann Lee", then "Login/Name Ann", then "Login/Name"; that one matches and leaves "Ann
            // Lee" as the argument.
            string path = string.Join(" ", rest.Take(n));
            GameObject go = Find(path);
            if (go == null) continue;
            // The first matching path decides. If that object is inactive, the command stops here
            // instead of trying shorter paths.
            if (!go.activeInHierarchy) return "inactive: " + path + "\n";
            return Act(command, go, string.Join(" ", rest.Skip(n))) + "\n";
        }
        return "no such object: " + string.Join(" ", rest) + "\n";
    }

    private static string Act(string command, GameObject go, string argument)
    {
        switch (command)
        {
            case "click":
                // Only the first component of each kind counts. A Button wins over an
                // EventTrigger, which wins over a Toggle, so an object with both a Button and a
                // Toggle is clicked without flipping the toggle.
                Button button = go.transform.GetComponents<Button>().FirstOrDefault();
                EventTrigger trigger = go.transform.GetComponents<EventTrigger>().FirstOrDefault();
                Toggle toggle = go.transform.GetComponents<Toggle>().FirstOrDefault();
                if (button != null) button.onClick.Invoke();
                else if (trigger != null)
                    foreach (EventTrigger.Entry e in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerClick).ToList())
                        e.callback.Invoke(new BaseEventData());
                else if (toggle != null) toggle.isOn = !toggle.isOn;
                else return "nothing to click on " + go.name;
                return "clicked " + go.name;
            case "toggle":
                Toggle t = go.transform.GetComponents<Toggle>().FirstOrDefault();
                // The argument must be exactly "on" or "off", in lowercase.
                if (t == null || (argument != "on" && argument != "off")) return "usage: toggle PATH on|off";
                t.isOn = argument == "on";
                return go.name + " " + argument;
            case "type":
                InputField input = go.transform.GetComponents<InputField>().FirstOrDefault();
                if (input == null) return "no InputField on " + go.name;
                // Replaces the whole field content; an empty argument clears it.
                input.text = argument;
                return "typed into " + go.name;
            case "slide":
                Slider slider = go.transform.GetComponents<Slider>().FirstOrDefault();
                // Parses with the invariant culture, so the decimal separator is always '.', as in
                // 0.5.
                if (slider == null || !float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float v)) return "usage: slide PATH NUMBER";
                slider.value = v;
                // Reports the slider's value after assignment. This can differ from the input when
                // the slider clamps it to its range or rounds it to whole numbers.
                return go.name + " " + slider.value.ToString(CultureInfo.InvariantCulture);
            default:
                return "commands: click PATH, toggle PATH on|off, type PATH TEXT, slide PATH NUMBER, show [PATH], quit";
        }
    }

    /// <summary>
    /// Walks the path one '/'-separated part at a time, starting from EngineLoop.Roots and
    /// descending into the chosen object's children. A #N suffix picks the N-th sibling with that
    /// name, counting from 0, so "Panel#1" is the second Panel. Without a suffix, the first match
    /// is used. Returns null when a part has no match or N is too large.
    /// </summary>
    public static GameObject Find(string path)
    {
        List<GameObject> level = EngineLoop.Roots.ToList();
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            int hash = part.LastIndexOf('#');
            int index = 0;
            string name = part;
            // hash > 0 keeps a name that starts with '#' whole. A non-numeric suffix, as in "a#b",
            // stays part of the name, and the failed TryParse leaves index at 0.
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) name = part.Substring(0, hash);
            List<GameObject> matches = level.Where(g => g.name == name).ToList();
            if (index >= matches.Count) return null;
            found = matches[index];
            level = Children(found);
        }
        return found;
    }

    private static List<GameObject> Children(GameObject go)
    {
        return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();
    }

    /// <summary>
    /// With no start, lists every root and labels repeated names with #N. With a start, its own
    /// name is the label and no #N is added.
    /// </summary>
    private static string Show(GameObject start)
    {
        var sb = new StringBuilder();
        if (start != null) Show(start, start.name, 0, sb);
        else Label(EngineLoop.Roots.ToList(), 0, sb);
        return sb.ToString();
    }

    private static void Label(List<GameObject> siblings, int depth, StringBuilder sb)
    {
        foreach (GameObject g in siblings)
        {
            // Counts same-named siblings, inactive ones included, in child order, just as Find
            // does. A printed label can therefore be typed back as a path part even when hidden
            // siblings are skipped.
            List<GameObject> same = siblings.Where(s => s.name == g.name).ToList();
            Show(g, same.Count > 1 ? g.name + "#" + same.IndexOf(g) : g.name, depth, sb);
        }
    }

    private static void Show(GameObject go, string label, int depth, StringBuilder sb)
    {
        // An object whose own active flag is off is left out together with its whole subtree.
        if (!go.activeSelf) return;
        sb.Append(new string(' ', depth * 2)).Append(label);
        Transform t = go.transform;
        foreach (Text x in t.GetComponents<Text>()) sb.Append("  Text \"").Append(x.text).Append('"');
        foreach (InputField x in t.GetComponents<InputField>()) sb.Append("  InputField \"").Append(x.text).Append('"');
        foreach (Toggle x in t.GetComponents<Toggle>()) sb.Append("  Toggle ").Append(x.isOn ? "on" : "off");
        foreach (Slider x in t.GetComponents<Slider>()) sb.Append(FormattableString.Invariant($"  Slider {x.value} ({x.minValue}–{x.maxValue})"));
        foreach (Image x in t.GetComponents<Image>())
        {
            Sprite s = x.overrideSprite ?? x.sprite;
            if (s != null) sb.Append("  Image ").Append(s.name);
            // The fill is printed only when it is strictly between 0 and 1, with two decimals, for
            // example 0.25.
            if (x.fillAmount > 0 && x.fillAmount < 1) sb.Append(FormattableString.Invariant($"  Image fill {x.fillAmount:0.00}"));
        }
        if (t.GetComponents<Button>().Length > 0) sb.Append("  Button");
        if (t.GetComponents<EventTrigger>().Length > 0) sb.Append("  EventTrigger");
        sb.Append('\n');
        // Recurses into the children one level deeper, indenting two spaces per level.
        Label(Children(go), depth + 1, sb);
    }
}
