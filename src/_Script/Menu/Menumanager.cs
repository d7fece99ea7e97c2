/*
 * Runs the menus and in-game interface of one Unity scene from a single MonoBehaviour. Awake
 * attaches a handler to each Inspector-assigned button and then resets the panels to the banner
 * screen. The Status value records which screen is showing. Button handlers and the Escape-key
 * switch in AndroidExit read it to decide what to do, so each panel change must also set it. Coins
 * live in _coin during play and are copied to the PlayerPrefs key "Coin" by StoreCoin and
 * OnApplicationQuit, and reread from there at several menu steps. Plane and level carousels step
 * through holder children behind a short per-press lock. Hearts under HeartBar act as lives:
 * SetHealthOfTheHeart drains the current heart, and ReduceHeart spends a heart and either respawns
 * the flight or ends the level through OnLevelComplete and ShowWin.
 */
using System;
using System.Collections;
using _Script.LevelDesign;
using _Script.Menu.DailyRewards;
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using _Script.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace _Script.Menu
{
    /// <summary>
    /// Holds scene references set in the Inspector. Awake calls onClick.AddListener and SetActive
    /// on the referenced buttons and panels without null checks, so the scene must assign them.
    /// SetActiveFire is the one method here that tests its button for null first.
    /// </summary>
    public class Menumanager : MonoBehaviour
    {
        /// <summary>
        /// Current screen. AndroidExit switches on it, and GameStartButton and FireButton refuse to
        /// act unless it holds the expected value. A panel change that leaves it stale makes the
        /// Escape key step back from the wrong screen.
        /// </summary>
        [Header("Location of the game")]
        public GameStatus Status;

        /// <summary>
        /// Used only when Uri.IsWellFormedUriString accepts it as an absolute URI. Anything else,
        /// including null or empty, makes the Rate button open a fixed fallback address instead.
        /// </summary>
        [Space(20)]
        [Header("Open url for retting:")]
        public string RateUsUrl;

        /// <summary>
        /// A null or empty value falls back to a fixed address. Any other text goes straight to
        /// Application.OpenURL, without the absolute-URI test that RateUsUrl gets.
        /// </summary>
        [Space(20)]
        [Header("Open url for ski game")]
        public string SkiGameurl;
        
        /// <summary>
        /// Still wired in Awake, so it must be assigned. A click creates flight 0 and swaps
        /// GameBeforePanel for OnGamePanel, without going through the level-start path that
        /// StartIntroductionLevel uses.
        /// </summary>
        [Space(50)]
        [Header("Button That Start the game ")]
        [Obsolete("Button is not in use ")]
        public Button PlayButton;
        
        [Header("Fire Button ")]
        public Button FireButton;
        
        /// <summary>
        /// Shown by SetActivePowerUpButton. Restart, abort, win, loss, next level and back-to-menu
        /// each hide it again, so a collected power-up does not stay visible into the next screen
        /// or level.
        /// </summary>
        [Header("Fire Power up")]
        public Button PowerUpFireButton;
        
        /// <summary>
        /// Its handler only calls FlightManager.Fly. It has no Status check and no click sound,
        /// unlike most buttons here.
        /// </summary>
        [Header("Fly the plane.")]
        public Button FlyTheplaneButton;

        [Header("Pause Button ")]
        public Button PauseButton;

        [Header("GameStart Button.")]
        public Button GameStartButton;

        [Header("Resume button")]
        public Button Resume;

        [Header("Exit Yes Button")]
        public Button ExitPanelYesButton;
        
        [Header("Exit NO Button")]
        public Button ExitPanelNoButton;
        
        [Header("Pause Yes Button")]
        public Button PausePanelYesButton;
        
        [Header("Pause NO Button")]
        public Button PausePanelNoButton;
        
        [Header("Back to main menu from game ")]
        public Button BackToMainMenuButtonFromGame;
        
        [Header("Restart the current level.")]
        public Button RestartButton;

        [Header("Back to main menu for loose")]
        public Button BackTomainMenuButtonFromLoose;

        [Header("Back to main menu for win")]
        public Button BackTomainMenuButtonFromWin;
        
        [Header("Next level button.")]
        public Button NextLevelButton;
        
        [Header("Thank you Panel Main menu button")]
        public Button BackTomainMenuButtonFromThankYou;

        [Header("Setting button")]
        public Button SettingButton;

        [Header("Shop button")]
        public Button ShopSelectionButton;

        [Header("Shop Close button")]
        public Button ShopCloseButton;

        [Header("Rate button")]
        public Button RateButton;

        [Header("Exit Button from Setting panel")]
        public Button SettingExitButton;

        /// <summary>
        /// These On/Off pairs work as toggles. Each handler hides the pressed button, shows its
        /// partner and tells SoundManager the new state. SettingButton picks which button of each
        /// pair starts visible from SoundManager.IsSfxon and IsSoundOn, and treats the None state
        /// as on.
        /// </summary>
        [Space(20)]
        [Header("Music On Button in Setting Panel")]
        public Button MusicOnButtonInSettingPanel;
        
        [Header("Music Off Button in Setting Panel")]
        public Button MusicOffButtonInSettingPanel;
        
        [Header("Sfx On button in Setting Panel")]
        public Button SfxOnButtonInSettingPanel;
        
        [Header("Sfx Off button in Setting Panel")]
        public Button SfxOffButtonInSettingPanel;

        /// <summary>
        /// Same toggle scheme as the setting-panel pairs, but the starting buttons are set by the
        /// PauseButton handler. Pausing through the Escape key does not refresh them.
        /// </summary>
        [Header("Music On Button in Pause Panel")]
        public Button MusicOnButtonInPausePanel;
        
        [Header("Music Off Buttonin Pause Panel")]
        public Button MusicOffButtonInPausePanel;

        [Header("Sfx On button in Pause Panel")]
        public Button SfxOnButtonInPausePanel;
        
        [Header("Sfx Off button in Pause Panel")]
        public Button SfxOffButtonInPausePanel;
        
        [Header("Yes Button For purchase Plane")]
        public Button PlanePurchaseConfirmYes;

        [Header("No Button For purchase Plane")]
        public Button PlanePurchaseDenyNo;

        [Header("Storypanel button.")]
        public Button StoryPanlButton;
        
        /// <summary>
        /// Both free-coin buttons request a reward video from AdsManager only outside the editor.
        /// In the editor a click does nothing.
        /// </summary>
        [Header("Free Coin Button In win ")]
        public Button FreecoinbuttonForgamewin;

        [Header("Free Coin Button In loose")]
        public Button FreecoinbuttonForgameLoose;
        
        /// <summary>
        /// The five start buttons share StartIntroductionLevel. Which level runs comes from
        /// LevelManager's current level, not from the button pressed; the button only closes the
        /// introduction panels and starts it.
        /// </summary>
        [Header("Strt Desert")]
        public Button StartDesert;
        
        [Header("Strt Snow")]
        public Button StartSnow;

        [Header("Start Forest")]
        public Button StartForest;

        [Header("Start City")]
        public Button StartCity;

        [Header("Start Sea")]
        public Button StartSea;
        
        /// <summary>
        /// Closes the promotional panel that GameStartButton opens.
        /// </summary>
        [Header("Cross Button for promotional panel")]
        public Button CrossButtonForPromotionalPanel;
        
        [Header("Ski game.")]
        public Button SkiGame;
        
        /// <summary>
        /// Shown while the game is frozen with Time.timeScale at 0. Every path that hides it during
        /// play must also put timeScale back to 1, as Resume, the InPauseMenu branch of AndroidExit
        /// and OnlevelAborted do.
        /// </summary>
        [Space(50)]
        [Header("Pause Button")]
        public GameObject PausePanel;
        
        /// <summary>
        /// The pause panel holds two views: this one, and ExitPanelOfPausePanel, the "leave the
        /// level?" confirmation. The handlers swap between them and show one at a time.
        /// </summary>
        [Header("Pause panel inside pause")]
        public GameObject PauseInsidePausePanel;

        [Header("Exit panel for pause panel")]
        public GameObject ExitPanelOfPausePanel;
        
        [Header("Panel activated before game")]
        public GameObject GameBeforePanel;

        [Header("Panel That will be at the begining ")]
        public GameObject BannerPanel;
        
        [Header("Panel activated in game ")]
        public GameObject OnGamePanel;

        [Header("Daily Reward Panel.")]
        public GameObject DailyRewardPanel;

        [Header("Selection panel")]
        public GameObject SelectionPanel;

        [Header("Plane selection Panel")]
        public GameObject PlaneSelectionPanel;

        [Header("Level Selection Panel")]
        public GameObject LevelSelectionPanel;

        /// <summary>
        /// One shared win panel plus an overlay per environment. The overlay is picked by comparing
        /// LevelManager.CurrentLevelInstance.LevelName with "Desert", "Snow", "Forest", "City" or
        /// "Sea"; any other name gets the shared panel only.
        /// </summary>
        [Header("Game win panel.")]
        [Tooltip("Game win panel.")]
        public GameObject GameWinPanel;
        
        [Header("Game win For snow")]
        public GameObject GameWinSnow;
        
        [Header("Game win for desert.")]
        public GameObject GameWinDesert;
        
        [Header("Game win for City.")]
        public GameObject GameWinCity;
        
        [Header("Game win for Sea.")]
        public GameObject GameWinSea;

        /// <summary>
        /// Shared loss panel. ShowWin adds the matching environment overlay on each loss, by the
        /// same LevelName comparison used for wins.
        /// </summary>
        [Header("Game Loose panel.")]
        [Tooltip("Game loose panel.")]
        public GameObject GameLoosePanel;
        
        [Header("Game loose Desert")]
        public GameObject GameLooseDesert;
        
        [Header("Game loose Forest")]
        public GameObject GameLooseForest;

        [Header("Game loose City")]
        public GameObject GameLooseCity;
        
        [Header("Game loose Sea")]
        public GameObject GameLooseSea;
        
        [Header("Game Win Forest")]
        public GameObject GameWinForest;
        
        [Header("Game loose Snow")]
        public GameObject GameLooseSnow;

        [Tooltip("Game Running panel.")]
        [Header("Game Running Panel.")]
        public GameObject GameRunningPanel;
        
        

        [Header("Thank you panel")]
        public GameObject ThankYouPanel;

        [Header("Exit panel.")]
        public GameObject ExitPanel;

        [Header("Setting Panel")]
        public GameObject SettingPanel;

        [Header("Plane Purchase Panel.")]
        public GameObject PlanePurchasepanel;

        [Header("In App Purchase Panel.")]
        public GameObject ShopPanel;

        [Header("Story Panel.")]
        public GameObject StoryPanel;

        /// <summary>
        /// Parent of the five environment introduction panels. NextLevel opens it together with the
        /// panel of the environment that follows the finished one. StartIntroductionLevel, or
        /// Escape, closes them all.
        /// </summary>
        [Header("Introduction Panel")]
        public GameObject IntroductionPanel;

        [Header("Desert Introduction Panel")]
        public GameObject DesertIntroductionPanel;

        [Header("Snow Introduction Panel")]
        public GameObject SnowIntroductionPanel;

        [Header("Forest Introduction Panel")]
        public GameObject ForestIntroductionPanel;

        [Header("City Introduction Panel")]
        public GameObject CityIntroductionPanel;

        [Header("Sea Introduction Panel")]
        public GameObject SeaIntroductionPanel;

        [Header("Cross promotional Panel")]
        public GameObject CrossPromotionationalPanel;

        /// <summary>
        /// Shows _coin during play. UpdateCoin refreshes it without touching PlayerPrefs.
        /// </summary>
        [Space(50)]
        [Header("Coin Text")]
        public Text CoinTextInGame;

        [Header("Level Details")]
        public Text LevelDetails;

        [Header("Coin Text in PlaneSelection")]
        public Text CoinTextInPlaneSelectionMenu;

        [Header("Coin Text in Planepurchase")]
        public Text CoinTextInPlanePurchaseMenu;
       
        [Space(50)]
        [Header("Next button suppresed Image .")]
        public Sprite NextButtonSuppresedImgae;

        /// <summary>
        /// SetActivePowerUpButton reads indexes 0 and 1 directly, so the array needs at least two
        /// sprites before a SpecialBullet power-up can be shown.
        /// </summary>
        [Header("Power up sprite for button")]
        [Tooltip(" Zero index for Bomb and One index for Special Bullet")]
        public Sprite[] PowerUpSprite;

        [Header("Sprite Image")]
        public Image ImageForPowerUpSprite;
        
        /// <summary>
        /// Each child is one heart. Its own first child carries the Image whose fillAmount is that
        /// heart's health, from 0 to 1. Hearts are spent from the last active child backwards and
        /// added back in child order, so the active hearts stay a run starting at index 0.
        /// </summary>
        [Space(50)]
        [Header("Heart Bar")]
        public Transform HeartBar;

        /// <summary>
        /// Set by the first Awake only. A later instance keeps the earlier reference and is not
        /// removed.
        /// </summary>
        public static Menumanager MenumanagerReference;
        /// <summary>
        /// In-memory coin count. UpdateCoin adds to it during play, and StoreCoin or
        /// OnApplicationQuit writes it to PlayerPrefs. Several handlers overwrite it from
        /// PlayerPrefs, so coins added through UpdateCoin but not yet stored are replaced at those
        /// points.
        /// </summary>
        private int _coin;

        [Space(50)]
        [Header("Plane Holder.")]
        public GameObject PlaneHolder;

        [Header("Get Next Flight.")]
        public Button ForwardButtonPlaneselection;

        [Header("Get Previous Flight.")]
        public Button BackButtonPlaneselection;

        /// <summary>
        /// Starts at 0, which assumes the first child of PlaneHolder is the plane shown when the
        /// scene opens. It is changed only through the NextButtonIndex and BackButtonIndex getters.
        /// </summary>
        private int _currentActivatedIndex; //seleted plane index
        /// <summary>
        /// Acts as a busy flag for a carousel. Any value other than None means a move is in
        /// progress, and further presses are ignored until the coroutine sets it back to None.
        /// </summary>
        private enum ClickReceived
        {
            Forward,
            Previous,
            None,
        }
        // To indicate forward or previous button is active or not
        private ClickReceived _currentClickReceivedConditionForPlane = ClickReceived.None;

        /// <summary>
        /// Children are the level entries, shown one at a time by GetLevel.
        /// _currentActivatedIndexForLevel starts at 0, so the first child should be the visible one
        /// at start.
        /// </summary>
        [Header("Level Holder.")]
        public GameObject LevelHolder;

        [Header("Get Next Level.")]
        public Button ForwardButtonLevelselection;
       
        [Header("Get Previous Level.")]
        public Button BackButtonLevelselection;
        
        private int _currentActivatedIndexForLevel; //seleted level index
        private ClickReceived _currentClickReceivedConditionForLevel=ClickReceived.None;

        /// <summary>
        /// Reads and writes the PlayerPrefs key "Coin" and returns 0 when the key is missing. Each
        /// get goes to PlayerPrefs, so it can differ from _coin until StoreCoin runs.
        /// </summary>
        public int CoinPlayerPreference
        {
            get => PlayerPrefs.GetInt("Coin",0);
            set => PlayerPrefs.SetInt("Coin",value);
        }
        /// <summary>
        /// Wires every button first, then resets the panels. Unity runs this before OnEnable, so
        /// the DailyRewardManager subscription comes after the handlers exist.
        /// </summary>
        private void Awake()
        {
            if(MenumanagerReference ==null)
            {
                MenumanagerReference  = this;
            }

            // Makes sure the game does not open in the pause view whatever state the scene was
            // saved in.
            if(PausePanel.activeInHierarchy)
            {
                PausePanel.SetActive(false);
            }
            
            CrossButtonForPromotionalPanel.onClick.AddListener(()=>
            {
                SoundManager.SoundManagerInstance.SetSfx =AudioclipListForSfx.ButtonClick;
                CrossPromotionationalPanel.SetActive(false);
            });
            
            SkiGame.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx =AudioclipListForSfx.ButtonClick;

                // IsNullOrEmpty covers both a field cleared in the Inspector and one never set.
                if (string.IsNullOrEmpty(SkiGameurl))
                {
                    Application.OpenURL("http://www.studio-games.example/");
                }
                else
                {
                    Application.OpenURL(SkiGameurl);  
                }   
            });
            
            
            FlyTheplaneButton.onClick.AddListener(() =>
            {
                FlightManager.FlightManagerInstance.Fly();
            });
            
            // Next level for win
            NextLevelButton.onClick.AddListener(NextLevel);

            // Back to main menu for loose
            BackTomainMenuButtonFromLoose.onClick.AddListener(BackToMainMenu);
            // Win, loss and thank-you screens all leave through BackToMainMenu, which hides every
            // win and loss overlay, not just the current one.
            BackTomainMenuButtonFromWin.onClick.AddListener(BackToMainMenu);
            BackTomainMenuButtonFromThankYou.onClick.AddListener(BackToMainMenu);
            
            // Restart the level if player dies.
            RestartButton.onClick.AddListener(() =>
            {
                // Gameplay music is requested before the panels change, replacing the loss music
                // that ShowWin started.
                SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.GameplayMusic;
                
                // Only the overlay matching the current level's name is hidden, because ShowWin
                // shows only that one. A name outside the five cases leaves all overlays
                // untouched.
                switch (LevelManager.CurrentLevelInstance.LevelName)
                {
                    case "Desert" :
                        GameLooseDesert.SetActive(false);
                        break;
                    case "Snow" :
                        GameLooseSnow.SetActive(false);
                        break;
                    case "Forest" :
                        GameLooseForest.SetActive(false);
                        break;
                    case "City" :
                        GameLooseCity.SetActive(false);
                        break;
                    case "Sea" :
                        GameLooseSea.SetActive(false);
                        break;
                    default:
                        break;
                }
                
                if (GameLoosePanel.activeInHierarchy)
                {
                    GameLoosePanel.SetActive(false);
                }

                if (!GameRunningPanel.activeInHierarchy)
                {
                    GameRunningPanel.SetActive(true);
                }

                if (PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(false);
                }
                
                // The condition is reset to Initialized before StartAnewLevel runs, so the restart
                // begins from the same condition StartIntroductionLevel sets for a fresh start.
                LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.Initialized;
                LevelManager.LevelManagerInstance.StartAnewLevel();
            });

           
            // plane selection for forward direction 
            ForwardButtonPlaneselection.onClick.AddListener(() =>
            {
                // The click sound plays on each press, even when GetPlane then ignores the press
                // because a move is already in progress.
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                SetPlane(true);
            });

            // plane selection for previous direction 
            BackButtonPlaneselection.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                SetPlane(false);
            });

            ForwardButtonLevelselection.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                SetLevel(true);
            });

            BackButtonLevelselection.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                SetLevel(false);
            });

           
            // Button For setting Button Action in setting Panel.
            MusicOffButtonInSettingPanel.onClick.AddListener(() =>
            {
                // The click sound is requested before music is switched off, so this click still
                // goes through SoundManager's sfx path.
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                MusicOffButtonInSettingPanel.gameObject.SetActive(false);
                MusicOnButtonInSettingPanel.gameObject.SetActive(true);
                SoundManager.SoundManagerInstance.PlaySound(false);
            });
            
            MusicOnButtonInSettingPanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                MusicOffButtonInSettingPanel.gameObject.SetActive(true);
                MusicOnButtonInSettingPanel.gameObject.SetActive(false);
                SoundManager.SoundManagerInstance.PlaySound(true);

            });

            // PlaySfx runs before the click sound is requested here, while the music handlers
            // request the click first.
            SfxOffButtonInSettingPanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.PlaySfx(false);
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                SfxOffButtonInSettingPanel.gameObject.SetActive(false);
                SfxOnButtonInSettingPanel.gameObject.SetActive(true);
            });

            SfxOnButtonInSettingPanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.PlaySfx(true);
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                SfxOffButtonInSettingPanel.gameObject.SetActive(true);
                SfxOnButtonInSettingPanel.gameObject.SetActive(false);
            });


            //Button For free coin in game .
            FreecoinbuttonForgamewin.onClick.AddListener(() =>
            {
                // Reward videos are skipped in the editor, where AdsManager.instance is not used.
                if (!Application.isEditor)
                {
                    AdsManager.instance.ShowRewardVideo();
                }
            });

            FreecoinbuttonForgameLoose.onClick.AddListener(() =>
            {
                if (!Application.isEditor)
                {
                    AdsManager.instance.ShowRewardVideo();
                }
            });

            //Pause Button Actions to OnOff The Sound and sfx.
            MusicOffButtonInPausePanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                MusicOffButtonInPausePanel.gameObject.SetActive(false);
                MusicOnButtonInPausePanel.gameObject.SetActive(true);
                SoundManager.SoundManagerInstance.PlaySound(false);
            });

            MusicOnButtonInPausePanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                MusicOffButtonInPausePanel.gameObject.SetActive(true);
                MusicOnButtonInPausePanel.gameObject.SetActive(false);
                SoundManager.SoundManagerInstance.PlaySound(true);

            });

            SfxOffButtonInPausePanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.PlaySfx(false);
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                SfxOffButtonInPausePanel.gameObject.SetActive(false);
                SfxOnButtonInPausePanel.gameObject.SetActive(true);
                SoundManager.SoundManagerInstance.PlaySfx(false);
            });

            SfxOnButtonInPausePanel.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.PlaySfx(true);
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                SfxOffButtonInPausePanel.gameObject.SetActive(true);
                SfxOnButtonInPausePanel.gameObject.SetActive(false);
            });
            
            // Acts only from the banner screen. A second press after Status has moved on plays the
            // click and returns.
            GameStartButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                if(Status!= GameStatus.InBannerMenu)
                {
                    return;
                }
                // _coin is loaded from PlayerPrefs again here, as it may have changed since Awake.
                _coin = CoinPlayerPreference;
                
                // The promotional panel opens alongside whichever screen comes next, and its cross
                // button closes it on its own.
                CrossPromotionationalPanel.SetActive(true);
                CoinTextInPlaneSelectionMenu.text = _coin.ToString();
                // When a daily reward is due, the story panel is not shown here.
                // OnDailyRewardReceived shows it later, through the DailyRewardManager.Rewarded
                // event subscribed in OnEnable.
                if (DailyRewardPanel.GetComponent<DailyRewardManager>().CheckForDailyReward())
                {
                    BannerPanel.SetActive(false);
                    DailyRewardPanel.SetActive(true);
                    Status = GameStatus.InDailyRewardPanel;
                    return;
                }

                BannerPanel.SetActive(false);
                StoryPanel.SetActive(true);
                Status = GameStatus.InStoryPnael;
            });

            // Refuses to open while the plane carousel is mid-move. Otherwise GetPlane would keep
            // toggling PlaneHolder's children after the selection panel is hidden.
            SettingButton.onClick.AddListener(() =>
            {
                if(_currentClickReceivedConditionForPlane != ClickReceived.None)
                {
                    return;
                }

                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                // Setting Status first means an Escape press on the next frame already takes the
                // InSettingMenu branch of AndroidExit.
                Status = GameStatus.InSettingMenu;
                
                if (!SettingPanel.activeInHierarchy)
                {
                    SettingPanel.SetActive(true);
                }

                if (PlaneSelectionPanel.activeInHierarchy)
                {
                    PlaneSelectionPanel.SetActive(false);
                }

                // None, the state before any choice has been made, counts as on, so a new player
                // sees the same buttons as one with sound enabled.
                if (SoundManager.IsSfxon == SfxCondition.SfxOn || SoundManager.IsSfxon == SfxCondition.None)
                {
                    SfxOnButtonInSettingPanel.gameObject.SetActive(true);
                    SfxOffButtonInSettingPanel.gameObject.SetActive(false);
                }
                else
                {
                    SfxOnButtonInSettingPanel.gameObject.SetActive(false);
                    SfxOffButtonInSettingPanel.gameObject.SetActive(true);
                }

                if (SoundManager.IsSoundOn == MusicCondition.MusicOn || SoundManager.IsSoundOn == MusicCondition.None)
                {
                    MusicOnButtonInSettingPanel.gameObject.SetActive(true);
                    MusicOffButtonInSettingPanel.gameObject.SetActive(false);
                }
                else
                {
                    MusicOnButtonInSettingPanel.gameObject.SetActive(false);
                    MusicOffButtonInSettingPanel.gameObject.SetActive(true);
                }
            });

            SettingExitButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                Status = GameStatus.InPlaneSelectionMenu;

                SettingPanel.SetActive(false);
                if (!PlaneSelectionPanel.activeInHierarchy)
                {
                    PlaneSelectionPanel.SetActive(true);
                }
            });

            StartDesert.onClick.AddListener(StartIntroductionLevel);
            StartForest.onClick.AddListener(StartIntroductionLevel);
            StartCity.onClick.AddListener(StartIntroductionLevel);
            StartSnow.onClick.AddListener(StartIntroductionLevel);
            StartSea.onClick.AddListener(StartIntroductionLevel);
            
            // Passes flight index 0 to CreateFlight, then shows the in-game panel.
            PlayButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                
                //Create player flight
                FlightManager.FlightManagerInstance.CreateFlight(0);
                
                //Make game panel Active.
                if (GameBeforePanel.activeInHierarchy)
                {
                    GameBeforePanel.SetActive(false);
                }

                if (!OnGamePanel.activeInHierarchy)
                {
                   OnGamePanel.SetActive(true);
                }
            });
            
            //Pause panel control
            PauseButton.onClick.AddListener(() =>
            {
                // Pausing is allowed only while the level is in the Playing condition, so the
                // button does nothing during start-up, after a win or loss, or after an abort.
                if(LevelManager.LevelManagerInstance.CurrentLevelCondition != LevelCondition.Playing) { return;}

                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                // A timeScale of 0 also stops WaitForSeconds in coroutines such as ShowWin and the
                // carousels, since WaitForSeconds counts scaled time. They continue once Resume
                // sets timeScale back to 1.
                Time.timeScale = 0f;
                PausePanel.SetActive(true);
                if (!PauseInsidePausePanel.activeInHierarchy)
                {
                    PauseInsidePausePanel.SetActive(true);
                }
                Status = GameStatus.InPauseMenu;
                
                if (SoundManager.IsSfxon == SfxCondition.SfxOn || SoundManager.IsSfxon == SfxCondition.None)
                {
                    SfxOnButtonInPausePanel.gameObject.SetActive(true);
                    SfxOffButtonInPausePanel.gameObject.SetActive(false);
                }
                else
                {
                    SfxOnButtonInPausePanel.gameObject.SetActive(false);
                    SfxOffButtonInPausePanel.gameObject.SetActive(true);
                }

                if (SoundManager.IsSoundOn == MusicCondition.MusicOn || SoundManager.IsSoundOn == MusicCondition.None)
                {
                    MusicOnButtonInPausePanel.gameObject.SetActive(true);
                    MusicOffButtonInPausePanel.gameObject.SetActive(false);
                }
                else
                {
                    MusicOnButtonInPausePanel.gameObject.SetActive(false);
                    MusicOffButtonInPausePanel.gameObject.SetActive(true);
                }
            });

            // Hides the whole pause panel, including whichever inner view was open. The next
            // PauseButton press reopens PauseInsidePausePanel.
            Resume.onClick.AddListener(() =>
            {
				SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
				Time.timeScale = 1f;
                PausePanel.SetActive(false);
                Status = GameStatus.InGame;
            });
            
            FireButton.onClick.AddListener(() =>
            {
                // Both guards must pass: the player has to be in the InGame screen, not paused,
                // and FlightManager must report a flight. Otherwise no sound plays and no bullet
                // is fired.
                if(Status != GameStatus.InGame) { return;}
                if(!FlightManager.IsFlightPresent){return;}
                
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BulletFire;
                FlightWeaponSystem.FlightWeaponSystemReference.FireBullet();
            });
            PowerUpFireButton.onClick.AddListener(() =>
            {
                // Only visible while SetActivePowerUpButton has it shown, so it needs no Status
                // check of its own.
                FlightWeaponSystem.FlightWeaponSystemReference.FirePowerUp();
            });

            // Exit panel Control
            ExitPanelYesButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                // Application.Quit does nothing in the editor. On device, OnApplicationQuit then
                // stores _coin.
                Application.Quit();
            });
            ExitPanelNoButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                ExitPanel.SetActive(false);
                // Returns to the banner state that AndroidExit set before opening the exit panel.
                Status = GameStatus.InBannerMenu;
            });

            //Pause panel control
            PausePanelYesButton.onClick.AddListener(OnlevelAborted);
            // Cancels the leave-level prompt and goes back to the inner pause view. The game stays
            // frozen because timeScale is not changed here.
            PausePanelNoButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                if (ExitPanelOfPausePanel.activeInHierarchy)
                {
                    ExitPanelOfPausePanel.SetActive(false);
                }

                if (!PauseInsidePausePanel.activeInHierarchy)
                {
                    PauseInsidePausePanel.SetActive(true);
                }
            });

            // Does not leave the level. It swaps the inner pause view for the confirmation view,
            // whose Yes button calls OnlevelAborted.
            BackToMainMenuButtonFromGame.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                if (!ExitPanelOfPausePanel.activeInHierarchy)
                {
                    ExitPanelOfPausePanel.SetActive(true);
                }

                if (PauseInsidePausePanel.activeInHierarchy)
                {
                    PauseInsidePausePanel.SetActive(false);
                }
               
            });

            // Rate button URL
            RateButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                // IsWellFormedUriString with UriKind.Absolute rejects null, empty and relative
                // strings, so each of those opens the fallback address.
                Application.OpenURL(Uri.IsWellFormedUriString(RateUsUrl,UriKind.Absolute) ? RateUsUrl : "https://www.studio-games.example");
            });

            PlanePurchaseConfirmYes.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                // The result comes back through OnpurchaseComplete, which switches panels and coin
                // counters by success or failure.
                FlightPurchaseManager.FlightPurchaseManagerReference.Purchase(OnpurchaseComplete);
            });

            // Also used as the success path of OnpurchaseComplete, so a change to it affects both
            // cancelling and completing a purchase.
            PlanePurchaseDenyNo.onClick.AddListener(Planepurchasedenied);

            ShopSelectionButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                Status = GameStatus.InShopMenu;

                if (!ShopPanel.activeInHierarchy)
                {
                    ShopPanel.SetActive(true);
                }

                if (PlaneSelectionPanel.activeInHierarchy)
                {
                    PlaneSelectionPanel.SetActive(false);
                }
            });

            // Shows an interstitial ad outside the editor, then goes back to plane selection. Both
            // coin counters are refreshed from PlayerPrefs, not from _coin.
            ShopCloseButton.onClick.AddListener(() =>
            {
                if (!Application.isEditor)
                {
                    AdsManager.instance.ShowInterstitial();
                }
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                Status = GameStatus.InPlaneSelectionMenu;

                if (ShopPanel.activeInHierarchy)
                {
                    ShopPanel.SetActive(false);
                }

                if (!PlaneSelectionPanel.activeInHierarchy)
                {
                    PlaneSelectionPanel.SetActive(true);
                }

                _coin = CoinPlayerPreference;
                CoinTextInPlaneSelectionMenu.text = _coin.ToString();
                CoinTextInGame.text = _coin.ToString();
            });

            // Moves from the story panel to plane selection. _coin and both counters are reloaded
            // from PlayerPrefs at this point.
            StoryPanlButton.onClick.AddListener(() =>
            {
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                
                StoryPanel.SetActive(false);
                BannerPanel.SetActive(false);
                SelectionPanel.SetActive(true);
                PlaneSelectionPanel.SetActive(true);

                _coin = CoinPlayerPreference;
                CoinTextInPlaneSelectionMenu.text = _coin.ToString();
                CoinTextInGame.text = _coin.ToString();

                Status = GameStatus.InPlaneSelectionMenu;
            });

            // _coin is loaded here, so a quit before GameStartButton stores the same coins back.
            _coin = CoinPlayerPreference;
            // Setup below puts the scene in its banner state: the power-up button hidden with no
            // sprite, the pre-game panel shown, and the in-game, reward, exit, selection and shop
            // panels hidden.
            CoinTextInGame.text = _coin.ToString();

            // The power-up type passed here does not matter; with activate false the method only
            // clears the sprite and hides the button.
            SetActivePowerUpButton(WeaponsForPlayerFlight.Bomb,false);

            if (!GameBeforePanel.activeInHierarchy)
            {
                GameBeforePanel.SetActive(true);
            }

            if (DailyRewardPanel.activeInHierarchy)
            {
                DailyRewardPanel.SetActive(false);
            }

            if (OnGamePanel.activeInHierarchy)
            {
                OnGamePanel.SetActive(false);
            }

            if (ExitPanel.activeInHierarchy)
            {
                ExitPanel.SetActive(false);
            }

            BannerPanel.SetActive(true);
            SelectionPanel.SetActive(false);
            PlaneSelectionPanel.SetActive(false);
            LevelSelectionPanel.SetActive(false);
            ShopPanel.SetActive(false);
            Status = GameStatus.InBannerMenu;

            CoinTextInPlaneSelectionMenu.text = _coin.ToString();
        }

        /// <summary>
        /// Logs a "Started" analytics event each time the component is enabled. The subscription is
        /// removed in OnDisable, so a disabled menu does not react to rewards.
        /// </summary>
        private void OnEnable()
        {
           AnalyticsManager.LogEvent("Started");
            DailyRewardManager.Rewarded += OnDailyRewardReceived;
        }

        private void OnDisable()
        {
            DailyRewardManager.Rewarded -= OnDailyRewardReceived;
        }

        /// <summary>
        /// Opens the purchase panel in place of plane selection. It shows _coin rather than
        /// rereading PlayerPrefs.
        /// </summary>
        public void PlaneSelectedForPurchase()
        {
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
            Status = GameStatus.InplanePurchasePanel;
            PlanePurchasepanel.SetActive(true);
            PlaneSelectionPanel.SetActive(false);
            CoinTextInPlanePurchaseMenu.text = _coin.ToString();
        }

        /// <summary>
        /// Returns from the purchase panel to plane selection. It is reached by the No button, by
        /// Escape, and by OnpurchaseComplete after a successful purchase.
        /// </summary>
        public void Planepurchasedenied()
        {
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
            Status = GameStatus.InPlaneSelectionMenu;
            PlanePurchasepanel.SetActive(false);
            PlaneSelectionPanel.SetActive(true);
            CoinTextInPlaneSelectionMenu.text = _coin.ToString();
        }

        /// <summary>
        /// On failure, the purchase panel is closed and the shop opens with Status set to
        /// InShopMenu. On success, coins are reloaded from PlayerPrefs into the purchase-panel and
        /// in-game counters, then Planepurchasedenied returns to plane selection and refreshes that
        /// counter.
        /// </summary>
        public void OnpurchaseComplete(string message,bool success)
        {
            if(!success)
            {
                if(PlanePurchasepanel.activeInHierarchy)
                {
                    PlanePurchasepanel.SetActive(false);
                }

                if(PlanePurchasepanel.activeInHierarchy)
                {
                    PlaneSelectionPanel.SetActive(false);
                }

                if(!ShopPanel.activeInHierarchy)
                {
                    ShopPanel.SetActive(true);
                }

                Status = GameStatus.InShopMenu;
                return;
            }
            _coin = CoinPlayerPreference;
            CoinTextInPlanePurchaseMenu.text = _coin.ToString();
            CoinTextInGame.text = _coin.ToString();
            Planepurchasedenied();
        }

        /// <summary>
        /// KeyCode.Escape is also what Unity reports for the Android back button, so each press
        /// steps back one screen through AndroidExit.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AndroidExit();
            }
        }

        #region PlaneSelection
        /// <summary>
        /// Reading this property moves the selection: it stores the next index and returns it,
        /// wrapping to 0 past the last child. With 3 planes and index 2, it sets and returns 0;
        /// with index 1, it returns 2. Reading it twice moves two places.
        /// </summary>
        private int NextButtonIndex
        {
            get
            {
                var lenght = PlaneHolder.transform.childCount;

                var nextbutton = _currentActivatedIndex + 1;

                if (nextbutton > lenght-1)
                {

                    _currentActivatedIndex = 0;
                    return 0;
                }

                _currentActivatedIndex = nextbutton;
                return nextbutton;
            }
        }

        /// <summary>
        /// Mirror of NextButtonIndex going backwards. Below 0 it wraps to the last child: with 3
        /// planes and index 0, it sets and returns 2.
        /// </summary>
        private int BackButtonIndex
        {
            get
            {
                var lenght = PlaneHolder.transform.childCount;

                var backbutton = _currentActivatedIndex - 1;

                if (backbutton < 0)
                {
                    _currentActivatedIndex = lenght - 1;
                    return lenght - 1;
                }

                _currentActivatedIndex = backbutton;
                return backbutton;
            }
        }

        /// <summary>
        /// Starts a 0.2-second move. Presses during that window are dropped by the lock in
        /// GetPlane, not queued.
        /// </summary>
        private void SetPlane(bool isForward)
        {
            if (isForward)
            {
                StartCoroutine(GetPlane(true,.2f));
            }
            else
            {
                StartCoroutine(GetPlane(false,.2f));
            }
        }

        /// <summary>
        /// Because this is an iterator, the range check runs only when StartCoroutine first
        /// advances it, not when GetPlane is called. Both directions take the lock, hide the
        /// current child, show the new one and release the lock after the wait.
        /// </summary>
        private IEnumerator GetPlane(bool isForward, float routinendtime = default(float))
        {
            if (routinendtime <= 0) { throw new ArgumentOutOfRangeException(nameof(routinendtime)); }
            if (isForward)
            {
                // A press that arrives while either direction holds the lock ends the coroutine at
                // once, without changing the plane or the index.
                if (_currentClickReceivedConditionForPlane != ClickReceived.None)
                {
                    yield break;
                }
                _currentClickReceivedConditionForPlane = ClickReceived.Forward;

                // The current child must be hidden before NextButtonIndex is read, because the
                // getter changes _currentActivatedIndex. Reversing the two lines would hide the
                // newly chosen plane instead.
                PlaneHolder.transform.GetChild(_currentActivatedIndex).gameObject.SetActive(false);
                PlaneHolder.transform.GetChild(NextButtonIndex).gameObject.SetActive(true);

                // The lock is released only after this wait. With timeScale at 0 the wait does not
                // end, so the carousel stays locked until time resumes.
                yield return new WaitForSeconds(routinendtime);

                _currentClickReceivedConditionForPlane = ClickReceived.None;
            }
            else
            {
                if (_currentClickReceivedConditionForPlane != ClickReceived.None) 
                { 
                    yield break;
                }
                _currentClickReceivedConditionForPlane = ClickReceived.Previous;

                PlaneHolder.transform.GetChild(_currentActivatedIndex).gameObject.SetActive(false);
                PlaneHolder.transform.GetChild(BackButtonIndex).gameObject.SetActive(true);

                yield return new WaitForSeconds(routinendtime);

                _currentClickReceivedConditionForPlane = ClickReceived.None;
            }
        }
        #endregion


        #region LevelSelection
        /// <summary>
        /// Same wrap rule as NextButtonIndex, applied to LevelHolder and
        /// _currentActivatedIndexForLevel. It also changes the index on every read.
        /// </summary>
        private int NextButtonIndexForLevel
        {
            get
            {
                var lenght = LevelHolder.transform.childCount;

                var nextbutton = _currentActivatedIndexForLevel + 1;

                if (nextbutton > lenght - 1)
                {

                    _currentActivatedIndexForLevel = 0;
                    return 0;
                }

                _currentActivatedIndexForLevel = nextbutton;
                return nextbutton;
            }
        }

        /// <summary>
        /// Backward step for levels. From index 0 it wraps to the last child of LevelHolder.
        /// </summary>
        private int BackButtonIndexForLevel
        {
            get
            {
                var lenght = LevelHolder.transform.childCount;

                var backbutton = _currentActivatedIndexForLevel - 1;

                if (backbutton < 0)
                {
                    _currentActivatedIndexForLevel = lenght - 1;
                    return lenght - 1;
                }

                _currentActivatedIndexForLevel = backbutton;
                return backbutton;
            }
        }

        /// <summary>
        /// Starts the level carousel's move, as SetPlane does for planes.
        /// </summary>
        private void SetLevel(bool isForward)
        {
            if (isForward)
            {
                StartCoroutine(GetLevel(true,.2f));
            }
            else
            {
                StartCoroutine(GetLevel(false,.2f));
            }
        }

        /// <summary>
        /// Follows the same steps as GetPlane but with its own lock and index, so the level
        /// carousel and the plane carousel never block each other.
        /// </summary>
        private IEnumerator GetLevel(bool isForward, float routinendtime = default(float))
        {
            if (isForward)
            {
                if (_currentClickReceivedConditionForLevel != ClickReceived.None)
                {
                    yield break;
                }
                _currentClickReceivedConditionForLevel = ClickReceived.Forward;

                // As in GetPlane, the current level is hidden before the index getter advances
                // _currentActivatedIndexForLevel.
                LevelHolder.transform.GetChild(_currentActivatedIndexForLevel).gameObject.SetActive(false);
                LevelHolder.transform.GetChild(NextButtonIndexForLevel).gameObject.SetActive(true);

                yield return new WaitForSeconds(routinendtime);

                _currentClickReceivedConditionForLevel = ClickReceived.None;
            }
            else
            {
                if (_currentClickReceivedConditionForLevel != ClickReceived.None)
                {
                    yield break;
                }
                _currentClickReceivedConditionForLevel = ClickReceived.Previous;

                LevelHolder.transform.GetChild(_currentActivatedIndexForLevel).gameObject.SetActive(false);
                LevelHolder.transform.GetChild(BackButtonIndexForLevel).gameObject.SetActive(true);

                yield return new WaitForSeconds(routinendtime);

                _currentClickReceivedConditionForLevel = ClickReceived.None;
            }
        }
        #endregion

        /// <summary>
        /// Moves from plane selection to level selection. Escape from there comes back through the
        /// InLevelSelectionMenu branch of AndroidExit.
        /// </summary>
        public void OnplaneSelectionComplete()
        {
            if (PlaneSelectionPanel.activeInHierarchy)
            {
                PlaneSelectionPanel.SetActive(false);
            }

            if (!LevelSelectionPanel.activeInHierarchy)
            {
                LevelSelectionPanel.SetActive(true);
            }

            Status = GameStatus.InLevelSelectionMenu;
        }

        /// <summary>
        /// Refills every heart through ActivateAllHeart before Status becomes InGame, so
        /// CurrentHeart points at a full heart when play starts.
        /// </summary>
        public void OnLevelSelectionComplete()
        {
            if (GameBeforePanel.activeInHierarchy)
            {
                GameBeforePanel.SetActive(false);
            }

            if (!OnGamePanel.activeInHierarchy)
            {
                OnGamePanel.SetActive(true);
            }

            if (!GameRunningPanel.activeInHierarchy)
            {
                GameRunningPanel.SetActive(true);
            }

            if (ThankYouPanel.activeInHierarchy)
            {
                ThankYouPanel.SetActive(false);
            }

            ActivateAllHeart();

            Status = GameStatus.InGame;
        }

        /// <summary>
        /// The level is stopped at once, but the result screen appears only after blastTime
        /// seconds, which leaves room for an explosion. The defaults give an immediate win.
        /// </summary>
        public void OnLevelComplete(float blastTime = 0f, bool isWin = true)
        {
            LevelManager.LevelManagerInstance.StopCurrentLevel();
            StartCoroutine(ShowWin(blastTime, isWin));
        }

        /// <summary>
        /// Condition becomes Aborted before StopCurrentLevel runs. Each panel of the game and pause
        /// views is hidden and plane selection is shown. _coin is stored so coins picked up in the
        /// abandoned level are kept, and timeScale goes back to 1 last, since the call comes from
        /// the frozen pause panel.
        /// </summary>
        public void OnlevelAborted()
        {
            if (PowerUpFireButton.gameObject.activeInHierarchy)
            {
                PowerUpFireButton.gameObject.SetActive(false);
            }
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
            SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.MainMenuMusic;
            LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.Aborted;
            

            if (ExitPanelOfPausePanel.activeInHierarchy)
            {
                ExitPanelOfPausePanel.SetActive(false);
            }
            
            if (PauseInsidePausePanel.activeInHierarchy)
            {
                PauseInsidePausePanel.SetActive(false);
            }
            
            if (PausePanel.activeInHierarchy)
            {
                PausePanel.SetActive(false);
            }

            if (GameRunningPanel.activeInHierarchy)
            {
                GameRunningPanel.SetActive(false);
            }

            if (OnGamePanel.activeInHierarchy)
            {
                OnGamePanel.SetActive(false);
            }

            if (!GameBeforePanel.activeInHierarchy)
            {
                GameBeforePanel.SetActive(true);
            }

            if (!SelectionPanel.activeInHierarchy)
            {
                SelectionPanel.SetActive(true);
            }

            if (!PlaneSelectionPanel.activeInHierarchy)
            {
                PlaneSelectionPanel.SetActive(true);
            }

            Status = GameStatus.InPlaneSelectionMenu;
            
            LevelManager.LevelManagerInstance.StopCurrentLevel();
            StoreCoin();
            // The counter reads PlayerPrefs just after StoreCoin, so it shows the value that was
            // actually saved.
            CoinTextInPlaneSelectionMenu.text = CoinPlayerPreference.ToString();
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Both outcomes hide the power-up button, the running and pause panels, and show the
        /// shared result panel. A win also unlocks the next level, removes the flight and, on an
        /// environment's last level, shows the environment overlay. A loss shows the loss overlay
        /// for the current level's name.
        /// </summary>
        private IEnumerator ShowWin(float blastTime, bool isWin)
        {
            // Uses scaled time, so a pause during the blast delay holds back the result screen.
            yield return new WaitForSeconds(blastTime);
            if (!Application.isEditor)
            {
                AdsManager.instance.ShowInterstitial();
            }
            if (isWin)
            {
                Status = GameStatus.InGameWinMenu;
                SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.WinMusic;
                // Unlocking happens before any panel change, so the next level is open even if the
                // player leaves through the main-menu button.
                if (LevelManager.CurrentLevelInstance.NextLevel != null)
                {
                    LevelManager.CurrentLevelInstance.NextLevel.IsLocked = false;
                }

                if (PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(false);
                }

                if (GameRunningPanel.activeInHierarchy)
                {
                    GameRunningPanel.SetActive(false);
                }

                if (ExitPanelOfPausePanel.activeInHierarchy)
                {
                    ExitPanelOfPausePanel.SetActive(false);
                }

                if (PausePanel.activeInHierarchy)
                {
                    PausePanel.SetActive(false);
                }

                if (!GameWinPanel.activeInHierarchy)
                {
                    GameWinPanel.SetActive(true);
                }

                FlightManager.FlightManagerInstance.
                    DestroyCurrentFlight();

                // Both branches show GameWinPanel. Only the last level of an environment adds its
                // overlay, and NextLevel later sends that case to the next environment's
                // introduction instead of straight into the next level.
                if (!LevelManager.CurrentLevelInstance.LastLevelOfTheeEnviornment)
                {
                    GameWinPanel.SetActive(true);
                }
                else
                {
                    GameWinPanel.SetActive(true);

                    switch (LevelManager.CurrentLevelInstance.LevelName)
                    {
                        case "Desert" :
                            GameWinDesert.SetActive(true);
                            break;
                        case "Snow" :
                            GameWinSnow.SetActive(true);
                            break;
                        case "Forest" :
                            GameWinForest.SetActive(true);
                            break;
                        case "City" :
                            GameWinCity.SetActive(true);
                            break;
                        case "Sea" :
                            GameWinSea.SetActive(true);
                            break;
                    }
                }
            }
            else
            {
                // The loss path does not call DestroyCurrentFlight, unlike the win path.
                SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.LooseMusic;
                Status = GameStatus.InGameLooseMenu;
                if (PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(false);
                }
                
                if (GameRunningPanel.activeInHierarchy)
                {
                    GameRunningPanel.SetActive(false);
                }

                if (ExitPanelOfPausePanel.activeInHierarchy)
                {
                    ExitPanelOfPausePanel.SetActive(false);
                }
                
                if (PausePanel.activeInHierarchy)
                {
                    PausePanel.SetActive(false);
                }

                if (!GameLoosePanel.activeInHierarchy)
                {
                    GameLoosePanel.SetActive(true);
                }

                switch (LevelManager.CurrentLevelInstance.LevelName)
                {
                    case "Desert" :
                        GameLooseDesert.SetActive(true);
                        break;
                    case "Snow" :
                        GameLooseSnow.SetActive(true);
                        break;
                    case "Forest" :
                        GameLooseForest.SetActive(true);
                        break;
                    case "City" :
                        GameLooseCity.SetActive(true);
                        break;
                    case "Sea" :
                        GameLooseSea.SetActive(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Hides every win and loss overlay whatever level was played, then shows the pre-game,
        /// selection and plane-selection panels. Status is set to InLevelSelectionMenu while the
        /// plane-selection panel is the one shown, and _coin is stored before the counter is read
        /// back from PlayerPrefs.
        /// </summary>
        private void BackToMainMenu()
        {
            SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.MainMenuMusic;
            if (PowerUpFireButton.gameObject.activeInHierarchy)
            {
                PowerUpFireButton.gameObject.SetActive(false);
            }

            if (GameRunningPanel.activeInHierarchy)
            {
                GameRunningPanel.SetActive(false);
            }

            if (GameWinDesert.activeInHierarchy)
            {
                GameWinDesert.SetActive(false);
            }
            
            if (GameWinSnow.activeInHierarchy)
            {
                GameWinSnow.SetActive(false);
            }
            
            if (GameWinForest.activeInHierarchy)
            {
                GameWinForest.SetActive(false);
            }
            
            if (GameWinCity.activeInHierarchy)
            {
                GameWinCity.SetActive(false);
            }
            
            if (GameWinSea.activeInHierarchy)
            {
                GameWinSea.SetActive(false);
            }
            
            if (GameWinPanel.activeInHierarchy)
            {
                GameWinPanel.SetActive(false);
            }
            
            if (GameLooseDesert.activeInHierarchy)
            {
                GameLooseDesert.SetActive(false);
            }
            
            if (GameLooseSnow.activeInHierarchy)
            {
                GameLooseSnow.SetActive(false);
            }
            
            if (GameLooseForest.activeInHierarchy)
            {
                GameLooseForest.SetActive(false);
            }
            
            if (GameLooseCity.activeInHierarchy)
            {
                GameLooseCity.SetActive(false);
            }
            
            if (GameLooseSea.activeInHierarchy)
            {
                GameLooseSea.SetActive(false);
            }
            
            if (GameLoosePanel.activeInHierarchy)
            {
                GameLoosePanel.SetActive(false);
            }

            if (ThankYouPanel.activeInHierarchy)
            {
                ThankYouPanel.SetActive(false);
            }

            if (OnGamePanel.activeInHierarchy)
            {
                OnGamePanel.SetActive(false);
            }

            if (!GameBeforePanel.activeInHierarchy)
            {
                GameBeforePanel.SetActive(true);
            }

            if (!SelectionPanel.activeInHierarchy)
            {
                SelectionPanel.SetActive(true);
            }

            if (LevelSelectionPanel.activeInHierarchy)
            {
                LevelSelectionPanel.SetActive(false);
            }

            if (!PlaneSelectionPanel.activeInHierarchy)
            {
                PlaneSelectionPanel.SetActive(true);
            }

            Status = GameStatus.InLevelSelectionMenu;
            StoreCoin();
            CoinTextInPlaneSelectionMenu.text = CoinPlayerPreference.ToString();
        }
        /// <summary>
        /// The only method here that tolerates an unassigned button; with FireButton null it does
        /// nothing.
        /// </summary>
        public void SetActiveFire(bool active)
        {
            if (FireButton != null)
            {
                FireButton.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Three outcomes. With a next level in the same environment, LevelManager.NextLevel starts
        /// it at once. After an environment's last level, the next environment's introduction opens
        /// and waits for a start button. With no next level, the thank-you panel appears. Each path
        /// stores _coin.
        /// </summary>
        private void NextLevel()
        {
            if (LevelManager.CurrentLevelInstance.NextLevel != null)
            {
                SoundManager.SoundManagerInstance.SetSound = AudioclipListForSound.GameplayMusic;
                if (!GameRunningPanel.activeInHierarchy)
                {
                    GameRunningPanel.SetActive(true);
                }

                if (GameWinPanel.activeInHierarchy)
                {
                    GameWinPanel.SetActive(false);
                }
                
                // Only the current environment's win and loss overlays are hidden, since ShowWin
                // opened at most one of each.
                switch (LevelManager.CurrentLevelInstance.LevelName)
                {
                    case "Desert" :
                        GameWinDesert.SetActive(false);
                        break;
                    case "Snow" :
                        GameWinSnow.SetActive(false);
                        break;
                    case "Forest" :
                        GameWinForest.SetActive(false);
                        break;
                    case "City" :
                        GameWinCity.SetActive(false);
                        break;
                    case "Sea" :
                        GameWinSea.SetActive(false);
                        break;
                    default:
                        break;
                }

                if (GameLoosePanel.activeInHierarchy)
                {
                    GameLoosePanel.SetActive(false);
                }
                
                switch (LevelManager.CurrentLevelInstance.LevelName)
                {
                    case "Desert" :
                        GameLooseDesert.SetActive(false);
                        break;
                    case "Snow" :
                        GameLooseSnow.SetActive(false);
                        break;
                    case "Forest" :
                        GameLooseForest.SetActive(false);
                        break;
                    case "City" :
                        GameLooseCity.SetActive(false);
                        break;
                    case "Sea" :
                        GameLooseSea.SetActive(false);
                        break;
                    default:
                        break;
                }
                
                if (PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(false);
                }
                StoreCoin();

                if (LevelManager.CurrentLevelInstance.LastLevelOfTheeEnviornment)
                {
                    if (OnGamePanel.activeInHierarchy)
                    {
                        OnGamePanel.SetActive(false);
                    }

                    if (!GameBeforePanel.activeInHierarchy)
                    {
                        GameBeforePanel.SetActive(true);
                    }

                    if (!SelectionPanel.activeInHierarchy)
                    {
                        SelectionPanel.SetActive(true);
                    }

                    if (!IntroductionPanel.activeInHierarchy)
                    {
                        IntroductionPanel.SetActive(true);
                    }

                    // Opens the introduction for the environment after the finished one, in the
                    // order Desert, Snow, Forest, City, Sea, then back to Desert.
                    switch (LevelManager.CurrentLevelInstance.LevelName)
                    {
                        case "Desert" :
                            SnowIntroductionPanel.SetActive(true);
                            break;
                        case "Snow" :
                            ForestIntroductionPanel.SetActive(true);
                            break;
                        case "Forest" :
                            CityIntroductionPanel.SetActive(true);
                            break;
                        case "City" :
                            SeaIntroductionPanel.SetActive(true);
                            break;
                        case "Sea" :
                            DesertIntroductionPanel.SetActive(true);
                            break;
                        default:
                            break;
                    }
                    
                    

                    Status = GameStatus.InIntroductionPanel;

                    // The current level is advanced here but not started. A start button later
                    // calls StartIntroductionLevel, which calls StartAnewLevel.
                    LevelManager.CurrentLevelInstance = LevelManager.CurrentLevelInstance.NextLevel;
                   
                }
                else
                {
                    LevelManager.LevelManagerInstance.NextLevel();  
                }
            }
            else
            {
                // The win overlay is hidden while the shared GameWinPanel stays open beneath the
                // thank-you panel. BackToMainMenu closes both.
                if (!ThankYouPanel.activeInHierarchy)
                {
                    ThankYouPanel.SetActive(true);
                }

                if (GameRunningPanel.activeInHierarchy)
                {
                    GameRunningPanel.SetActive(false);
                }

                Status = GameStatus.InGameWinMenu;
                StoreCoin();
                
                switch (LevelManager.CurrentLevelInstance.LevelName)
                {
                    case "Desert" :
                        GameWinDesert.SetActive(false);
                        break;
                    case "Snow" :
                        GameWinSnow.SetActive(false);
                        break;
                    case "Forest" :
                        GameWinForest.SetActive(false);
                        break;
                    case "City" :
                        GameWinCity.SetActive(false);
                        break;
                    case "Sea" :
                        GameWinSea.SetActive(false);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Changes only _coin and the in-game counter. Negative values subtract with no lower
        /// bound, and PlayerPrefs is unchanged until StoreCoin or OnApplicationQuit.
        /// </summary>
        public void UpdateCoin(int withValue)
        {
            _coin += withValue;
            CoinTextInGame.text = _coin.ToString();
        }

       
        /// <summary>
        /// Blasts the current flight if one exists, then hides the last active heart. If a heart is
        /// left, the previous active heart becomes current and a flight is created with argument 3.
        /// If none is left, the level ends as a loss.
        /// </summary>
        private void ReduceHeart()
        {
            if (FlightManager.FlightManagerInstance.CurrentPlayerFlight != null)
            {
                FlightManager.FlightManagerInstance.CurrentPlayerFlight.GetComponent<Flight>().Blast();
            }
            
            // Active hearts are collected in child order, so the last entry is the one spent. With
            // 4 active it hides entry 3 and makes entry 2 current; with 1 active it hides it and
            // CurrentHeart becomes null.
            var activeheart = new System.Collections.Generic.List<GameObject>();

            var lenght = HeartBar.childCount;

            for (int i = 0; i < lenght; i++)
            {
                if(HeartBar.GetChild(i).gameObject.activeInHierarchy)
                {
                    activeheart.Add(HeartBar.GetChild(i).gameObject);
                }
                else
                {
                    continue;
                }
            }

            var count = activeheart.Count;

            activeheart[count - 1].SetActive(false);
            
            CurrentHeart = count > 1 ? activeheart [count -2] : null;

            if (CurrentHeart!=null)
            {
                FlightManager.FlightManagerInstance.CreateFlight(3);
            }
            else
            {
                // The condition is set to a loss before OnLevelComplete stops the level. Passing 0
                // and false shows the loss screen without delay, then _coin is stored.
                LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.LevelCompletedByLoosing;
                OnLevelComplete(0,false);
                StoreCoin();

            }
        }

        /// <summary>
        /// Adds one heart, up to 4 active. The partial fill of the current heart moves to the new
        /// heart and the old one is filled to 1. Example: 2 active, current at 0.4, then heart 1
        /// goes to 1 and heart 2 becomes current at 0.4. It relies on active hearts running from
        /// index 0, since activecount is used as the next child index.
        /// </summary>
        public void AddHeart()
        {
            var lenght = HeartBar.childCount;

            var activecount = 0;

            for (int i = 0; i < lenght; i++)
            {
                if(HeartBar.GetChild(i).gameObject.activeInHierarchy)
                {
                    activecount++;
                }
            }

            if(activecount>=4)
            {
                return;
            }

            var imgH = CurrentHeart.transform.GetChild(0).GetComponent<Image>();

            var imagevalue = imgH.fillAmount;

            imgH.fillAmount = 1;
     
            HeartBar.GetChild(activecount).gameObject.SetActive(true);

            CurrentHeart = HeartBar.GetChild(activecount).gameObject;

            CurrentHeart.transform.GetChild(0).GetComponent<Image>().fillAmount = imagevalue;

        }

        /// <summary>
        /// Shows every heart at full fill and makes the last child current, whatever state the bar
        /// was in before.
        /// </summary>
        private void ActivateAllHeart()
        {
            var lenght = HeartBar.childCount;

            for (int i = 0; i < lenght; i++)
            {
                if (!HeartBar.GetChild(i).gameObject.activeInHierarchy)
                {
                    HeartBar.GetChild(i).gameObject.SetActive(true);
                    HeartBar.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount = 1;
                }
                else
                {
                    HeartBar.GetChild(i).GetChild(0).GetComponent<Image>().fillAmount = 1;

                }
            }

            CurrentHeart = HeartBar.GetChild(lenght - 1).gameObject;
        }

        /// <summary>
        /// Adds a signed amount to the current heart's fill. Values above 1, or ones that would
        /// take the fill above 1, are ignored rather than clamped: 0.95 plus 0.1 leaves 0.95. When
        /// the rounded sum is 0 or less, the fill becomes 0 and ReduceHeart spends the heart: 0.30
        /// minus 0.30 gives 0. Otherwise 0.30 minus 0.10 gives 0.20.
        /// </summary>
        public void SetHealthOfTheHeart(float inpercentageHeart)
        {

            // Rounding both values to two decimals lets a sum such as 0.3 plus -0.3 compare as
            // exactly 0 despite float error.
            var presentinpercentageHeart = System.Math.Round(inpercentageHeart,2);

            var imgH = CurrentHeart.transform.GetChild(0).GetComponent<Image>();

            var presentimgVal = System.Math.Round(imgH.fillAmount,2);

            if(inpercentageHeart> 1)
            {
                return;
            }

            if(presentimgVal + presentinpercentageHeart>1)
            {
                return;
            }

            // A large negative amount still costs one heart only, because the remainder is dropped
            // and the fill is set to 0.
            if(System.Math.Round(presentimgVal + presentinpercentageHeart,2)<=0)
            {
                imgH.fillAmount = 0;
                ReduceHeart();
                return;

            }

            // The rounded current fill is added to the unrounded input before being stored back as
            // a float.
            presentimgVal += inpercentageHeart;
            imgH.fillAmount = (float)presentimgVal;


        }

        /// <summary>
        /// Called by Unity when the application quits, and stores _coin as it stands, including
        /// coins not yet saved by StoreCoin.
        /// </summary>
        public void OnApplicationQuit()
        {
            CoinPlayerPreference = _coin;
        }
        
        private void StoreCoin()
        {
            CoinPlayerPreference = _coin;
        }
        
        /// <summary>
        /// Maps each Status to one step back. Banner opens the exit prompt, plane selection goes
        /// back to the story, level selection to plane selection, and play to pause and back.
        /// Settings, shop, purchase, daily reward, story and introduction each return to their
        /// previous screen. Win, loss, exit, rate and Nowhere ignore the key.
        /// </summary>
        private void AndroidExit()
        {
            switch (Status)
            {
                case GameStatus.InBannerMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    ExitPanel.SetActive(true);
                    Status = GameStatus.InExitMenu;
                    break;
                
                case GameStatus.InPlaneSelectionMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                    PlaneSelectionPanel.SetActive(false);
                    SelectionPanel.SetActive(false);
                    StoryPanel.SetActive(true);
                    Status = GameStatus.InStoryPnael;
                    break;
                
                case GameStatus.InLevelSelectionMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    LevelSelectionPanel.SetActive(false);
                    PlaneSelectionPanel.SetActive(true);
                    Status = GameStatus.InPlaneSelectionMenu;
                    break;
                
                // Pauses the same way as PauseButton but without its Playing-condition test and
                // without refreshing the pause panel's sound toggles.
                case GameStatus.InGame:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    Time.timeScale = 0f;
                    PausePanel.SetActive(true);
                    if (!PauseInsidePausePanel.activeInHierarchy)
                    {
                        PauseInsidePausePanel.SetActive(true);
                    }
                    Status = GameStatus.InPauseMenu;
                    break;
                
                // Resumes exactly as the Resume button does.
                case GameStatus.InPauseMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    Time.timeScale = 1f;
                    PausePanel.SetActive(false);
                    Status = GameStatus.InGame;
                    break;
                
                case GameStatus.InGameWinMenu:
                    break;
                
                case GameStatus.InGameLooseMenu:
                    break;
                
                case GameStatus.Nowhere:
                    break;
                
                case GameStatus.InExitMenu:
                    break;
                
                case GameStatus.InSettingMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                    Status = GameStatus.InPlaneSelectionMenu;
                    
                    SettingPanel.SetActive(false);

                    if (!PlaneSelectionPanel.activeInHierarchy)
                    {
                        PlaneSelectionPanel.SetActive(true);
                    }
                    break;
                
                case GameStatus.InShopMenu:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

                    Status = GameStatus.InPlaneSelectionMenu;
                       
                    if (ShopPanel.activeInHierarchy)
                    {
                        ShopPanel.SetActive(false);
                    }

                    if (!PlaneSelectionPanel.activeInHierarchy)
                    {
                        PlaneSelectionPanel.SetActive(true);
                    }
                    // Reloads coins from PlayerPrefs only into the plane-selection counter; the
                    // in-game counter is not refreshed on this path, unlike ShopCloseButton.
                    _coin = CoinPlayerPreference;
                    CoinTextInPlaneSelectionMenu.text = _coin.ToString();
                    
                    break;
                
                case GameStatus.InRateMenu:
                    break;
                
                case GameStatus.InplanePurchasePanel:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    Planepurchasedenied();
                    break;
                
                // Closing the daily reward panel with Escape returns to the banner without the
                // Rewarded event, so the story panel is not opened.
                case GameStatus.InDailyRewardPanel:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    DailyRewardPanel.SetActive(false);
                    BannerPanel.SetActive(true);
                    Status = GameStatus.InBannerMenu;
                    break;
                
                case GameStatus.InStoryPnael:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    StoryPanel.SetActive(false);
                    BannerPanel.SetActive(true);
                    Status = GameStatus.InBannerMenu;
                    break;
                
                // Closes every introduction panel and returns to level selection. Because
                // NextLevel already advanced the current level, that level is the one a later
                // start will use.
                case GameStatus.InIntroductionPanel:
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                    
                    if (MenumanagerReference.ForestIntroductionPanel.activeInHierarchy)
                    {
                        MenumanagerReference.ForestIntroductionPanel.SetActive(false);
                    }
                    if (MenumanagerReference.DesertIntroductionPanel.activeInHierarchy)
                    {
                        MenumanagerReference.DesertIntroductionPanel.SetActive(false);
                    }
                    if (MenumanagerReference.SnowIntroductionPanel.activeInHierarchy)
                    {
                        MenumanagerReference.SnowIntroductionPanel.SetActive(false);
                    }
                    if (MenumanagerReference.CityIntroductionPanel.activeInHierarchy)
                    {
                        MenumanagerReference.CityIntroductionPanel.SetActive(false);
                    }
                    if (MenumanagerReference.SeaIntroductionPanel.activeInHierarchy)
                    {
                        MenumanagerReference.SeaIntroductionPanel.SetActive(false);
                    }
                    if (IntroductionPanel.activeInHierarchy)
                    {
                        IntroductionPanel.SetActive(false);
                    }
                    
                    if (!SelectionPanel.activeInHierarchy)
                    {
                        SelectionPanel.SetActive(true);
                    }
                    

                    if (!LevelSelectionPanel.activeInHierarchy)
                    {
                        LevelSelectionPanel.SetActive(true);
                    }
                    Status = GameStatus.InLevelSelectionMenu;
                    break;
                    
                default:
                    break;
            }
        }

        /// <summary>
        /// Handler for DailyRewardManager.Rewarded. It continues the GameStartButton flow that
        /// paused at the reward panel and leads on to the story panel.
        /// </summary>
        public void OnDailyRewardReceived()
        {
            DailyRewardPanel.SetActive(false);
            StoryPanel.SetActive(true);
            Status = GameStatus.InStoryPnael;
        }

        /// <summary>
        /// Closes every introduction panel and starts the current level from the Initialized
        /// condition. It then logs "Level_Playing" with the level index and the coins stored in
        /// PlayerPrefs, which may differ from _coin.
        /// </summary>
        public void StartIntroductionLevel()
        {
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;

            if (MenumanagerReference.ForestIntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.ForestIntroductionPanel.SetActive(false);
            }

            if (MenumanagerReference.DesertIntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.DesertIntroductionPanel.SetActive(false);
            }

            if (MenumanagerReference.SnowIntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.SnowIntroductionPanel.SetActive(false);
            }

            if (MenumanagerReference.CityIntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.CityIntroductionPanel.SetActive(false);
            }

            if (MenumanagerReference.SeaIntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.SeaIntroductionPanel.SetActive(false);
            }

            if (MenumanagerReference.IntroductionPanel.activeInHierarchy)
            {
                MenumanagerReference.IntroductionPanel.SetActive(false);
            }

            LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.Initialized;
            LevelManager.LevelManagerInstance.StartAnewLevel();

            AnalyticsManager.LogEvent("Level_Playing",LevelManager.CurrentLevelInstance.LevelIndex.ToString(),MenumanagerReference.CoinPlayerPreference);

        }
        /// <summary>
        /// Shows the power-up button with the sprite for Bomb or SpecialBullet. Any other weapon
        /// type shows the button with whatever sprite was already set. Deactivating clears the
        /// sprite and hides the button.
        /// </summary>
        public void SetActivePowerUpButton(WeaponsForPlayerFlight type,bool activate)
        {
            if(activate)
            {
                switch (type)
                {
                    case WeaponsForPlayerFlight.Bomb:
                        ImageForPowerUpSprite.sprite = PowerUpSprite[0];
                        break;
                    case WeaponsForPlayerFlight.SpecialBullet:
                        ImageForPowerUpSprite.sprite = PowerUpSprite[1];
                        break;
                }


                if (!PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(true);
                }
            }
            else
            {
                ImageForPowerUpSprite.sprite = null;
                if (PowerUpFireButton.gameObject.activeInHierarchy)
                {
                    PowerUpFireButton.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// The heart whose fill SetHealthOfTheHeart changes. ActivateAllHeart, ReduceHeart and
        /// AddHeart set it, and it is null after the last heart is spent until ActivateAllHeart
        /// runs again.
        /// </summary>
        private GameObject CurrentHeart { get; set; }
    }
}
