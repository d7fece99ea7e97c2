/*
 * Gives each xUnit test, which gets its own instance of the class, a game started from scratch:
 * the constructor sends console output into Output, empties the PlayerPrefs file and resets shared
 * statics, and Dispose restores the console and removes the file. Tests seed saved values with
 * Prefs, Unlock or RewardClaimedToday before Boot or Restart, because Boot hands the file to the
 * game, which reads it at start. The helpers then press objects by name, let time pass frame by
 * frame, and read objects, PlayerPrefs and printed lines.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using _Script.Menu;
using _Script.PlayerFlight;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Builds the game as the start program does, in a fresh state for each test: its own
    /// PlayerPrefs file, a fixed seed and the engine's statics as a new process has them.
    /// </summary>
    public abstract class GameFixture : IDisposable
    {
        readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        protected readonly string PrefsFile = Path.GetTempFileName();

        protected GameFixture()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // GetTempFileName creates an empty file; removing it means no saved values exist until
            // a test writes some, and the first Prefs call creates the file anew.
            File.Delete(PrefsFile);
            Console.SetOut(Output);
            FreshProcess();
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            EngineLoop.Reset();
            File.Delete(PrefsFile);
        }

        /// <summary>
        /// Shared by the constructor and Restart, so a second run in one test sees no plane, no
        /// analytics setup and no counted coins left over from the first run.
        /// </summary>
        static void FreshProcess()
        {
            EngineLoop.Reset();
            FlightManager.IsFlightPresent = false;
            AnalyticsManager.isInitialized = false;
            ScoreTextScript.coinAmount = 0;
            // Replaces the ad singleton by reflection with a new object; the true argument lets
            // Activator use a non-public constructor.
            typeof(RewardBasedVideoAd).GetProperty("Instance").SetValue(null,
                Activator.CreateInstance(typeof(RewardBasedVideoAd), true));
            UnityEngine.Random.InitState(7);
        }

        protected void Prefs(params (string key, object value)[] entries)
        {
            // Ints are tagged i and all else s, so ("Coin", 50) becomes the line Coin, tab, i,
            // tab, 50. PlayerPrefs.Open assigns line by line, so a line appended after the game
            // saved its own wins for that key.
            File.AppendAllLines(PrefsFile, entries.Select(e => $"{e.key}\t{(e.value is int ? "i" : "s")}\t{e.value}"));
        }

        // A reward claimed the given day, with the next one due tomorrow.
        protected void RewardClaimedToday(int day) => Prefs(
            ("Start_Time", DateTime.Now.ToString()), ("Next_Reward_Time", DateTime.Now.AddDays(1).ToString()),
            ("Reward_Reset_Time", DateTime.Now.AddDays(2).ToString()), ("LastRewardReceivedDay", day));

        protected void Boot(int scene = 1) => Start.Program.Boot(PrefsFile, scene);

        // Ends this run and starts the game again on the same PlayerPrefs file.
        protected void Restart()
        {
            // Unlike the constructor, this keeps PrefsFile, so the new run reads back what the
            // last run saved plus any lines added since.
            FreshProcess();
            Boot();
        }

        protected static Menumanager Menu => Menumanager.MenumanagerReference;
        protected static void Click(string name) => Assert.True(EngineLoop.Click(name), "cannot click " + name);
        protected static bool TryClick(string name) => EngineLoop.Click(name);
        protected static void Wait(float seconds) => Start.Program.Wait(seconds);
        protected static void Escape() => Start.Program.Execute("key escape");
        /// <summary>
        /// Active objects sort first because false orders before true; an inactive match is
        /// returned only when no active one has the name, and null when none does.
        /// </summary>
        protected static GameObject Find(string name) =>
            EngineLoop.AllObjects().Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
        protected static int Count(string name) => EngineLoop.AllObjects().Count(g => g.name == name && g.activeInHierarchy);
        protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
        protected static int StoredCoins => PlayerPrefs.GetInt("Coin");
        protected string Printed => Output.ToString();

        /// <summary>
        /// Checks before each frame and once more at the end, running eachFrame just before each
        /// frame; 60 frames make a second, matching Time.frameStep. With maxSeconds 3 it steps at
        /// most 180 frames and checks 181 times.
        /// </summary>
        protected static bool WaitUntil(Func<bool> condition, float maxSeconds, Action eachFrame = null)
        {
            for (int frame = 0; frame < maxSeconds * 60; frame++)
            {
                if (condition()) return true;
                eachFrame?.Invoke();
                EngineLoop.Frame();
            }
            return condition();
        }

        protected static float HeartFill(int heart) =>
            Menu.HeartBar.GetChild(heart).GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount;

        protected static int HeartsShown =>
            Enumerable.Range(0, Menu.HeartBar.childCount).Count(i => Menu.HeartBar.GetChild(i).gameObject.activeInHierarchy);

        // Keeps the current plane still at the given height.
        protected static void HoldFlightAt(float y)
        {
            var flight = Flight.FlightReference;
            if (flight == null) return;
            var body = flight.GetComponent<Rigidbody2D>();
            body.gravityScale = 0;
            body.velocity = Vector2.zero;
            flight.transform.position = new Vector3(flight.transform.position.x, y, flight.transform.position.z);
        }

        // Holds the plane in the way of the nearest oncoming object of those names, as a player
        // steering into it.
        protected static void SteerInto(params string[] names)
        {
            if (!FlightManager.IsFlightPresent || Flight.FlightReference == null) return;
            var x = Flight.FlightReference.transform.position.x;
            // Objects up to 0.5 behind the plane still count, so one being passed stays the
            // target. With the plane at x -7, an object at -7.3 is taken, one at -7.6 is not.
            var target = EngineLoop.AllObjects()
                .Where(g => names.Contains(g.name) && g.activeInHierarchy && g.transform.position.x > x - 0.5f)
                .OrderBy(g => g.transform.position.x).FirstOrDefault();
            if (target != null) HoldFlightAt(target.transform.position.y);
        }

        protected static void ToPlaneSelection()
        {
            Click("GameStartButton");
            if (Shown("DailyRewardPanel")) Click(Enumerable.Range(0, 7).Select(d => d.ToString()).First(d => Find(d).GetComponent<UnityEngine.UI.Button>().enabled));
            Click("StoryPanlButton");
        }

        // From a fresh boot to the given level (unlocked in PlayerPrefs when not the first), started.
        protected static void StartLevel(int index)
        {
            ToPlaneSelection();
            Click("PlaneSelectButton");
            // Level n needs n - 1 forward presses, each followed by 0.25 s so the carousel takes
            // the next one; level 3 takes two.
            for (int i = 1; i < index; i++)
            {
                Click("ForwardButtonLevelselection");
                Wait(0.25f);
            }
            Click("Level" + index);
            if (Menu.Status == GameStatus.InIntroductionPanel) Click(index == 5 ? "StartSnow" : "StartDesert");
            Wait(0.1f);
        }

        /// <summary>
        /// Unlock(2) stores Desert2 as int 1, and level 5 is stored as Snow5; call before Boot.
        /// </summary>
        protected void Unlock(params int[] levels) =>
            Prefs(levels.Select(level => ((level == 5 ? "Snow" : "Desert") + level, (object)1)).ToArray());
    }
}
