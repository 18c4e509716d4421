// The engine's part: lays out the scenes as their files would, and takes the steps (README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame is 1/16 s. A wait of "0.5" runs frames 1 to 7 in Step's loop (0.5 / 0.0625 = 8)
    /// plus one in Frame: 8 frames, 0.5 s in all.
    /// </summary>
    const float FrameSeconds = 0.0625f;

    public static void Main(string[] args)
    {
        // So float.Parse reads "2.4" and positions print with a point in any locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // These statics outlive a run, so each Main resets them; the tests call Main many times in
        // one process.
        Time.timeScale = 1;
        Input.touches = [];
        SceneManager.buildList = ["Intro", "Shop", "Level1", "Level2"];
        SceneManager.builder = Build;
        SceneManager.LoadScene(args.FirstOrDefault() ?? "Intro");
        Frame(SceneManager.GetActiveScene().name);
        Step(args.Skip(1).ToArray());
    }

    /// <summary>
    /// A step is "x,y" to put the finger down or move it, "up" to lift it, a number of seconds to
    /// wait, or a public method name; each step ends with one frame and a printed line.
    /// </summary>
    public static void Step(params string[] steps)
    {
        foreach (var step in steps)
        {
            var point = step.Split(',');
            if (point.Length == 2)
            {
                // Engine.Frame makes touches Stationary after a frame and drops Ended ones, so a
                // point after "up" begins a new touch as Began.
                var phase = Input.touchCount > 0 ? TouchPhase.Moved : TouchPhase.Began;
                Input.touches = [new Touch(new Vector2(float.Parse(point[0]), float.Parse(point[1])), phase)];
            }
            else if (step == "up")
                Input.touches[0].phase = TouchPhase.Ended;
            else if (float.TryParse(step, out float seconds))
                for (int frame = 1; frame < seconds / FrameSeconds; frame++)
                    Engine.Frame(FrameSeconds);
            else
            {
                // A button's OnClick.
                var ui = Engine.Objects.Select(o => (MonoBehaviour)o.GetComponent<Buttons>() ?? o.GetComponent<PlayerScript>()).First(b => b);
                // A name the script lacks finds no method and does nothing.
                ui.GetType().GetMethod(step)?.Invoke(ui, null);
            }
            Frame(step);
        }
    }

    static void Frame(string step)
    {
        Engine.Frame(FrameSeconds);
        var car = Engine.Objects.FirstOrDefault(o => o.tag == "Player")?.transform.position;
        Console.WriteLine($"{step} | {SceneManager.GetActiveScene().name} | timeScale {Time.timeScale} | "
            + (car == null ? "" : $"car {car?.x},{car?.y} | ") + string.Join(" ", Engine.Objects.Where(o => o.activeSelf).Select(o => o.name)));
    }

    static void Build(string scene)
    {
        if (!scene.StartsWith("Level"))
        {
            new GameObject("Buttons").AddComponent<Buttons>().Menu = Panel("Menu");
            return;
        }
        var car = Car("Player", "Player", 2, -4);
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<DragScript>();
        var player = car.AddComponent<PlayerScript>();
        // Each public GameObject field of PlayerScript gets an inactive panel named after the
        // field, which the tests look up by name.
        foreach (var panel in typeof(PlayerScript).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            panel.SetValue(player, Panel(panel.Name));
        Car("Traffic", "Cars", 2, -1.5f);
        // Copies the spawner makes are new GameObjects, so their constructor adds them to
        // Engine.Objects.
        var prefab = Car("FallDownCar", "FallDownCar", 0, 0);
        prefab.AddComponent<FallDown>();
        Engine.Objects.Remove(prefab); // an asset: only its copies play
        new GameObject("Spawner").AddComponent<spawnboms>().car = prefab;
        var finish = Car("Finish", "Fin", 2, 3);
        finish.GetComponent<BoxCollider2D>().isTrigger = true;
        finish.AddComponent<WinScript>().wintext = new GameObject("WinText").AddComponent<Text>();
    }

    static GameObject Car(string name, string tag, float x, float y)
    {
        var car = new GameObject(name) { tag = tag, transform = { position = new Vector2(x, y) } };
        car.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        return car;
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }
}
