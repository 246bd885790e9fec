// The typed commands that stand in for touch and the screen: screen, click, type, select, drag, hold, wait, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    // Runs one command line; answers how many seconds to keep playing before the next one.
    public static float Run(string line, Action quit)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return 0;
        switch (words[0])
        {
            case "screen":
                Screen();
                break;
            case "click" when words.Length > 1:
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "type" when words.Length > 1:
                Type(words[1], words.Length > 2 ? words[2] : "");
                break;
            case "select" when words.Length > 2 && int.TryParse(words[2], out int index):
                Select(words[1], index);
                break;
            case "drag" when words.Length > 2:
                return Drag(words[1], words[2]);
            case "hold" when words.Length > 2 && float.TryParse(words[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float held):
                return Touch(words[1], Vector2.zero, held);
            case "wait" when words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                return seconds;
            case "quit":
                quit();
                break;
            default:
                Console.WriteLine("? commands: screen | click NAME | type NAME TEXT | select NAME INDEX | drag NAME DX DY [SECONDS] | hold NAME SECONDS | wait SECONDS | quit");
                break;
        }
        return 0;
    }

    // A part's path; among same-named siblings (the rows of a list) each after the first carries its
    // index from 0, as "itemPrefab(Clone)[1]".
    public static string PathOf(Transform t)
    {
        if (t.parent == null)
            return t.name;
        int index = 0;
        for (int i = 0; t.parent.GetChild(i) != t; i++)
            if (t.parent.GetChild(i).name == t.name)
                index++;
        return PathOf(t.parent) + "/" + t.name + (index > 0 ? "[" + index + "]" : "");
    }

    // The active component of type T whose object has the name, or whose path (with the rows' indexes) ends with it.
    public static T Find<T>(string name) where T : Component
    {
        return Active<T>().FirstOrDefault(c => c.name == name || (PathOf(c.transform) is string path && (path == name || path.EndsWith("/" + name))));
    }

    static IEnumerable<T> Active<T>() where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    static void Screen()
    {
        Console.WriteLine("-- screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (UITexture t in Active<UITexture>())
            Console.WriteLine("image  " + PathOf(t.transform) + ": " + (t.mainTexture == null ? "(none)" : t.mainTexture.name));
        foreach (Image i in Active<Image>().Where(i => i.enabled && i.sprite != null))
            Console.WriteLine("image  " + PathOf(i.transform) + ": " + i.sprite.name);
        foreach (Text t in Active<Text>().Where(t => t.enabled && t.text.Length > 0))
            Console.WriteLine("text   " + PathOf(t.transform) + ": " + t.text);
        foreach (InputField f in Active<InputField>())
            Console.WriteLine("input  " + PathOf(f.transform) + ": " + f.text);
        foreach (Button b in Active<Button>().Where(b => b.interactable))
            Console.WriteLine("button " + PathOf(b.transform));
        foreach (Toggle t in Active<Toggle>())
            Console.WriteLine("toggle " + PathOf(t.transform) + (t.isOn ? " [on]" : " [off]"));
        World();
    }

    // In a match, what the camera would show round the player (there is no renderer): the roles not
    // hidden in grass with their life, the items on the ground, the roofs; each at its x, z.
    static void World()
    {
        GameMain main = Active<GameMain>().FirstOrDefault();
        PlayerActor me = main == null ? null : main.localPlayerActor;
        if (me == null)
            return;
        Func<Component, bool> near = c => Vector3.Distance(c.transform.position, me.transform.position) < 30;
        Func<Component, string> at = c => string.Format(System.Globalization.CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", c.transform.position.x, c.transform.position.z);
        foreach (Role r in Active<Role>().Where(r => near(r) && (r.shadow == null || r.shadow.activeSelf)))
            Console.WriteLine("role   " + r.roleData.nickName + (r == me ? " (you)" : "") + at(r) + ", hp " + (int)r.roleData.propDict[RolePropKey.Hp]
                + (r.wave != null && r.wave.activeSelf ? ", in water" : ""));
        foreach (MapCell c in Active<MapCell>().Where(c => near(c) && c.itemData != null))
            Console.WriteLine("item   " + c.itemData.id + " x" + c.num + at(c));
        foreach (House h in Active<House>().Where(h => near(h) && h.roof != null))
            Console.WriteLine("roof   " + PathOf(h.transform) + (h.roof.activeSelf ? ": shown" : ": hidden"));
    }

    static void Click(string name)
    {
        Button button = Find<Button>(name);
        Toggle toggle = Find<Toggle>(name);
        // A touch on a part of a button or toggle reaches the nearest one above it.
        Transform part = button == null && toggle == null ? Find<Transform>(name) : null;
        for (; part != null && button == null && toggle == null; part = part.parent)
        {
            button = part.GetComponents<Component>().OfType<Button>().FirstOrDefault();
            toggle = part.GetComponents<Component>().OfType<Toggle>().FirstOrDefault();
        }
        if (button != null && button.interactable)
            UnityEngine.EventSystems.PointerInput.Click(button.gameObject);
        else if (toggle != null && toggle.interactable)
            toggle.isOn = !toggle.isOn;
        else
            Console.WriteLine("? no active button or toggle " + name);
    }

    // "drag NAME DX DY [SECONDS]": presses on NAME, moves by (DX, DY) pixels over a few frames, holds
    // until SECONDS have passed (none: at once) and releases.
    static float Drag(string name, string rest)
    {
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        string[] n = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (n.Length < 2 || !float.TryParse(n[0], System.Globalization.NumberStyles.Float, inv, out float dx)
            || !float.TryParse(n[1], System.Globalization.NumberStyles.Float, inv, out float dy))
        {
            Console.WriteLine("? drag NAME DX DY [SECONDS]");
            return 0;
        }
        float seconds = 0;
        if (n.Length > 2)
            float.TryParse(n[2], System.Globalization.NumberStyles.Float, inv, out seconds);
        return Touch(name, new Vector2(dx, dy), seconds);
    }

    // A finger on NAME (or on the first touch handler below it) for some frames; answers the seconds
    // it stays down.
    static float Touch(string name, Vector2 delta, float seconds)
    {
        Transform part = Find<Transform>(name);
        GameObject target = part == null ? null : Handles(part) ? part.gameObject
            : part.GetComponentsInChildren<MonoBehaviour>().Where(m => m is UnityEngine.EventSystems.IPointerDownHandler).Select(m => m.gameObject).FirstOrDefault();
        if (target == null)
        {
            Console.WriteLine("? nothing to touch at " + name);
            return 0;
        }
        var finger = new GameObject("finger").AddComponent<Finger>();
        UnityEngine.Object.DontDestroyOnLoad(finger.gameObject);
        finger.StartCoroutine(finger.Press(target, delta, seconds));
        return Math.Max(seconds, Finger.MoveFrames / 30f);
    }

    static bool Handles(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponents<Component>().Any(c => c is UnityEngine.EventSystems.IPointerDownHandler || c is UnityEngine.EventSystems.IDragHandler))
                return true;
        return false;
    }

    // One touch held over frames: pressed, moved in equal steps a frame apart, released.
    class Finger : MonoBehaviour
    {
        public const int MoveFrames = 5;
        static readonly HashSet<int> down = new HashSet<int>();

        public System.Collections.IEnumerator Press(GameObject target, Vector2 delta, float seconds)
        {
            int id = 0;
            while (down.Contains(id))
                id++;
            down.Add(id);
            float start = Time.time;
            UnityEngine.EventSystems.PointerInput.Down(target, UnityEngine.EventSystems.PointerInput.ScreenPoint(target), id);
            for (int i = 0; delta != Vector2.zero && i < MoveFrames; i++)
            {
                yield return null;
                UnityEngine.EventSystems.PointerInput.Move(delta / MoveFrames, id);
            }
            yield return null;
            while (Time.time - start < seconds)
                yield return null;
            UnityEngine.EventSystems.PointerInput.Up(id);
            down.Remove(id);
            Destroy(gameObject);
        }
    }

    static void Select(string name, int index)
    {
        Dropdown dropdown = Find<Dropdown>(name);
        if (dropdown == null || !dropdown.interactable)
            Console.WriteLine("? no active dropdown " + name);
        else
            dropdown.value = index;
    }

    static void Type(string name, string text)
    {
        InputField field = Find<InputField>(name);
        if (field == null)
            Console.WriteLine("? no active input field " + name);
        else
            field.text = text;
    }
}
