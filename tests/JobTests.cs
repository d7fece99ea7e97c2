/*
 * Plays the game through its menus and levels as a player would, each test on a GameFixture that
 * boots a fresh game with its own saved values. A test seeds PlayerPrefs, boots, presses buttons
 * by object name and lets time pass frame by frame. It then checks the menu status, shown objects,
 * stored coins, sounds and printed lines. Several tests restart on the same save to check what
 * persists. WaitUntil stops as soon as its condition holds, so its time limits are upper bounds,
 * not exact timings.
 */
using System.Globalization;
using System.Linq;
using _Script.Boss;
using _Script.DeviceSize;
using _Script.InAppPurchase;
using _Script.LevelDesign;
using _Script.Menu;
using _Script.Menu.DailyRewards;
using _Script.MiniBoss;
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using _Script.PowerUps;
using _Script.Sound;
using _Script.Tank;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>One test a job of ../shared/JOBS.md, played from its start as a player would.</summary>
    public class JobTests : GameFixture
    {
        [Fact]
        public void J01_SplashClipEndLoadsTheGameSceneAfterItsDelay()
        {
            Boot(0);
            // After 1.5 s the splash is still up and no menu exists; by 2.2 s the game scene has
            // replaced it, so the load falls between those two times.
            Wait(1.5f);
            Assert.True(Menu == null);
            Assert.True(Find("Splash").activeInHierarchy);
            Wait(0.7f);
            Assert.Equal(GameStatus.InBannerMenu, Menu.Status);
            Assert.Null(Find("Splash"));
        }

        [Fact]
        public void J02_StartShowsPromotionThenRewardOrStory_BackKeyAsksBeforeQuitting()
        {
            Prefs(("Coin", 50));
            Boot();
            Click("GameStartButton");
            // A save that never claimed a reward shows the promotion and the daily reward together
            // on start.
            Assert.True(Shown("CrossPromotionationalPanel") && Shown("DailyRewardPanel"));
            Assert.Equal(GameStatus.InDailyRewardPanel, Menu.Status);
            // The first back press returns to the banner and the second opens the exit prompt, as
            // J20 also checks.
            Escape();
            Escape();
            Assert.Equal(GameStatus.InExitMenu, Menu.Status);
            Click("ExitPanelNoButton");
            Assert.False(Shown("ExitPanel"));
            Assert.Equal(GameStatus.InBannerMenu, Menu.Status);
            Escape();
            Click("ExitPanelYesButton");
            Assert.True(EngineLoop.HasQuit);
            // Quitting keeps the seeded 50: the reward panel was left without a claim, so nothing
            // was added.
            Assert.Equal(50, StoredCoins);
            // After a restart, back from the banner goes straight to the exit prompt, and quitting
            // still leaves 50.
            Restart();
            Escape();
            Click("ExitPanelYesButton");
            Assert.Equal(50, StoredCoins);

            // Appended after the game saved its own lines, so these dates and day 0 win when the
            // next boot reads the file; with today's reward taken, start skips the reward panel
            // and goes to the story.
            RewardClaimedToday(0);
            Restart();
            Click("GameStartButton");
            Assert.True(Shown("StoryPanel"));
            Assert.Equal(GameStatus.InStoryPnael, Menu.Status);
        }

        [Fact]
        public void J03_OnlyTheClaimableDayPays_TheNextUnlocksADayLater()
        {
            Boot();
            Click("GameStartButton");
            // Only the claimable day responds. On a fresh save that is day 0, and pressing it
            // stores 30 coins, records day 0 and moves on to the story.
            Assert.False(TryClick("1"));
            Click("0");
            Assert.Equal(30, StoredCoins);
            Assert.Equal(0, PlayerPrefs.GetInt("LastRewardReceivedDay"));
            Assert.Equal(GameStatus.InStoryPnael, Menu.Status);

            // Written while the game runs, and PlayerPrefs saves on each change, so the restart
            // sees the next reward as already due.
            PlayerPrefs.SetString("Next_Reward_Time", System.DateTime.Now.AddDays(-1).ToString());
            Restart();
            Click("GameStartButton");
            // Day 0 is spent now and day 1 pays, taking the coins from 30 to 70.
            Assert.False(TryClick("0"));
            Click("1");
            Assert.Equal(70, StoredCoins);

            // After ResetAllTime, day 0 can be pressed again, so its claim writes dates under a
            // Korean culture. The next boot runs under US English and must still treat the reward
            // as claimed today, printing no line with the exception: prefix.
            DailyRewardServer.ResetAllTime();
            CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
            Restart();
            Click("GameStartButton");
            Click("0");
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Restart();
            Click("GameStartButton");
            Assert.True(Shown("StoryPanel"));
            Assert.DoesNotContain("exception:", Printed);
        }

        [Fact]
        public void J04_StoryLeadsToPlaneSelectionWithStoredCoins()
        {
            Prefs(("Coin", 120));
            // With day 1 claimed today, no reward panel appears, so start leads straight to the
            // story.
            RewardClaimedToday(1);
            Boot();
            Click("GameStartButton");
            Click("StoryPanlButton");
            Assert.True(Shown("PlaneSelectionPanel"));
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
            Assert.Equal("120", Menu.CoinTextInPlaneSelectionMenu.text);
        }

        [Fact]
        public void J05_PlaneCarouselWrapsAndLocksClicks()
        {
            Boot();
            ToPlaneSelection();
            Click("ForwardButtonPlaneselection");
            // The second press comes while the carousel is still moving and is ignored, so only
            // one step is taken, from Plane1 to Plane2.
            Click("ForwardButtonPlaneselection");
            Assert.True(Shown("Plane2") && !Shown("Plane1") && !Shown("Plane3"));
            Wait(0.25f);
            Click("ForwardButtonPlaneselection");
            Wait(0.25f);
            // After the 0.25 s waits, presses step to Plane3 and then wrap to Plane1; back wraps
            // from Plane1 to Plane3.
            Click("ForwardButtonPlaneselection");
            Assert.True(Shown("Plane1"));
            Wait(0.25f);
            Click("BackButtonPlaneselection");
            Assert.True(Shown("Plane3") && !Shown("Plane1"));
        }

        [Fact]
        public void J06_PlanePurchaseTakesCoinsOrOpensShop()
        {
            Prefs(("Coin", 150));
            Boot();
            ToPlaneSelection();
            // Plane1 is owned from the start, so it has no buy button and is stored as 1.
            Assert.False(Shown("BuyPlane1"));
            Assert.Equal(1, PlayerPrefs.GetInt("Plane1"));
            Click("ForwardButtonPlaneselection");
            Click("BuyPlane2");
            Assert.Equal(GameStatus.InplanePurchasePanel, Menu.Status);
            // The logged 180 matches the coins: the 150 seeded plus 30 from the day 0 claim made
            // in ToPlaneSelection.
            Assert.Contains("analytics: plane_purchase_tried  Plane2 = 180", Printed);
            Click("PlanePurchaseConfirmYes");
            // Confirming takes 100, leaving 80, and stores Plane2 as owned.
            Assert.Equal(80, StoredCoins);
            Assert.Equal(1, PlayerPrefs.GetInt("Plane2"));
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
            Assert.False(Shown("BuyPlane2"));

            Wait(0.25f);
            Click("ForwardButtonPlaneselection");
            Click("BuyPlane3");
            // Refusing returns to plane selection. Confirming Plane3 with only 80 coins takes
            // nothing and opens the shop instead.
            Click("PlanePurchaseDenyNo");
            Assert.True(Shown("PlaneSelectionPanel"));
            Click("BuyPlane3");
            Click("PlanePurchaseConfirmYes");
            Assert.Equal(80, StoredCoins);
            Assert.True(Shown("ShopPanel"));
            Assert.Equal(GameStatus.InShopMenu, Menu.Status);
        }

        [Fact]
        public void J07_SettingsTurnMusicAndEffectsOffAndRememberIt()
        {
            Boot();
            ToPlaneSelection();
            Click("SettingButton");
            Assert.Equal(GameStatus.InSettingMenu, Menu.Status);
            Assert.True(Shown("MusicOnButtonInSettingPanel") && !Shown("MusicOffButtonInSettingPanel"));
            // Turning music off stops the music source; both choices show in SoundManager's static
            // state.
            Click("MusicOnButtonInSettingPanel");
            Click("SfxOnButtonInSettingPanel");
            Assert.False(SoundManager.SoundManagerInstance.SoundAudioSource.isPlaying);
            Assert.Equal(MusicCondition.MusicOff, SoundManager.IsSoundOn);
            Assert.Equal(SfxCondition.SfxOff, SoundManager.IsSfxon);
            Click("SettingExitButton");
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);

            // The choices persist: after a restart the music stays silent and the off buttons
            // show, and turning music on plays it again.
            Restart();
            Assert.False(SoundManager.SoundManagerInstance.SoundAudioSource.isPlaying);
            ToPlaneSelection();
            Click("SettingButton");
            Assert.True(Shown("MusicOffButtonInSettingPanel") && Shown("SfxOffButtonInSettingPanel"));
            Click("MusicOffButtonInSettingPanel");
            Assert.True(SoundManager.SoundManagerInstance.SoundAudioSource.isPlaying);
        }

        [Fact]
        public void J08_ShopPacksPayOnlyWhenTheStorePays()
        {
            Boot();
            ToPlaneSelection();
            Click("ShopSelectionButton");
            Assert.Equal(GameStatus.InShopMenu, Menu.Status);
            // Purchases fail unless PayNextPurchase was called, so the first pack pays nothing and
            // coins stay at the 30 from the day 0 claim.
            Click("CoinPack1");
            Assert.Contains("store: purchase coins_small failed (payment declined)", Printed);
            Assert.Equal(30, StoredCoins);
            // Only the next purchase goes through: the first CoinPack2 adds 1500, taking 30 to
            // 1530, and the second adds nothing.
            StandInStore.PayNextPurchase();
            Click("CoinPack2");
            Assert.Equal(1530, StoredCoins);
            Click("CoinPack2");
            Assert.Equal(1530, StoredCoins);
            // DemoPurchase pays without the store: CoinPack3 adds 5000, taking 1530 to 6530.
            Find("CoinPack3").GetComponent<PurChaseDetails>().DemoPurchase = true;
            Click("CoinPack3");
            Assert.Equal(6530, StoredCoins);
            // Closing the shop shows an interstitial and sets both coin texts to the stored
            // amount.
            Click("ShopCloseButton");
            Assert.Contains("ads: interstitial shown test-interstitial-id", Printed);
            Assert.Equal("6530", Menu.CoinTextInPlaneSelectionMenu.text);
            Assert.Equal("6530", Menu.CoinTextInGame.text);
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
        }

        [Fact]
        public void J09_RateAndSkiGameOpenTheirUrls_CrossClosesPromotion()
        {
            Boot();
            ToPlaneSelection();
            Click("RateButton");
            Assert.Contains("url: " + Menu.RateUsUrl, Printed);
            // When the address is not a URL, the rate button opens a fixed site instead.
            Menu.RateUsUrl = "not a url";
            Click("RateButton");
            Assert.Contains("url: https://www.studio-games.example", Printed);
            Click("SkiGame");
            Assert.Contains("url: " + Menu.SkiGameurl, Printed);
            Click("CrossButtonForPromotionalPanel");
            Assert.False(Shown("CrossPromotionationalPanel"));
        }

        [Fact]
        public void J10_LevelSelectionStartsUnlockedLevels()
        {
            // Level 2 is unlocked by the save and level 3 is not.
            Unlock(2);
            Boot();
            ToPlaneSelection();
            Click("PlaneSelectButton");
            Assert.Equal(GameStatus.InLevelSelectionMenu, Menu.Status);
            Click("ForwardButtonLevelselection");
            Wait(0.25f);
            Click("ForwardButtonLevelselection");
            // Pressing a locked level leaves the status at level selection.
            Click("Level3");
            Assert.Equal(GameStatus.InLevelSelectionMenu, Menu.Status);
            Wait(0.25f);
            // Back returns to the page of level 2. That level is unlocked and has no introduction,
            // so it starts at once and logs the 30 coins held.
            Click("BackButtonLevelselection");
            Click("Level2");
            Assert.Equal(GameStatus.InGame, Menu.Status);
            Assert.Equal(LevelCondition.Playing, LevelManager.LevelManagerInstance.CurrentLevelCondition);
            Assert.Contains("analytics: Level_Playing 2 = 30", Printed);

            Restart();
            ToPlaneSelection();
            Click("PlaneSelectButton");
            // Level 1 first shows the desert introduction; its start button begins the level,
            // titled Desert-1.
            Click("Level1");
            Assert.True(Shown("DesertIntroductionPanel"));
            Assert.Equal(GameStatus.InIntroductionPanel, Menu.Status);
            Click("StartDesert");
            Assert.Equal("Desert-1", Menu.LevelDetails.text);
            Assert.Equal(GameStatus.InGame, Menu.Status);
        }

        [Fact]
        public void J11_LevelProcessesRunInOrderAndEndInAWin()
        {
            Boot();
            StartLevel(1);
            // Lasers come first, within 3 s, with the fire button hidden. The button shows by 8.5
            // s later, and then missiles and coins appear.
            Assert.False(Shown("FireButton"));
            Assert.True(WaitUntil(() => Count("Lazer(Clone)") > 0, 3));
            Wait(8.5f);
            Assert.True(Shown("FireButton"));
            Assert.True(WaitUntil(() => Count("Missile(Clone)") > 0 && Count("Coin(Clone)") > 0, 3));
            Assert.True(WaitUntil(() => Find("CoinBulkHolder") != null, 12));
            var row = Find("CoinBulkHolder").transform;
            // The bulk coin row places its coins at 10 different x positions.
            Assert.Equal(10, Enumerable.Range(0, row.childCount).Select(i => row.GetChild(i).position.x).Distinct().Count());
            // Level 1 ends in a win within 20 s more, even with no player input.
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 20));
            Assert.True(Shown("GameWinPanel"));
        }

        [Fact]
        public void J12_ThePlaneFliesFiresAndTakesCoinsAndPowerUps()
        {
            Boot();
            StartLevel(1);
            var flight = Flight.FlightReference;
            // The plane starts 1.5 to the right of -LeftCornerPoint.x, checked to 2 decimals.
            Assert.Equal(-DeviceSize.LeftCornerPoint.x + 1.5f, flight.transform.position.x, 2);
            Wait(1);
            var low = flight.transform.position.y;
            // Left alone for a second, the plane sinks; one press lifts it within 0.2 s.
            Click("FlyTheplaneButton");
            Wait(0.2f);
            Assert.True(flight.transform.position.y > low);
            Wait(5);
            // After 5 s without presses, the plane comes to rest at -LeftCornerPoint.y.
            Assert.Equal(-DeviceSize.LeftCornerPoint.y, flight.transform.position.y, 2);

            Assert.True(WaitUntil(() => Count("Coin(Clone)") > 0, 20));
            // The plane steers into coins until the in-game count leaves 30. Several coins may be
            // taken before the check runs, hence the range 31 to 33.
            Assert.True(WaitUntil(() => Menu.CoinTextInGame.text != "30", 6, () => SteerInto("Coin(Clone)")));
            Assert.InRange(int.Parse(Menu.CoinTextInGame.text), 31, 33);
            Click("FireButton");
            Assert.Equal(1, Count("Bullet(Clone)"));

            // A special-bullet power-up made at the plane is picked up within 0.1 s. It plays the
            // pickup sound and gives one shot, and firing that shot hides the power-up button.
            PowerUpManager.PowerUpManagerInstance.GetPowerUp(TypeOfPowerUp.SpecialBullet, flight.transform.position);
            Wait(0.1f);
            Assert.Equal(1, FlightWeaponSystem.FlightWeaponSystemReference.SpecialBulletCount);
            Assert.Contains(SoundManager.SoundManagerInstance.SfxAudioSource, s => s.isPlaying && s.clip.name == "PowerupPickup");
            Click("PowerUpFireButton");
            Assert.Equal(1, Count("SpecialBullet(Clone)"));
            Assert.False(Shown("PowerUpFireButton"));
        }

        [Fact]
        public void J13_HitsDrainHearts_EmptyHeartRespawnsThePlane_LastHeartLoses()
        {
            Boot();
            StartLevel(1);
            // A laser hit removes the plane. Hearts then read 3, with the third still full, so a
            // laser costs a whole heart.
            Assert.True(WaitUntil(() => !FlightManager.IsFlightPresent, 10, () => SteerInto("Lazer(Clone)")));
            Assert.Equal(3, HeartsShown);
            Assert.Equal(1f, HeartFill(2));
            // The plane comes back between 2.9 and 3.2 s after its loss was seen.
            Wait(2.9f);
            Assert.False(FlightManager.IsFlightPresent);
            Wait(0.3f);
            Assert.True(FlightManager.IsFlightPresent);
            Assert.True(WaitUntil(() => !FlightManager.IsFlightPresent, 10, () => SteerInto("Lazer(Clone)")));
            Assert.Equal(2, HeartsShown);
            Assert.True(WaitUntil(() => FlightManager.IsFlightPresent, 4));
            Assert.True(WaitUntil(() => !FlightManager.IsFlightPresent, 20, () => SteerInto("Lazer(Clone)", "Missile(Clone)")));
            Assert.Equal(1, HeartsShown);

            // The test waits until the laser stage is over and the plane is back, so the next hits
            // come only from missiles.
            Assert.True(WaitUntil(() => Count("Lazer(Clone)") == 0 && FlightManager.IsFlightPresent, 10));
            Assert.True(WaitUntil(() => HeartFill(0) < 1, 10, () => SteerInto("Missile(Clone)")));
            // A missile takes only part of a heart: the last heart drops from 1 to 0.65.
            Assert.Equal(0.65f, HeartFill(0), 2);
            // Further missile hits empty the last heart, hide all hearts and bring the lose panel.
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameLooseMenu, 10, () => SteerInto("Missile(Clone)")));
            Assert.Equal(0, HeartsShown);
            Assert.True(Shown("GameLoosePanel"));
        }

        [Fact]
        public void J14_BossFiresFadesShrinksAndPaysOnDeath()
        {
            Unlock(4);
            Boot();
            StartLevel(4);
            // Level 4 holds the boss, placed at LeftCornerPoint.x minus its
            // BossPositionCorrection, and plays the boss music.
            var boss = Find("Boss").GetComponent<Boss>();
            Assert.Equal(DeviceSize.LeftCornerPoint.x - boss.BossPositionCorrection, boss.transform.position.x, 2);
            Assert.Equal("BossAndMiniBossMusic", SoundManager.SoundManagerInstance.SoundAudioSource.clip.name);
            // A custom tint shows that fading changes only alpha. During teleport-off, red, green
            // and blue stay and alpha is 0.5; teleport-on restores alpha 1. The boss fires
            // meanwhile.
            boss.AttachedRenderer[0].color = new Color(1f, 0.2f, 0.6f);
            Assert.True(WaitUntil(() => boss.BossTeleportCondition == BossTeleport.TeleportOffInProgress, 7));
            Assert.Equal(new Color(1f, 0.2f, 0.6f, 0.5f), boss.AttachedRenderer[0].color);
            Assert.True(Count("BossWeapon(Clone)") > 0);
            Assert.True(WaitUntil(() => boss.BossTeleportCondition == BossTeleport.TeleportOnInProgress, 4));
            Assert.Equal(1f, boss.AttachedRenderer[0].color.a);

            Assert.True(WaitUntil(() => boss.BossPresentHealth < 1000, 10, () =>
            {
                HoldFlightAt(0);
                TryClick("FireButton");
            }));
            // The health bar's x scale is health * 2 / 1000, so 900 health gives 1.8.
            Assert.Equal(boss.BossPresentHealth * 2f / 1000f, boss.GreenHelathBar.transform.localScale.x, 3);
            Assert.True(WaitUntil(() => boss.BossPresentHealth <= 0, 60, () =>
            {
                HoldFlightAt(0);
                TryClick("FireButton");
            }));
            // The kill pays 1000 on top of the 30 from the day 0 claim, making 1030.
            Assert.Equal("1030", Menu.CoinTextInGame.text);
            Assert.True(Shown("Boss Blast"));
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 2));
            // Winning level 4 shows the desert-end panel, and next leads to the snow introduction
            // for level 5.
            Assert.True(Shown("GameWinDesert"));
            Click("NextLevelButton");
            Assert.True(Shown("SnowIntroductionPanel"));
            Assert.Equal(GameStatus.InIntroductionPanel, Menu.Status);
            Click("StartSnow");
            Assert.Equal("Snow-5", Menu.LevelDetails.text);
        }

        [Fact]
        public void J15_MiniBossFiresTakesHitsBlastsDropsItsPowerUpAndWins()
        {
            Unlock(3);
            Boot();
            StartLevel(3);
            var miniBoss = Find("MiniBoss").GetComponent<MiniBoss>();
            // The mini boss stands at LeftCornerPoint.x - 1.2 and fires within 3 s.
            Assert.Equal(DeviceSize.LeftCornerPoint.x - 1.2f, miniBoss.transform.position.x, 2);
            Assert.True(WaitUntil(() => Count("BossWeapon(Clone)") > 0, 3));
            // Bullets from a plane held at height 0 wear the mini boss down until it is ready to
            // be destroyed. It then blasts, its root object goes within 2 s, and a full-life
            // power-up is left behind.
            Assert.True(WaitUntil(() => miniBoss.CurrentMiniBossCondition == MiniBossCoindition.ReadyForDestroy, 60, () =>
            {
                HoldFlightAt(0);
                TryClick("FireButton");
            }));
            Assert.True(Shown("MiniBossBlast"));
            Assert.True(WaitUntil(() => Find("MiniBossRoot(Clone)") == null, 2));
            Assert.Contains(EngineLoop.AllObjects(), g => g.name == "PowerUp(Clone)" && g.GetComponent<PowerUp>().PowerOfType == TypeOfPowerUp.FullLife);
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 1));
        }

        [Fact]
        public void J16_TankDrivesAimsFiresAndBlastsIntoAPowerUp()
        {
            Unlock(2);
            Boot();
            StartLevel(2);
            // The tank appears within 11 s. Over one second its x falls and the bazooka turns from
            // the identity rotation.
            Assert.True(WaitUntil(() => Find("Tank(Clone)") != null, 11));
            var tank = Find("Tank(Clone)");
            var startX = tank.transform.position.x;
            Wait(1);
            Assert.True(tank.transform.position.x < startX);
            Assert.NotEqual(Quaternion.identity, tank.GetComponent<TanakManager>().Bazooka.transform.rotation);
            Assert.True(WaitUntil(() => Count("TankShell(Clone)") > 0, 3));
            // Shells already out are set aside, so the shell checked is one fired after the plane
            // was held at height 4.5.
            var fired = EngineLoop.AllObjects().Where(g => g.name == "TankShell(Clone)").ToList();
            GameObject NewShell() => EngineLoop.AllObjects().FirstOrDefault(g => g.name == "TankShell(Clone)" && !fired.Contains(g));
            Assert.True(WaitUntil(() => NewShell() != null, 3, () => HoldFlightAt(4.5f)));
            var shell = NewShell().transform;
            var from = shell.position;
            var plane = Flight.FlightReference.transform.position;
            EngineLoop.Frame();
            var moved = shell.position - from;
            // The shell's step in one frame must point at the plane, so the cross product of the
            // step and the vector from the shell to the plane must be 0. A step of (-1, 0.5) with
            // the plane at (-4, 2) from the shell gives -1*2 - 0.5*(-4) = 0.
            Assert.Equal(0f, moved.x * (plane.y - from.y) - moved.y * (plane.x - from.x), 3);

            // A bomb power-up arms the power-up button. The bomb it fires is moved onto the tank,
            // blasts within 0.1 s and is gone within 0.7 s.
            PowerUpManager.PowerUpManagerInstance.GetPowerUp(TypeOfPowerUp.Bomb, Flight.FlightReference.transform.position);
            Wait(0.05f);
            Click("PowerUpFireButton");
            Find("Bomb(Clone)").transform.position = tank.transform.position;
            Assert.True(WaitUntil(() => Shown("BombBlast"), 0.1f));
            Assert.True(WaitUntil(() => Find("Bomb(Clone)") == null, 0.7f));
            // Bullets fired at the tank's height then disable its collider. The tank blasts, is
            // removed within 1.2 s and leaves a bomb power-up.
            Assert.True(WaitUntil(() => !tank.GetComponent<Collider2D>().enabled, 12, () =>
            {
                HoldFlightAt(tank.transform.position.y);
                TryClick("FireButton");
            }));
            Assert.True(Shown("TankBlast"));
            Assert.True(WaitUntil(() => Find("Tank(Clone)") == null, 1.2f));
            Assert.Contains(EngineLoop.AllObjects(), g => g.name == "PowerUp(Clone)" && g.GetComponent<PowerUp>().PowerOfType == TypeOfPowerUp.Bomb);
        }

        [Fact]
        public void J17_PauseStopsTime_LeavingAsksThenAbortsKeepingCoins()
        {
            Boot();
            ToPlaneSelection();
            Click("PlaneSelectButton");
            Click("Level1");
            Click("StartDesert");
            Assert.True(WaitUntil(() => Count("Lazer(Clone)") > 0, 3));
            Click("PauseButton");
            // Pause sets timeScale to 0, and the stub's deltaTime is frame step times timeScale,
            // so the laser stays put through a second of frames.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(GameStatus.InPauseMenu, Menu.Status);
            var laser = Find("Lazer(Clone)");
            var x = laser.transform.position.x;
            Wait(1);
            Assert.Equal(x, laser.transform.position.x);
            // The pause panel's music button also stops the music.
            Click("MusicOnButtonInPausePanel");
            Assert.False(SoundManager.SoundManagerInstance.SoundAudioSource.isPlaying);
            Click("Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameStatus.InGame, Menu.Status);

            Click("PauseButton");
            // Leaving asks first. No returns to the inner pause panel; Yes returns to plane
            // selection with time running and the 30 coins kept.
            Click("BackToMainMenuButtonFromGame");
            Click("PausePanelNoButton");
            Assert.True(Shown("PauseInsidePausePanel"));
            Click("BackToMainMenuButtonFromGame");
            Click("PausePanelYesButton");
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
            Assert.True(Shown("PlaneSelectionPanel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(30, StoredCoins);
            Wait(0.4f);
            Assert.Null(Find("Plane(Clone)"));
        }

        [Fact]
        public void J18_WinUnlocksNext_NextLevelGoesOn_LastLevelThanks()
        {
            // Level 5 is unlocked so that StartLevel can reach it after the restart.
            Unlock(5);
            Boot();
            StartLevel(1);
            // Winning level 1 stores Desert2, plays the win music and shows no desert-end panel,
            // which J14 sees only after level 4.
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 31));
            Assert.Equal(1, PlayerPrefs.GetInt("Desert2"));
            Assert.Equal("WinMusic", SoundManager.SoundManagerInstance.SoundAudioSource.clip.name);
            Assert.False(Shown("GameWinDesert"));
            Click("NextLevelButton");
            Wait(0.1f);
            Assert.Equal("Desert-2", Menu.LevelDetails.text);
            Assert.Equal(LevelCondition.Playing, LevelManager.LevelManagerInstance.CurrentLevelCondition);

            Restart();
            StartLevel(5);
            // Level 5 is won within 16 s and shows the snow-end panel. Next from there thanks the
            // player, and the way back leads to plane selection with coins still at 30.
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 16));
            Assert.True(Shown("GameWinSnow"));
            Click("NextLevelButton");
            Assert.True(Shown("ThankYouPanel"));
            Click("BackTomainMenuButtonFromThankYou");
            Assert.True(Shown("PlaneSelectionPanel"));
            Assert.Equal(30, StoredCoins);
        }

        [Fact]
        public void J19_LoseShowsOverlay_FreeCoins_Restart_BackToMenu()
        {
            Boot();
            StartLevel(1);
            Assert.True(WaitUntil(() => HeartsShown == 0, 30, () => SteerInto("Lazer(Clone)", "Missile(Clone)")));
            // Pause is ignored once the level is lost: time keeps running and the status moves to
            // the lose menu.
            Click("PauseButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.NotEqual(GameStatus.InPauseMenu, Menu.Status);
            Wait(0.1f);
            Assert.Equal(GameStatus.InGameLooseMenu, Menu.Status);
            Assert.True(Shown("GameLooseDesert"));
            Assert.Equal("LooseMusic", SoundManager.SoundManagerInstance.SoundAudioSource.clip.name);
            // The free-coin reward video is shown, and the in-game count must then read 130.
            Click("FreecoinbuttonForgameLoose");
            Assert.Contains("ads: reward video shown test-reward-video-id", Printed);
            Assert.Equal("130", Menu.CoinTextInGame.text);
            Wait(1);
            // Restart replays the level with 4 hearts and hides the lose panel.
            Click("RestartButton");
            Wait(0.1f);
            Assert.Equal(LevelCondition.Playing, LevelManager.LevelManagerInstance.CurrentLevelCondition);
            Assert.Equal(4, HeartsShown);
            Assert.False(Shown("GameLooseDesert"));

            var lost = WaitUntil(() => Menu.Status == GameStatus.InGameLooseMenu, 30, () => SteerInto("Lazer(Clone)", "Missile(Clone)"));
            Assert.True(lost);
            Click("BackTomainMenuButtonFromLoose");
            Assert.True(Shown("PlaneSelectionPanel"));
            // Going back to the menu stores the in-game count, which is at least the 130 reached
            // before.
            Assert.Equal(int.Parse(Menu.CoinTextInGame.text), StoredCoins);
            Assert.True(StoredCoins >= 130);
        }

        [Fact]
        public void J20_BackKeyFollowsEachStatus()
        {
            Boot();
            Click("GameStartButton");
            // Each back press follows the status: reward panel to banner, plane selection to
            // story, story to banner, banner to exit prompt. A further press on the exit prompt
            // changes nothing.
            Escape();
            Assert.Equal(GameStatus.InBannerMenu, Menu.Status);
            ToPlaneSelection();
            Escape();
            Assert.Equal(GameStatus.InStoryPnael, Menu.Status);
            Escape();
            Assert.Equal(GameStatus.InBannerMenu, Menu.Status);
            Escape();
            Assert.Equal(GameStatus.InExitMenu, Menu.Status);
            Escape();
            Assert.Equal(GameStatus.InExitMenu, Menu.Status);
            Click("ExitPanelNoButton");
            Click("GameStartButton");
            Click("StoryPanlButton");
            // Back from settings or from the shop returns to plane selection.
            foreach (var button in new[] { "SettingButton", "ShopSelectionButton" })
            {
                Click(button);
                Escape();
                Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
                Assert.True(Shown("PlaneSelectionPanel"));
            }
            Click("ForwardButtonPlaneselection");
            Click("BuyPlane2");
            // Back from the purchase prompt, and back from level selection, both return to plane
            // selection.
            Escape();
            Assert.True(Shown("PlaneSelectionPanel"));
            Click("PlaneSelectButton");
            Escape();
            Assert.Equal(GameStatus.InPlaneSelectionMenu, Menu.Status);
            Click("PlaneSelectButton");
            Click("Level1");
            // Back from the introduction returns to level selection and hides the introduction
            // panel.
            Escape();
            Assert.Equal(GameStatus.InLevelSelectionMenu, Menu.Status);
            Assert.True(Shown("LevelSelectionPanel") && !Shown("IntroductionPanel"));
            Click("Level1");
            Click("StartDesert");
            // In game, back pauses with timeScale 0, and a second press resumes with timeScale 1.
            Escape();
            Assert.Equal(GameStatus.InPauseMenu, Menu.Status);
            Assert.Equal(0f, Time.timeScale);
            Escape();
            Assert.Equal(GameStatus.InGame, Menu.Status);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void J21_MusicFollowsTheGame_EffectsPlayOnlyWhenOn()
        {
            Boot();
            var sound = SoundManager.SoundManagerInstance;
            AudioSource Effect(AudioclipListForSfx effect) => sound.SfxAudioSource[(int)effect];
            // The menu music plays from boot, and a button press plays the click effect.
            Assert.Equal("MainMenuMusic", sound.SoundAudioSource.clip.name);
            Assert.True(sound.SoundAudioSource.isPlaying);
            Click("GameStartButton");
            Assert.True(Effect(AudioclipListForSfx.ButtonClick).isPlaying);
            Click("0");
            Click("StoryPanlButton");
            Click("PlaneSelectButton");
            Click("Level1");
            Click("StartDesert");
            // Starting a level switches to gameplay music, and picking up coins and firing play
            // their effects.
            Assert.Equal("GameplayMusic", sound.SoundAudioSource.clip.name);
            Assert.True(WaitUntil(() => Effect(AudioclipListForSfx.CollectCoin).isPlaying, 30, () => SteerInto("Coin(Clone)")));
            Wait(1);
            Click("FireButton");
            Assert.True(Effect(AudioclipListForSfx.BulletFire).isPlaying);

            Click("PauseButton");
            // With effects turned off in the pause panel, firing plays nothing and no effect
            // source is playing.
            Click("SfxOnButtonInPausePanel");
            Click("Resume");
            Wait(1);
            Click("FireButton");
            Assert.False(Effect(AudioclipListForSfx.BulletFire).isPlaying);
            Assert.DoesNotContain(sound.SfxAudioSource, s => s.isPlaying);
        }

        [Fact]
        public void J22_AnalyticsLogsAfterSetup()
        {
            Prefs(("Coin", 200));
            Boot();
            // Boot logs the device id as the user id and a Started event, and marks analytics as
            // set up.
            Assert.Contains("analytics: user id " + SystemInfo.deviceUniqueIdentifier, Printed);
            Assert.Contains("analytics: Started", Printed);
            Assert.True(AnalyticsManager.isInitialized);
            ToPlaneSelection();
            Click("ForwardButtonPlaneselection");
            Click("BuyPlane2");
            // Events carry the coin count: 200 seeded plus 30 from the day 0 claim.
            Assert.Contains("analytics: plane_purchase_tried  Plane2 = 230", Printed);
            Click("PlanePurchaseDenyNo");
            Click("PlaneSelectButton");
            Click("Level1");
            Click("StartDesert");
            Assert.Contains("analytics: Level_Playing 1 = 230", Printed);
        }

        [Fact]
        public void J23_AdsShowAfterLevelAndOnShopClose_RewardVideoPays()
        {
            Boot();
            StartLevel(1);
            Assert.True(WaitUntil(() => Menu.Status == GameStatus.InGameWinMenu, 31));
            // A finished level shows an interstitial.
            Assert.Contains("ads: interstitial shown test-interstitial-id", Printed);
            Click("FreecoinbuttonForgamewin");
            Click("FreecoinbuttonForgamewin");
            // After both free-coin presses the in-game count reads 230, and going back to the menu
            // stores that amount.
            Assert.Equal("230", Menu.CoinTextInGame.text);
            Click("BackTomainMenuButtonFromWin");
            Assert.Equal(230, StoredCoins);
            Click("ShopSelectionButton");
            Click("ShopCloseButton");
            // Closing the shop shows a second interstitial, so exactly two are printed.
            Assert.Equal(2, Printed.Split('\n').Count(l => l.StartsWith("ads: interstitial shown")));
        }

        [Fact]
        public void J24_EachLevelShowsOnlyItsScrollingBackground()
        {
            Unlock(5);
            Boot();
            StartLevel(1);
            Assert.True(Shown("DesertBackground") && !Shown("SnowBackground"));
            // The desert background scrolls: its texture offset x grows over a second.
            var material = Find("DesertBackground").GetComponent<Renderer>().material;
            var before = material.mainTextureOffset.x;
            Wait(1);
            Assert.True(material.mainTextureOffset.x > before);
            Click("PauseButton");
            Click("BackToMainMenuButtonFromGame");
            Click("PausePanelYesButton");
            Click("PlaneSelectButton");
            // Back from the first level page wraps to the page of level 5, whose snow background
            // replaces the desert one.
            Click("BackButtonLevelselection");
            Click("Level5");
            Click("StartSnow");
            Assert.True(Shown("SnowBackground") && !Shown("DesertBackground"));
        }

        [Fact]
        public void J25_SceneComponentsDoWhatTheirFilesSay()
        {
            Unlock(2);
            Boot();
            // DeviceSize takes the screen width, 1920 in the stub, and the world height of the
            // screen's top-right corner.
            Assert.Equal(DeviceSize.SizeinX, Screen.width);
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y, DeviceSize.LeftCornerPoint.y);
            StartLevel(2);
            // A fired bullet is gone after 2.1 s.
            Click("FireButton");
            Assert.Equal(1, Count("Bullet(Clone)"));
            Wait(2.1f);
            Assert.Equal(0, Count("Bullet(Clone)"));

            // Components that no scene of the game places, placed as a designer's scene would.
            var score = new GameObject("Score");
            score.AddComponent<UnityEngine.UI.Text>();
            score.AddComponent<ScoreTextScript>();
            ScoreTextScript.coinAmount = 12;
            var enemy = new GameObject("Enemy");
            // The Animator, the Muzzle child and the collider are added before Enemy, so they are
            // already on the object when it arrives.
            enemy.transform.position = new Vector3(0, 4.4f, 0);
            enemy.AddComponent<Animator>();
            new GameObject("Muzzle").transform.SetParent(enemy.transform, false);
            enemy.AddComponent<BoxCollider2D>();
            enemy.AddComponent<Enemy>();
            // After 1.1 s the score text shows the static count of 12, and the enemy has fired a
            // missile at its own height, 4.4.
            Wait(1.1f);
            Assert.Equal("12", score.GetComponent<UnityEngine.UI.Text>().text);
            Assert.Contains(EngineLoop.AllObjects(), g => g.name == "Missile(Clone)" && g.transform.position.y == 4.4f);

            var bullet = FlightWeaponSystem.FlightWeaponSystemReference.FiringBullet;
            // Bullets placed in the enemy's row at x -3 hit it one at a time; it survives four and
            // is gone after the fifth.
            for (int hit = 1; hit <= 5; hit++)
            {
                Assert.NotNull(Find("Enemy"));
                Object.Instantiate(bullet).transform.position = new Vector3(-3, 4.4f, 0);
                Wait(0.4f);
            }
            Assert.Null(Find("Enemy"));
        }
    }
}
