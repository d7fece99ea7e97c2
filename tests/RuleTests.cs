/*
 * Exercises the game end to end through the fixture's helpers, such as Boot, Restart, Prefs,
 * Click, Wait and WaitUntil, and checks the results in PlayerPrefs, in scene objects and in
 * component fields. Most tests seed stored preferences, boot the game, move through the menus by
 * clicking objects by name, and then assert. Some tests change PlayerPrefs or fields between
 * phases and call Restart, and they expect the restarted game to read those values. Passing `() =>
 * false` to WaitUntil runs its third argument every step for the full time span, so those calls
 * serve as timed sampling loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Script.Boss;
using _Script.LevelDesign;
using _Script.Menu;
using _Script.MiniBoss;
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using _Script.PowerUps;
using _Script.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on, grouped by part.</summary>
    public class RuleTests : GameFixture
    {
        /// <summary>
        /// Index d of the result holds the enabled flag of the reward button named d, for d from 0
        /// to 6.
        /// </summary>
        static bool[] RewardButtonsEnabled() =>
            Enumerable.Range(0, 7).Select(d => Find(d.ToString()).GetComponent<Button>().enabled).ToArray();

        [Fact]
        public void DailyReward_DueDayOnly_ResetAfterTwoDays_Day6WrapsToDay0()
        {
            // The next reward time is already past, the reset time lies a day ahead and the last
            // claimed day is 5, so only day 6 should be claimable.
            Prefs(("Start_Time", DateTime.Now.AddDays(-1).ToString()), ("Next_Reward_Time", DateTime.Now.AddDays(-0.1).ToString()),
                ("Reward_Reset_Time", DateTime.Now.AddDays(1).ToString()), ("LastRewardReceivedDay", 5));
            Boot();
            Click("GameStartButton");
            Assert.Equal(new[] { false, false, false, false, false, false, true }, RewardButtonsEnabled());
            Click("6");
            // Day 6 pays 1500 coins and stores -1 as the last day, so day 0 is the next one due.
            Assert.Equal(1500, StoredCoins);
            Assert.Equal(-1, PlayerPrefs.GetInt("LastRewardReceivedDay"));

            // Moving the next reward time into the past makes a reward due again after the
            // restart.
            PlayerPrefs.SetString("Next_Reward_Time", DateTime.Now.AddDays(-0.1).ToString());
            Restart();
            Click("GameStartButton");
            Assert.Equal(new[] { true, false, false, false, false, false, false }, RewardButtonsEnabled());

            // The reset time is now past with day 3 stored, so progress falls back to day 0 and
            // both keys are deleted.
            PlayerPrefs.SetInt("LastRewardReceivedDay", 3);
            PlayerPrefs.SetString("Reward_Reset_Time", DateTime.Now.AddDays(-0.1).ToString());
            Restart();
            Click("GameStartButton");
            Assert.Equal(new[] { true, false, false, false, false, false, false }, RewardButtonsEnabled());
            Assert.False(PlayerPrefs.HasKey("Reward_Reset_Time") || PlayerPrefs.HasKey("LastRewardReceivedDay"));
        }

        [Fact]
        public void DailyReward_PaysOnceHoweverOftenTheBannerIsLeft()
        {
            // The banner is opened and left twice with Escape before day 0 is claimed, and the
            // coins still total 30, the value of a single payout.
            Boot();
            Click("GameStartButton");
            Escape();
            Click("GameStartButton");
            Escape();
            Click("GameStartButton");
            Click("0");
            Assert.Equal(30, StoredCoins);
        }

        [Fact]
        public void Hearts_DrainIgnoreOverflowAndBigInput_RoundToEmpty_AddHeartCarriesFill()
        {
            Boot();
            Menu.OnLevelSelectionComplete();
            // Heart 3 drops from full to 0.7.
            Menu.SetHealthOfTheHeart(-0.3f);
            Assert.Equal(0.7f, HeartFill(3), 3);
            // Gains of 0.5 and 1.5 would push the heart past 1, and both are ignored, so it stays
            // at 0.7.
            Menu.SetHealthOfTheHeart(0.5f);
            Menu.SetHealthOfTheHeart(1.5f);
            Assert.Equal(0.7f, HeartFill(3), 3);
            // 0.7 - 0.4 - 0.35 leaves -0.05, which counts as empty: heart 3 reads 0 and three
            // hearts stay shown.
            Menu.SetHealthOfTheHeart(-0.4f);
            Menu.SetHealthOfTheHeart(-0.35f);
            Assert.Equal(3, HeartsShown);
            Assert.Equal(0f, HeartFill(3));

            // After another drain of 0.6, AddHeart shows a fourth heart holding the partial 0.4,
            // while heart 2 reads full again.
            Menu.SetHealthOfTheHeart(-0.6f);
            Menu.AddHeart();
            Assert.Equal(4, HeartsShown);
            Assert.Equal(1f, HeartFill(2));
            Assert.Equal(0.4f, HeartFill(3), 3);
        }

        [Fact]
        public void PlanePurchase_WithoutCoinKeyOpensShop_WithoutSelectionReportsNothing()
        {
            RewardClaimedToday(0);
            Boot();
            var called = false;
            // With no plane selected, Purchase returns without calling its callback.
            FlightPurchaseManager.FlightPurchaseManagerReference.Purchase((message, ok) => called = true);
            Assert.False(called);

            Click("GameStartButton");
            Click("StoryPanlButton");
            Click("ForwardButtonPlaneselection");
            Click("BuyPlane2");
            // The Coin key is absent, so confirming opens the shop instead of buying, and Plane2
            // stays 0.
            Assert.False(PlayerPrefs.HasKey("Coin"));
            Click("PlanePurchaseConfirmYes");
            Assert.True(Shown("ShopPanel"));
            Assert.Equal(0, PlayerPrefs.GetInt("Plane2"));
        }

        [Fact]
        public void Sound_NoStoredChoiceOrOnPlays_IndexPastTheClipsIgnored()
        {
            Boot();
            var sound = SoundManager.SoundManagerInstance;
            // With no stored Sound key the music state is FirstTime, and music plays anyway.
            Assert.Equal(MusicCondition.FirstTime, SoundManager.IsSoundOn);
            Assert.True(sound.SoundAudioSource.isPlaying);
            // Index 9 lies past the clip lists, so the music clip stays MainMenuMusic and no sound
            // effect starts.
            sound.SetSound = (AudioclipListForSound)9;
            sound.SetSfx = (AudioclipListForSfx)9;
            Assert.Equal("MainMenuMusic", sound.SoundAudioSource.clip.name);
            Assert.DoesNotContain(sound.SfxAudioSource, s => s.isPlaying);

            // Stored values of 1 switch music on, and a button click plays its effect.
            Prefs(("Sound", 1), ("Sfx", 1));
            Restart();
            Assert.Equal(MusicCondition.MusicOn, SoundManager.IsSoundOn);
            Assert.True(SoundManager.SoundManagerInstance.SoundAudioSource.isPlaying);
            Click("GameStartButton");
            Assert.True(SoundManager.SoundManagerInstance.SfxAudioSource[(int)AudioclipListForSfx.ButtonClick].isPlaying);
        }

        [Fact]
        public void Level_LockIsStoredInverted_FirstLevelUnlocked_LockImageFollows()
        {
            Boot();
            ToPlaneSelection();
            Click("PlaneSelectButton");
            // Selecting a plane stores Desert1 as 1, which means unlocked, so level 1 shows no
            // lock image.
            Assert.Equal(1, PlayerPrefs.GetInt("Desert1"));
            Assert.False(Shown("LockImage"));
            Click("ForwardButtonLevelselection");
            var level2 = Find("Level2").GetComponent<Level>();
            Assert.True(level2.IsLocked);
            Assert.True(level2.LockImage.activeSelf);
            // The stored value is the inverse of IsLocked: unlocked writes 1, locked writes 0, and
            // the lock image follows each change.
            level2.IsLocked = false;
            Assert.Equal(1, PlayerPrefs.GetInt("Desert2"));
            Assert.False(level2.LockImage.activeSelf);
            level2.IsLocked = true;
            Assert.Equal(0, PlayerPrefs.GetInt("Desert2"));
            Assert.True(level2.LockImage.activeSelf);
        }

        [Fact]
        public void LevelCarousel_WrapsBothWaysAndLocksClicks()
        {
            Boot();
            ToPlaneSelection();
            Click("PlaneSelectButton");
            // The second back click falls inside the click lock and is ignored, so the carousel
            // steps back only once, from level 1 around to level 5, not on to 4.
            Click("BackButtonLevelselection");
            Click("BackButtonLevelselection");
            Assert.True(Shown("Level5") && !Shown("Level1") && !Shown("Level4"));
            // Waiting 0.25 s lets the lock expire, and forward from level 5 wraps to level 1.
            Wait(0.25f);
            Click("ForwardButtonLevelselection");
            Assert.True(Shown("Level1") && !Shown("Level5"));
        }

        [Fact]
        public void LevelManager_EachStepStopsThePreviousStepsSpawns()
        {
            Unlock(2);
            Boot();
            StartLevel(2);
            // Level 2 spawns missiles first and a tank later. Once the tank step begins, the
            // missiles stop and are gone 5.5 s afterwards, and the level is still playing.
            Assert.True(WaitUntil(() => Count("Missile(Clone)") > 0, 3));
            Assert.True(WaitUntil(() => Find("Tank(Clone)") != null, 10));
            Wait(5.5f);
            Assert.Equal(0, Count("Missile(Clone)"));
            Assert.Equal(0, Count("Coin(Clone)"));
            Assert.Equal(LevelCondition.Playing, LevelManager.LevelManagerInstance.CurrentLevelCondition);

            Restart();
            // With the generation point at height 1, every new laser or missile must start within
            // 4.8 of that height, plus 0.01 of tolerance.
            Find("EnemyWeaponGenerationPoint").transform.localPosition = new Vector3(9.5f, 1f, 0f);
            StartLevel(1);
            var spawned = new HashSet<GameObject>();
            // A HashSet is used so each spawned object is checked only once, when it first
            // appears.
            void Spawns()
            {
                foreach (var g in EngineLoop.AllObjects().Where(g => g.name == "Lazer(Clone)" || g.name == "Missile(Clone)"))
                    if (spawned.Add(g)) Assert.InRange(g.transform.position.y, 1f - 4 * 1.2f - 0.01f, 1f + 4 * 1.2f + 0.01f);
            }
            WaitUntil(() => false, 15f, Spawns);
            // After 15 s the laser step is over and no lasers remain. Five seconds later there are
            // still none, while missiles keep coming.
            Assert.Equal(0, Count("Lazer(Clone)"));
            WaitUntil(() => false, 5f, Spawns);
            Assert.Equal(0, Count("Lazer(Clone)"));
            Assert.True(Count("Missile(Clone)") > 0);

            // Left in its coin step, the level's coins stop too: none come in the next start's
            // obstacle step.
            Click("PauseButton");
            Click("BackToMainMenuButtonFromGame");
            Click("PausePanelYesButton");
            Wait(1f);
            Click("PlaneSelectButton");
            Click("Level1");
            Click("StartDesert");
            // 9.5 s into the new start covers its obstacle step.
            Wait(9.5f);
            Assert.Equal(0, Count("Coin(Clone)"));
        }

        [Fact]
        public void Boss_SpecialHitsFirst_HitsIgnoredWhileTeleportedOff_ShotVolleyDropsPowerUp()
        {
            Unlock(4);
            Boot();
            StartLevel(4);
            var boss = Find("Boss").GetComponent<Boss>();
            // The boss starts fully teleported off, and hits taken while it is off leave its
            // health at 1000.
            Assert.Equal(BossTeleport.TeleportOffCompleted, boss.BossTeleportCondition);
            HoldFlightAt(0);
            Click("FireButton");
            Wait(1.5f);
            Assert.Equal(1000f, boss.BossPresentHealth);
            // Once the boss is teleporting, normal bullet hits cost it 50.
            Assert.True(WaitUntil(() => boss.BossTeleportCondition == BossTeleport.TeleportOffInProgress, 3));
            Click("FireButton");
            Wait(1.5f);
            Assert.Equal(950f, boss.BossPresentHealth);
            // Tagging Bullet as special makes bullet hits weigh more, taking the boss from 950 to
            // 800.
            boss.SpecialWeaponTag.Add("Bullet");
            Click("FireButton");
            Wait(1.5f);
            Assert.Equal(800f, boss.BossPresentHealth);

            // With both reduction factors at zero the boss cannot die, so the test keeps firing
            // until a shot volley drops a power-up.
            boss.NormalHealthReduceFactorPercentage = boss.SpecialHealthReduceFactorPercentage = 0;
            Assert.True(WaitUntil(() => Count("PowerUp(Clone)") > 0, 30, () =>
            {
                HoldFlightAt(0.5f);
                TryClick("FireButton");
            }));

            // Weapons without a blast effect and a boss without a blast object still work.
            boss.BossWeapon.GetComponent<_Script.EnemyWeapons.Boos.BossWeapon>().WeaponBlastEffect = null;
            boss.BlastObject = null;
            // The weapons already fired are recorded so the wait only succeeds on a new shot,
            // fired after both blast fields were set to null.
            var fired = EngineLoop.AllObjects().Where(g => g.name == "BossWeapon(Clone)").ToList();
            Assert.True(WaitUntil(() => EngineLoop.AllObjects().Any(g => g.name == "BossWeapon(Clone)" && !fired.Contains(g)), 10));
            // A special factor of 1 lets the repeated fire finish the boss and reach the win menu,
            // with no exception printed along the way.
            boss.SpecialHealthReduceFactorPercentage = 1;
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 30, () =>
            {
                HoldFlightAt(0.5f);
                TryClick("FireButton");
            }));
            Assert.DoesNotContain("exception:", Printed);
        }

        [Fact]
        public void MiniBoss_SpecialHitsWeighMoreThanNormalOnes()
        {
            Unlock(3);
            Boot();
            StartLevel(3);
            var miniBoss = Find("MiniBoss").GetComponent<MiniBoss>();
            // Turning off teleport keeps the mini boss in place, so every shot can reach it.
            miniBoss.MiniBossTeleportCondition = MiniBossTeleport.TeleportNotAvailable;
            // Two special bullet power-ups are collected to supply the two special shots.
            for (int i = 0; i < 2; i++) PowerUpManager.PowerUpManagerInstance.GetPowerUp(TypeOfPowerUp.SpecialBullet, Flight.FlightReference.transform.position);
            Wait(0.1f);
            void Shoot(string button, int times)
            {
                for (int i = 0; i < times; i++)
                {
                    HoldFlightAt(0);
                    Click(button);
                    Wait(0.1f);
                }
                Wait(1.5f);
            }
            // Two special shots and three normal ones leave it Initialized. Two more normal shots
            // make it ReadyForDestroy, so the special shots counted for more than normal ones.
            Shoot("PowerUpFireButton", 2);
            Shoot("FireButton", 3);
            Assert.Equal(MiniBossCoindition.Initialized, miniBoss.CurrentMiniBossCondition);
            Shoot("FireButton", 2);
            Assert.Equal(MiniBossCoindition.ReadyForDestroy, miniBoss.CurrentMiniBossCondition);
        }

        [Fact]
        public void Tank_FiresAtMostFourShells()
        {
            Unlock(2);
            Boot();
            StartLevel(2);
            var shells = new HashSet<GameObject>();
            // The plane moves to the other height after each shot, so the aimed shells miss it.
            WaitUntil(() => false, 24, () =>
            {
                // The height alternates with the parity of the shell count. Every distinct shell
                // seen in 24 s is collected, and there should be exactly four.
                HoldFlightAt(shells.Count % 2 == 0 ? 4.5f : -4.5f);
                foreach (var shell in EngineLoop.AllObjects().Where(g => g.name == "TankShell(Clone)")) shells.Add(shell);
            });
            Assert.Equal(4, shells.Count);
        }

        [Fact]
        public void PowerUps_IntRangesExcludeTheirMaximum_EachTypeHasItsEffect()
        {
            Boot();
            StartLevel(1);
            var manager = PowerUpManager.PowerUpManagerInstance;
            var flight = Flight.FlightReference;
            var weapons = FlightWeaponSystem.FlightWeaponSystemReference;
            var bombs = new List<int>();
            // Across 40 pickups the bomb gain takes the values 1 to 4 and never a fifth value,
            // which shows the upper bound is excluded.
            for (int i = 0; i < 40; i++)
            {
                var before = weapons.BombCount;
                manager.GetPowerUp(TypeOfPowerUp.Bomb, flight.transform.position);
                Wait(0.05f);
                bombs.Add(weapons.BombCount - before);
            }
            Assert.Equal(new[] { 1, 2, 3, 4 }, bombs.Distinct().OrderBy(b => b));
            // A bomb pickup shows sprite 0, sets Bomb as the current power-up and shows its fire
            // button, and one click spawns one bomb.
            Assert.Equal(Menu.PowerUpSprite[0], Menu.ImageForPowerUpSprite.sprite);
            Assert.Equal(WeaponsForPlayerFlight.Bomb, weapons.PowerUpcurrentlyAvailable);
            Assert.True(Shown("PowerUpFireButton"));
            Click("PowerUpFireButton");
            Assert.Equal(1, Count("Bomb(Clone)"));

            // Heart 3 at 0.1 gains roughly half a heart, landing between 0.3 and 0.7.
            Menu.SetHealthOfTheHeart(-0.9f);
            manager.GetPowerUp(TypeOfPowerUp.HalfLife, flight.transform.position);
            Wait(0.05f);
            var healed = HeartFill(3);
            Assert.InRange(healed, 0.3f, 0.7f);
            // Draining a whole heart leaves three shown. The test then waits for the flight to
            // return before the full-life pickups.
            Menu.SetHealthOfTheHeart(-1f);
            Assert.Equal(3, HeartsShown);
            Assert.True(WaitUntil(() => FlightManager.IsFlightPresent, 4));
            manager.GetPowerUp(TypeOfPowerUp.FullLife, Flight.FlightReference.transform.position);
            Wait(0.05f);
            Assert.Equal(4, HeartsShown);
            // A second full-life pickup keeps the count at four hearts.
            manager.GetPowerUp(TypeOfPowerUp.FullLife, Flight.FlightReference.transform.position);
            Wait(0.05f);
            Assert.Equal(4, HeartsShown);
            Assert.DoesNotContain("exception:", Printed);
        }

        [Fact]
        public void Flight_BossWeaponAndTankShellDealTheirDamage()
        {
            Unlock(2, 4);
            Boot();
            StartLevel(4);
            // Steering into a boss weapon costs half a heart, leaving 0.5.
            Assert.True(WaitUntil(() => HeartFill(3) < 1, 10, () => SteerInto("BossWeapon(Clone)")));
            Assert.Equal(0.5f, HeartFill(3), 3);

            Restart();
            StartLevel(2);
            // Holding the plane at 4.5 keeps it clear until the tank appears. A tank shell then
            // costs 0.8 of a heart, and its blast shows and disappears within one second.
            Assert.True(WaitUntil(() => Find("Tank(Clone)") != null, 11, () => HoldFlightAt(4.5f)));
            Assert.True(WaitUntil(() => HeartFill(3) < 1, 10, () => SteerInto("TankShell(Clone)")));
            Assert.Equal(0.2f, HeartFill(3), 3);
            Assert.True(Shown("TankShellBlast"));
            Assert.True(WaitUntil(() => Count("TankShellBlast") == 0, 1));
        }
    }
}
