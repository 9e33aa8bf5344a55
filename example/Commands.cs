/*
 * Reads one typed command line at a time and runs it against the scene that EngineHost holds,
 * moving the engine forward only through EngineHost.Frame in steps of 0.02 s. Execute splits the
 * line on spaces and dispatches on the first word. tap, call and show search the hierarchy through
 * All, which yields every object in tree order with its depth. Actions that touch scene scripts go
 * through EngineHost.Run. key and gui first put state into EngineHost and then run one frame so
 * the engine can use it. RealTime is static state that only Wait reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands: tap NAME, key KEY, gui LABEL, wait SECONDS,
/// call OBJECT METHOD [ARG...], show.
/// </summary>
public static class Commands
{
    /// <summary>When false (the tests), wait runs its frames without sleeping.</summary>
    public static bool RealTime = true;

    public static void Execute(string line)
    {
        // RemoveEmptyEntries makes runs of spaces count as one separator. A blank line gives no
        // words at all, so it lands in the empty case and does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // The arguments are joined again with single spaces. For example, "tap  Play   Now" gives
        // the name "Play Now".
        string rest = string.Join(" ", words.Skip(1));
        KeyCode key;
        float seconds;
        // An empty word array maps to the empty string, so words[0] is read only when at least one
        // word exists.
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "":
                break;
            case "tap":
                Tap(rest);
                break;
            case "key":
                // TryParse ignores case, so "space" finds Space. It also accepts a plain number
                // such as "9999", and IsDefined turns away any value that is not a member of
                // KeyCode.
                if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                {
                    Console.WriteLine("no such key: " + rest);
                    break;
                }
                EngineHost.PressKey(key);
                // One frame has to run after the press for the engine to see the key during its
                // update.
                Wait(0.02f);
                break;
            case "gui":
                EngineHost.GuiClick = rest;
                Wait(0.02f);
                // Something in the frame clears GuiClick when an IMGUI button takes the click. A
                // value still set after the frame therefore means no button matched, and it is
                // cleared here so the next frame does not reuse it.
                if (EngineHost.GuiClick != null)
                {
                    Console.WriteLine("no IMGUI button labelled " + rest);
                    EngineHost.GuiClick = null;
                }
                break;
            case "wait":
                // The invariant culture makes '.' the decimal separator whatever the machine's
                // locale is.
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("wait takes seconds, for example: wait 1.5");
                    break;
                }
                Wait(seconds);
                break;
            case "call":
                // Call gets the separate words rather than rest, because it must try each possible
                // boundary between the object name and the method name.
                Call(words.Skip(1).ToArray());
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command " + words[0] + "; commands: tap, key, gui, wait, call, show");
                break;
        }
    }

    /// <summary>Runs frames of 0.02 s for that long, in real time unless RealTime is off.</summary>
    public static void Wait(float seconds)
    {
        // Frame i is due at i × 20 ms on this one stopwatch. A slow frame is not added to the
        // schedule, and the frames that follow sleep less until they are back on it.
        Stopwatch clock = Stopwatch.StartNew();
        // The frame count is seconds / 0.02, rounded, and at least 1. For example, "wait 1.5" runs
        // 75 frames, and "wait 0" or a negative time runs a single frame.
        for (int i = 1; i <= Math.Max(1, (int)Math.Round(seconds / 0.02f)); i++)
        {
            EngineHost.Frame(0.02f);
            if (RealTime && clock.ElapsedMilliseconds < i * 20)
            {
                Thread.Sleep(i * 20 - (int)clock.ElapsedMilliseconds);
            }
        }
    }

    /// <summary>Every object of the scene, active or not, with its depth.</summary>
    public static IEnumerable<KeyValuePair<GameObject, int>> All()
    {
        // The roots are pushed in reverse, and so are each object's children, so the walk pops
        // them in their real order. The result is a pre-order, depth-first list with roots at
        // depth 0. Inactive objects are included, because the walk follows transforms and not
        // activity.
        Stack<KeyValuePair<GameObject, int>> stack = new Stack<KeyValuePair<GameObject, int>>(EngineHost.Roots.Reverse().Select(g => new KeyValuePair<GameObject, int>(g, 0)));
        while (stack.Count > 0)
        {
            KeyValuePair<GameObject, int> item = stack.Pop();
            yield return item;
            foreach (Transform child in item.Key.transform.Cast<Transform>().Reverse())
            {
                stack.Push(new KeyValuePair<GameObject, int>(child.gameObject, item.Value + 1));
            }
        }
    }

    /// <summary>The object named so, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // OrderBy is a stable sort. The result is therefore the first active match in tree order,
        // or the first inactive match only when no active one exists, or null when the name is not
        // found.
        return All().Select(p => p.Key).Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
    }

    private static void Tap(string name)
    {
        // Only active objects with exactly this name are tried. An object that has neither a
        // usable Button nor a Toggle is passed over, and the search goes on to the next one.
        foreach (GameObject g in All().Select(p => p.Key).Where(g => g.name == name && g.activeInHierarchy))
        {
            Button button = g.GetComponent<Button>();
            Toggle toggle = g.GetComponent<Toggle>();
            // A Button that is interactable and enabled wins over a Toggle on the same object.
            if (button != null && button.interactable && button.enabled)
            {
                EngineHost.Run(() => button.onClick.Invoke());
                return;
            }
            if (toggle != null && toggle.enabled)
            {
                EngineHost.Run(() => toggle.isOn = !toggle.isOn);
                return;
            }
        }
        Console.WriteLine("nothing to tap named " + name);
    }

    /// <summary>
    /// Calls a method, private too, on a component of the object, or on the Resources asset at
    /// that path, with the arguments converted to its parameters; an object's name stands for the
    /// object or its component.
    /// </summary>
    private static void Call(string[] words)
    {
        // The longest object name is tried first. For "call Main Camera Foo 3", split 3 looks for
        // method "3" on "Main Camera Foo", then split 2 looks for "Foo" on "Main Camera" with the
        // argument "3". With fewer than two words the loop does not run and only the usage line
        // prints.
        for (int split = words.Length - 1; split >= 1; split--)
        {
            string name = string.Join(" ", words.Take(split));
            string[] args = words.Skip(split + 1).ToArray();
            GameObject g = Find(name);
            // When no object has that name, the name is treated as an asset path. A null asset is
            // filtered out, which leaves no targets at this split.
            IEnumerable<object> targets = g != null ? g.GetComponents<Component>() : new object[] { Asset(name) }.Where(a => a != null);
            foreach (object target in targets)
            {
                // The method must have at least as many parameters as there are arguments, and no
                // more required parameters than there are arguments. Among overloads, the first
                // one that GetMethods returns is used.
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == words[split] && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length);
                if (method != null)
                {
                    EngineHost.Run(() =>
                    {
                        // Parameters that get no argument take their declared default. Conversion
                        // happens inside Run, together with the call itself.
                        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                        object result = method.Invoke(target, values);
                        if (method.ReturnType != typeof(void))
                        {
                            Console.WriteLine("-> " + result);
                        }
                    });
                    return;
                }
            }
        }
        Console.WriteLine("nothing to call: call OBJECT METHOD [ARG...]");
    }

    private static object Asset(string path)
    {
        // The asset's type is found by matching the last segment of the path against a
        // CreateAssetMenu fileName in LevelList's assembly. For example, "Data/Levels" looks for
        // fileName "Levels".
        Type type = typeof(LevelList).Assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<CreateAssetMenuAttribute>() != null
            && t.GetCustomAttribute<CreateAssetMenuAttribute>().fileName == path.Split('/').Last());
        return type == null ? null : Resources.Load(path, type);
    }

    private static object Convert(string value, Type type)
    {
        if (type.IsEnum)
        {
            // Enum names are matched without regard to case.
            return Enum.Parse(type, value, true);
        }
        if (type == typeof(GameObject))
        {
            return Find(value);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(value).GetComponent(type);
        }
        // Any other type goes through ChangeType with the invariant culture. For example, "1.5"
        // becomes a float and "true" becomes a bool.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Each active object, indented, with its text, sprite, button or toggle state and last
    /// animator trigger; then the IMGUI buttons and labels of the last frame.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        int hiddenDepth = int.MaxValue;
        foreach (KeyValuePair<GameObject, int> item in All())
        {
            GameObject g = item.Key;
            // Pre-order keeps a subtree together. Once an inactive object at depth d is found,
            // every deeper item after it belongs to that object and is skipped. The walk shows
            // items again when it comes back to depth d or less, and the line below then resets
            // the marker.
            if (item.Value > hiddenDepth)
            {
                continue;
            }
            hiddenDepth = g.activeSelf ? int.MaxValue : item.Value;
            if (!g.activeSelf)
            {
                continue;
            }
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            Button button = g.GetComponent<Button>();
            Toggle toggle = g.GetComponent<Toggle>();
            Animator animator = g.GetComponent<Animator>();
            screen.Append(new string(' ', 2 * item.Value)).Append(g.name);
            screen.Append(text != null ? " \"" + text.text + "\"" : string.Empty);
            // A sprite with an empty name is shown as "sprite". A disabled Image still lists its
            // sprite, marked hidden.
            screen.Append(image != null && image.sprite != null ? " [" + (string.IsNullOrEmpty(image.sprite.name) ? "sprite" : image.sprite.name) + (image.enabled ? "]" : ", hidden]") : string.Empty);
            screen.Append(button != null ? (button.interactable && button.enabled ? " <tap>" : " <off>") : string.Empty);
            screen.Append(toggle != null ? (toggle.isOn ? " <on>" : " <off>") : string.Empty);
            screen.Append(animator != null && animator.Triggers.Count > 0 ? " (" + animator.Triggers.Last() + ")" : string.Empty);
            screen.AppendLine();
        }
        // GuiDrawn holds the IMGUI buttons and labels from the last frame.
        if (EngineHost.GuiDrawn.Count > 0)
        {
            screen.AppendLine("GUI: " + string.Join(" | ", EngineHost.GuiDrawn));
        }
        return screen.ToString();
    }
}
