// The typed commands that stand in for touch and the screen: screen, click, type, select, drag, wait, quit.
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
            case "wait" when words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                return seconds;
            case "quit":
                quit();
                break;
            default:
                Console.WriteLine("? commands: screen | click NAME | type NAME TEXT | select NAME INDEX | drag NAME DX DY [SECONDS] | wait SECONDS | quit");
                break;
        }
        return 0;
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // The active component of type T whose object has the name, or whose path ends with it.
    public static T Find<T>(string name) where T : Component
    {
        return Active<T>().FirstOrDefault(c => c.name == name || PathOf(c.transform) == name || PathOf(c.transform).EndsWith("/" + name));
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

    // drag NAME DX DY [SECONDS]: a finger pressed on NAME moves DX, DY pixels over a few frames,
    // stays down until the seconds have passed, then lifts (a joystick held, a skill aimed).
    static float Drag(string name, string rest)
    {
        string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var culture = System.Globalization.CultureInfo.InvariantCulture;
        Transform target = Find<Transform>(name);
        float dx, dy, seconds = 0;
        if (target == null || args.Length < 2 || !float.TryParse(args[0], System.Globalization.NumberStyles.Float, culture, out dx)
            || !float.TryParse(args[1], System.Globalization.NumberStyles.Float, culture, out dy)
            || args.Length > 2 && !float.TryParse(args[2], System.Globalization.NumberStyles.Float, culture, out seconds))
        {
            Console.WriteLine("? drag NAME DX DY [SECONDS] on an active object");
            return 0;
        }
        var finger = new GameObject("finger").AddComponent<Finger>();
        UnityEngine.Object.DontDestroyOnLoad(finger.gameObject);
        finger.StartCoroutine(finger.Drag(target.gameObject, new Vector2(dx, dy), seconds));
        return seconds;
    }

    class Finger : MonoBehaviour
    {
        public System.Collections.IEnumerator Drag(GameObject target, Vector2 delta, float seconds)
        {
            const int moves = 5;
            UnityEngine.EventSystems.PointerInput.Down(target, UnityEngine.EventSystems.PointerInput.ScreenPoint(target));
            float start = Time.time;
            for (int i = 0; i < moves; i++)
            {
                yield return null;
                UnityEngine.EventSystems.PointerInput.Move(delta / moves);
            }
            while (Time.time - start < seconds)
                yield return null;
            UnityEngine.EventSystems.PointerInput.Up();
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
