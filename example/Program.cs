// The start: reads commands from standard input, one a line, and does the engine's part for them.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Both float.Parse and the look output use the current culture. Fixing it to invariant
        // makes "1.5" parse and print with a point on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Start();
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    /// <summary>One command: wait N, walk X Y N, press B, click NAME, type NAME TEXT, look.</summary>
    public static void Run(string line)
    {
        // The line is cut into at most three words, so in "type Input two words" the text "two
        // words" stays whole as words[2]. A blank line gives no words, so FirstOrDefault gives
        // null and the default case prints the help.
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "walk":
                // walk needs four words, and the three-word split would leave N joined to Y, so
                // the line is split again with no limit.
                var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // The axes stay set for all N frames and are then zeroed. So "walk 1 0 30" holds
                // right for 30 frames, half a second at a deltaTime of 1/60, and then stops.
                Engine.Walk(float.Parse(w[1]), float.Parse(w[2]));
                Frames(int.Parse(w[3]));
                Engine.Walk(0, 0);
                break;
            case "press":
                Engine.Press(words[1]);
                // The press lasts one frame, because Engine.Frame clears pressed buttons at its
                // end.
                Engine.Frame();
                break;
            case "click":
                // If On found nothing, it has already told the player, and the null-conditional
                // skips the click. A frame still runs.
                On<Button>(words[1], "click")?.onClick.Invoke();
                Engine.Frame();
                break;
            case "type":
                var field = On<TMP_InputField>(words[1], "type into");
                // With no text or no field, the loop runs over an empty string and types nothing.
                // Otherwise each character goes to the field in order.
                foreach (var ch in words.Length > 2 && field != null ? words[2] : "")
                    field.Type(ch);
                Engine.Frame();
                break;
            case "look":
                Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
                // Only objects active in their hierarchy are listed, in the order they were made.
                // So children of an inactive panel are left out.
                foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
                {
                    var p = g.transform.position;
                    var z = p.z != 0 ? $", {p.z:0.##}" : "";
                    // eulerAngles keeps angles in 0 to 360, so a turn of -90 degrees prints as
                    // 270°.
                    Console.WriteLine($"  {g.name} ({p.x:0.##}, {p.y:0.##}{z}) {g.transform.rotation.eulerAngles.z:0.#}°" + string.Concat(g.components.Select(Show)));
                }
                break;
            default:
                Console.WriteLine("commands: wait N, walk X Y N, press B, click NAME, type NAME TEXT, look");
                break;
        }
    }

    /// <summary>The component on the active object of that name, or null with a word to the player.</summary>
    static T On<T>(string name, string what) where T : Component
    {
        // GameObject.Find sees only active objects and returns the first one made. Of two objects
        // with one name, the older one is used.
        var c = GameObject.Find(name)?.GetComponent<T>();
        if (c == null)
            Console.WriteLine($"nothing to {what}: {name}");
        return c;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame();
    }

    /// <summary>What a player would see of a component.</summary>
    static string Show(Component c) => c switch
    {
        SpriteRenderer r when !r.enabled => " sprite off",
        SpriteRenderer r => $" sprite={r.sprite?.name} alpha={r.color.a:0.##} order={r.sortingOrder}" + Show(r.shared),
        MeshRenderer r => " mesh" + Show(r.shared),
        Image i => $" image={i.sprite?.name}",
        TextMeshProUGUI t => $" text=\"{t.text?.Replace("\n", "\\n")}\"",
        TMP_InputField f => $" input=\"{f.text}\"",
        Tilemap m => $" tiles={m.tiles.Count}",
        Camera cam => cam.orthographic ? " orthographic" : " perspective",
        Animator a => a.enabled ? $" animator={a.state}" : " animator off",
        PostProcessVolume v when v.profile.TryGetSettings(out ColorGrading g) =>
            $" filter=({g.colorFilter.value.r:0.##}, {g.colorFilter.value.g:0.##}, {g.colorFilter.value.b:0.##}) temperature={g.temperature.value:0.##}",
        _ => "",
    };

    /// <summary>
    /// A property never set reads 0, because GetFloat defaults a missing key. The offset keeps
    /// three decimals and the other values two.
    /// </summary>
    static string Show(Material m) => m == null ? "" : $" material={m.name} offset=({m.mainTextureOffset.x:0.###}, {m.mainTextureOffset.y:0.###}) _Level={m.GetFloat("_Level"):0.##}";
}
