// The start: does the host's part. It registers the build list, loads SceneInit and reads one
// command a line until the input ends or the game quits (see README.md for the commands).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load(0);
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null) Run(line);
    }

    public static void Run(string line)
    {
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frames" when int.TryParse(argument, out var count):
                for (var i = 0; i < count && !Host.HasQuit; i++) Host.Frame();
                break;
            case "click" when GameObject.Find(argument) is GameObject target:
                if (target.GetComponent<Button>() is Button button) Host.Frame(button.onClick.Invoke);
                else Console.WriteLine(argument + " has no button");
                break;
            case "press" when GameObject.Find(argument) is GameObject target:
                var handlers = target.GetComponents<IPointerDownHandler>();
                if (handlers.Length == 0) Console.WriteLine(argument + " takes no pointer-down");
                else Host.Frame(() => Array.ForEach(handlers, h => h.OnPointerDown(new PointerEventData())));
                break;
            case "key" when Enum.TryParse<KeyCode>(argument, true, out var key):
                Host.PressKey(key);
                Host.Frame();
                break;
            case "tap":
                Host.Tap(argument != "mouse");
                Host.Frame();
                break;
            case "drive" when Drive(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries)):
                break;
            case "show":
                Show();
                break;
            case "click" or "press":
                Console.WriteLine("No active object named " + argument);
                break;
            default:
                Console.WriteLine("Unknown command: " + line.Trim());
                break;
        }
    }

    // Sets the velocity of the selected car, as its controller and the physics would.
    private static bool Drive(string[] xz)
    {
        if (xz.Length != 2 || !float.TryParse(xz[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            || !float.TryParse(xz[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var z)) return false;
        if (!GameManager.Instance || !GameManager.Instance.SelectedCar) Console.WriteLine("No car to drive");
        else GameManager.Instance.SelectedCar.GetComponent<Rigidbody>().velocity = new Vector3(x, 0f, z);
        return true;
    }

    private static void Show()
    {
        Console.WriteLine($"Scene {SceneManager.GetActiveScene().name}, time scale {Time.timeScale}");
        foreach (var (obj, depth) in Host.Hierarchy().Where(p => p.obj.activeInHierarchy))
        {
            var line = new string(' ', 2 * depth + 2) + obj.name + " " + obj.transform.position;
            if (obj.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
            if (obj.GetComponent<Image>() is Image image) line += " sprite " + (image.sprite ? image.sprite.name : "none");
            if (obj.GetComponent<AudioSource>() is AudioSource audio) line += audio.isPlaying ? " audio playing" : audio.isPaused ? " audio paused" : " audio stopped";
            var disabled = obj.GetComponents<Component>().Where(c => c is Behaviour { enabled: false } || c is Renderer { enabled: false } || c is Collider { enabled: false });
            if (disabled.Any()) line += " disabled " + string.Join(", ", disabled.Select(c => c.GetType().Name));
            Console.WriteLine(line);
        }
    }
}
