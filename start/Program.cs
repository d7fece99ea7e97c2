/*
 * A console driver for the game. It boots the splash scene, then reads commands from standard
 * input until input ends or the game quits. Execute echoes each line and dispatches it: it clicks
 * a named object, presses escape, advances frames, or prints the state that Show gathers from the
 * menu, level, sound, plane and scene objects. Time moves only through frames run by EngineLoop,
 * so nothing happens between commands.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using _Script.LevelDesign;
using _Script.Menu;
using _Script.PlayerFlight;
using _Script.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays it by typed commands:
    /// click NAME, key escape, wait SECONDS, show, and # comments.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The invariant culture makes float parsing and printed numbers use a dot, whatever
            // the machine's locale.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string prefs = "playerprefs.txt";
            // Because the bound is i + 1 < length, a flag given last with no value after it is
            // ignored, and ++i steps over the value once it is read. A seed that is not an integer
            // makes int.Parse throw.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[++i];
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
            }
            Boot(prefs, 0);
            string line;
            while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null) Execute(line);
            return 0;
        }

        // Loads the scene as the engine does at start: it comes in at the end of the first frame.
        public static void Boot(string prefsFile, int scene)
        {
            PlayerPrefs.Open(prefsFile);
            // Builders are registered before LoadScene, which looks up a builder by scene index.
            Scenes.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.Frame();
        }

        public static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            Console.WriteLine("> " + line);
            // The line splits into at most two parts, the command and the rest, so an argument may
            // contain spaces, as in click Main Camera.
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    if (!EngineLoop.Click(argument)) Console.WriteLine("cannot click " + argument);
                    break;
                // Only escape is handled; any other key falls through to unknown command. One
                // frame runs so that the press is seen.
                case "key" when argument == "escape":
                    EngineLoop.PressKey(KeyCode.Escape);
                    EngineLoop.Frame();
                    break;
                case "wait":
                    // An argument that is not a number makes float.Parse throw.
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }

        public static void Wait(float seconds)
        {
            // Seconds become frames at 60 per second: 0.5 gives 30 frames, and 0.005 rounds to 0,
            // so no frame runs. The loop stops early if the game quits.
            for (int frames = (int)Math.Round(seconds * 60); frames > 0 && !EngineLoop.HasQuit; frames--) EngineLoop.Frame();
        }

        public static string Show()
        {
            var menu = Menumanager.MenumanagerReference;
            // Before scene 1 loads there is no menu, so only the splash status is printed.
            if (menu == null) return "status: splash\n";
            var level = LevelManager.LevelManagerInstance;
            var sound = SoundManager.SoundManagerInstance;
            // One value per active heart: the fill amount of its first child's image, printed with
            // two decimals, for example 1.00 0.65.
            var hearts = Enumerable.Range(0, menu.HeartBar.childCount).Select(menu.HeartBar.GetChild)
                .Where(h => h.gameObject.activeInHierarchy)
                .Select(h => h.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount.ToString("0.00"));
            var flight = Flight.FlightReference;
            // Reflection lists, by object name, each public GameObject field of the menu that is
            // set and active.
            var panels = typeof(Menumanager).GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Select(f => (GameObject)f.GetValue(menu)).Where(g => g != null && g.activeInHierarchy).Select(g => g.name);
            // Lists active objects outside the menu canvas that have a renderer or a 2D collider,
            // grouped by name, so three coins print as Coin x3.
            var objects = EngineLoop.AllObjects()
                .Where(g => g.activeInHierarchy && g.transform.root != menu.transform
                            && (g.GetComponent<Renderer>() != null || g.GetComponent<Collider2D>() != null))
                .GroupBy(g => g.name).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key);
            return $"status: {menu.Status}\n"
                   + $"level: {level.CurrentLevelCondition} {menu.LevelDetails.text}\n"
                   + $"coins: {menu.CoinPlayerPreference} / {menu.CoinTextInGame.text} / {menu.CoinTextInPlaneSelectionMenu.text}\n"
                   + $"hearts: {string.Join(" ", hearts)}\n"
                   + $"flight: {(FlightManager.IsFlightPresent && flight != null ? "present " + flight.transform.position : "absent")}\n"
                   + $"music: {sound.SoundAudioSource.clip?.name} {(sound.SoundAudioSource.isPlaying ? "playing" : "paused")}\n"
                   + $"panels: {string.Join(", ", panels)}\n"
                   + $"objects: {string.Join(", ", objects)}\n";
        }
    }
}
