// The start: builds the scene, runs the player loop, and reads one command a line on standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length in seconds of each engine frame the driver runs; wait turns its seconds into a count
    /// of these frames.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// Echoes each input line after "&gt; " so the output shows which command produced it. It stops
    /// when Run returns false; at end of input it runs quit itself.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Run(line)) return;
        }
        Run("quit");
    }

    /// <summary>Builds the scene and runs frames until the saved world has loaded.</summary>
    public static void Start()
    {
        Scene.Build();
        // At most 10 frames, one simulated second, are spent waiting for LoadedWorldData; if it is
        // still false then, Start returns anyway.
        for (int i = 0; i < 10 && !GameDataManager.Instance.LoadedWorldData; i++) Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command, then one frame; false once the program ends.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless, and a blank line returns
        // true without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                // Missing object or method words throw IndexOutOfRangeException, which is caught
                // below; any further words become the method's arguments.
                case "tap": Tap(words[1], words[2], words.Skip(3).ToArray()); break;
                case "wait":
                    // For example, "wait 1" gives 1 / 0.1 = 10 frames here, plus the one frame
                    // every command runs at the end, 11 in all.
                    for (int i = 0; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime); i++) Engine.Frame(FrameTime);
                    break;
                case "pause": Engine.ApplicationPause(true); break;
                case "resume": Engine.ApplicationPause(false); break;
                case "quit": Engine.ApplicationQuit(); return false;
                case "show": Show(); break;
                case "inspect": Inspect(Find(words[1])); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is OverflowException || e is InvalidCastException)
        {
            // These come from bad input such as missing words, unparseable numbers or unknown
            // names; the message is printed and the frame still runs.
            Console.WriteLine(e.Message);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside a method called by Tap arrive wrapped like this; words 1
            // and 2 are then the tapped object and method.
            Console.WriteLine($"{words[1]} {words[2]} failed: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
        }
        // Every command past the blank check, failed or not, advances one frame, so coroutines
        // started by tap and Update methods get to run.
        Engine.Frame(FrameTime);
        return true;
    }

    /// <summary>
    /// When several objects share the name, an object active in the hierarchy wins; OrderBy is
    /// stable, so ties keep Engine.Objects order.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault()
        ?? throw new ArgumentException("unknown object: " + name);

    /// <summary>Calls a public method on a component of the object, as a button's click would.</summary>
    static void Tap(string objectName, string methodName, string[] args)
    {
        // Components are tried in order, and the first public instance method with this name and
        // argument count is invoked; parameter types are not compared.
        foreach (var component in Find(objectName).GetComponents<Component>())
        {
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) continue;
            var parameters = method.GetParameters();
            var values = args.Select((arg, i) => Convert(arg, parameters[i].ParameterType)).ToArray();
            var result = method.Invoke(component, values);
            // A returned IEnumerator is started as a coroutine on the component, so its steps run
            // over the following frames.
            if (result is IEnumerator routine) ((MonoBehaviour)component).StartCoroutine(routine);
            return;
        }
        throw new ArgumentException($"unknown method: {objectName} {methodName} with {args.Length} arguments");
    }

    /// <summary>A component argument is the name of an object of the scene, a Sprite the index of a
    /// floatie of the loaded world.</summary>
    static object Convert(string value, Type type) =>
        type.IsEnum ? Enum.Parse(type, value)
        : typeof(Component).IsAssignableFrom(type) ? Find(value).GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType)
        : type == typeof(Sprite) ? GameDataManager.Instance.CurrentWorldAssetReferences.FloatiesAssets.GetFloatDefaultSprite(int.Parse(value, CultureInfo.InvariantCulture))
        : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

    /// <summary>Prints each screen on the menu stack and the home UI, then the balances.</summary>
    static void Show()
    {
        // Screens print in the order of the screens list, not in their order on the menu stack.
        foreach (var screen in MenuController.instance.screens.Where(s => MenuController.instance.IsScreenShowingById(s.ScreenId)))
            Print(screen.gameObject, 0);
        Print(GameObject.Find("HomePageUI"), 0);
        Console.WriteLine($"coins: {GameDataManager.Instance.GetWorldSavedData().Coins}, gems: {GameDataManager.Instance.Diamonds}");
    }

    /// <summary>
    /// Indents two spaces per level and appends the state of each Text, Image and Button, marking
    /// the disabled ones.
    /// </summary>
    static void Print(GameObject gameObject, int depth)
    {
        var line = new string(' ', depth * 2) + gameObject.name;
        foreach (var component in gameObject.GetComponents<Behaviour>())
        {
            if (component is Text text) line += $" text=\"{text.text}\"";
            if (component is Image image) line += " sprite=" + (image.sprite?.name ?? "none");
            if (component is Button button) line += " interactable=" + button.interactable;
            if ((component is Text || component is Image || component is Button) && !component.enabled) line += " (" + component.GetType().Name + " disabled)";
        }
        Console.WriteLine(line);
        // Children come from a scan of Engine.Objects by parent; inactive children and their whole
        // subtrees are left out.
        foreach (var child in Engine.Objects.Where(o => o.transform.parent == gameObject.transform && o.activeSelf))
            Print(child, depth + 1);
    }

    /// <summary>
    /// Lists each component except Transform with its public instance fields and non-indexed
    /// properties, skipping members declared in the UnityEngine namespace itself.
    /// </summary>
    static void Inspect(GameObject gameObject)
    {
        foreach (var component in gameObject.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine(component.GetType().Name);
            var members = component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0) && m.DeclaringType.Namespace != "UnityEngine");
            foreach (var member in members)
            {
                object value;
                // A getter that throws prints its exception type in parentheses, unwrapped from
                // TargetInvocationException, instead of stopping the listing.
                try { value = member is FieldInfo f ? f.GetValue(component) : ((PropertyInfo)member).GetValue(component); }
                catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
                Console.WriteLine($"  {member.Name} = {Format(value)}");
            }
        }
    }

    /// <summary>
    /// Unity objects print by name and other enumerables, except strings, as bracketed lists.
    /// Global-namespace classes of the game's assembly print as their public fields in braces, each
    /// formatted the same way; anything else uses ToString or "null".
    /// </summary>
    static string Format(object value) =>
        value is UnityEngine.Object o ? o.name
        : value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]"
        : value != null && value.GetType().Namespace == null && value.GetType().IsClass && value.GetType().Assembly == typeof(MenuScreen).Assembly
            ? "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}"
        : value?.ToString() ?? "null";
}
