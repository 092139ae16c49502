// The start: plays a scene of the game from typed commands, as Unity would host its scripts.
// Usage: dotnet run --project example -- SCENE DIFFICULTY   (SCENE: "Level 1", "Level 2", Endless, Tutorial)
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// The scenes the first argument may name. Build treats any name other than Tutorial and
    /// Endless as a level, and only "Level 2" changes its third wave.
    /// </summary>
    static readonly string[] scenes = { "Level 1", "Level 2", "Endless", "Tutorial" };
    /// <summary>
    /// Set once the game asks for another scene. It stops both the command loop and any wait still
    /// stepping frames, so the session ends there and no new scene is built.
    /// </summary>
    static bool ended;

    public static int Main(string[] args)
    {
        int difficulty = 0;
        // Exactly two arguments, a listed scene and a whole difficulty from 1 to 3; for example
        // "Level 1" 4 prints the usage and exits with 2.
        if (args.Length != 2 || !scenes.Contains(args[0]) || !int.TryParse(args[1], out difficulty) || difficulty < 1 || difficulty > 3)
        {
            Console.WriteLine("usage: SCENE DIFFICULTY, SCENE one of \"Level 1\", \"Level 2\", Endless, Tutorial; DIFFICULTY 1 to 3");
            return 2;
        }
        UILabel.textChanged += label => Console.WriteLine(label.name + ": " + label.text);
        SceneManager.sceneRequested += name =>
        {
            Console.WriteLine("Scene: " + name);
            ended = true;
        };
        Console.WriteLine("Scene: " + args[0]);
        SceneBuilder.Load(args[0], difficulty);

        string line;
        while (!ended && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = string.Join(" ", words.Skip(1));
            // Every word after the command is read as an invariant-culture float, and a word that
            // is not a number becomes NaN. So "tilt 0 0.5 x" fails the guards below and reaches
            // default, while press, release and tap use the raw text in rest and ignore numbersOk.
            float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            bool numbersOk = !numbers.Any(float.IsNaN);
            switch (words[0])
            {
                case "quit": return 0;
                case "wait" when numbersOk && numbers.Length == 1:
                    // Seconds are divided by Time.frame and rounded to a count of Engine.Step
                    // calls, so a wait shorter than half a frame steps nothing.
                    for (int i = (int)Math.Round(numbers[0] / Time.frame); i > 0 && !ended; i--) Engine.Step();
                    break;
                case "tilt" when numbersOk && numbers.Length == 3:
                    Input.acceleration = new Vector3(numbers[0], numbers[1], numbers[2]);
                    break;
                case "down" when numbersOk && (numbers.Length == 0 || numbers.Length == 2):
                    Input.mousePosition = numbers.Length == 2 ? new Vector3(numbers[0], numbers[1], 0f) : new Vector3(Screen.width / 2, Screen.height / 2, 0f);
                    Input.SetButton("Fire1", true);
                    break;
                case "up":
                    Input.SetButton("Fire1", false);
                    break;
                case "press":
                case "release":
                case "tap":
                    // press sends only OnPress(true), release only OnPress(false), and tap sends
                    // both and then OnClick.
                    if (!SceneBuilder.Touch(rest, words[0] != "release", words[0] != "press", words[0] == "tap"))
                        Console.WriteLine(rest + " does not answer a touch now");
                    break;
                case "pause":
                case "resume":
                    // Reaches every script that answers OnApplicationPause, such as OptionControl,
                    // which opens its panel on pause.
                    Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                    break;
                case "offline":
                case "online":
                    // The ad stub loads an interstitial only while reachability is not
                    // NotReachable, so offline keeps ads from loading.
                    Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    break;
                case "look":
                    Look();
                    break;
                default:
                    // Reached by unknown words and by known commands whose numbers failed their
                    // when guards.
                    Console.WriteLine("unknown command or bad numbers: " + line.Trim());
                    break;
            }
        }
        return 0;
    }

    static void Look()
    {
        // The player object can be gone after it is destroyed, which the line below reports as
        // "lost" with health 0; the controller and the Score label are taken as present.
        var game = UnityEngine.Object.FindObjectOfType<GameController>();
        var player = UnityEngine.Object.FindObjectOfType<Player>();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Ship {0} health {1} | score {2} | speed {3:0.00} | difficulty {4} | time scale {5}",
            player == null ? "lost" : player.transform.position.ToString(), player == null ? 0f : player.health,
            GameObject.Find("Score").GetComponent<UILabel>().text, game.worldSpeed, game.GetDifficulty(), Time.timeScale));
        // The z below 1000 hides the tutorial groups, which wait at z 2000 to 6000.
        foreach (var thing in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            if ((thing is SpawningObject || thing is LaserMovement) && thing.transform.position.z < 1000f)
                Console.WriteLine("  " + thing.name + " " + thing.transform.position);
    }
}
