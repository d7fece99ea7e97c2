/*
 * A level-select button that stores whether its level is locked, shows or hides a lock image to
 * match, and starts the level when clicked. Lock state lives in a serialized field in the editor
 * and in PlayerPrefs on devices, under a key built from LevelName and LevelIndex; every set
 * refreshes the lock image. A click on an unlocked level makes it LevelManager's current level. If
 * its index is listed in IntroductionLevelIndex, the click then opens the introduction panels for
 * its environment. Otherwise it marks the level initialized, starts it and logs an analytics
 * event.
 */
using _Script.InAppPurchase;
using _Script.Menu;
using _Script.PowerUps;
using _Script.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace _Script.LevelDesign
{
    [RequireComponent(typeof(Button))]
    public class Level : MonoBehaviour
    {
        [Header("Level Index")]public float LevelIndex;
        [Header("BackGround For this level")]public GameObject BackGroundForThisLevel ;
        [Header("Coin sprite.")] public Sprite CoinSprite;
        [Header("Number of coin On level complete.")]public int CoinOnLevelComplete;
        [Header("Level Design.")] public LevelDesign DesignOfThisLvel;
        [Header("Next Level")][Tooltip("Next Level reference")]public Level NextLevel;
        [Header("Last level of the enviornment.")]public bool LastLevelOfTheeEnviornment;
        [Header("Lock image Gameobject .")]public GameObject LockImage;
        /// <summary>
        /// Setting this unlocks and saves the level in Awake, and LevelLockOperator hides the lock
        /// image for it even while it is locked.
        /// </summary>
        [Header("This level will be marked as a first level.")][Tooltip("Any level marked as a first level will be Unlocked at the begining.")]public bool IsThisAFirstLevel;
        /// <summary>
        /// Part of the PlayerPrefs key and the value matched to pick the environment introduction
        /// panel. Renaming a level therefore resets its saved lock and can change which panel
        /// opens.
        /// </summary>
        [Header("Level name")]public string LevelName="Raltetia";
        public bool IsLocked
        {
            get
            {
                if (Application.isEditor)
                {
                    return _isLocked;
                }
                // Key example: LevelName "Forest" and LevelIndex 2 give "Forest2". A missing key
                // reads as 0, which means locked.
                var presentValue = PlayerPrefs.GetInt(LevelName + LevelIndex.ToString(), 0);
                Debug.Log($"value is changing {presentValue}");
                return presentValue == 0 ? true : false;
            }
            set
            {
                if (Application.isEditor)
                {
                    _isLocked = value;
                }
                else
                {
                    Debug.Log($"value is setting {value}");
                    // Stores 0 for locked and 1 for unlocked, the reverse of the bool, matching
                    // the getter's reading of 0 as locked.
                    PlayerPrefs.SetInt(LevelName + LevelIndex.ToString(), value ? 0 : 1);
                }

                // Runs after both the editor and device branches so the lock image follows every
                // change.
                LevelLockOperator();
            }
        }
        /// <summary>
        /// Only read and written while running in the editor; device builds use PlayerPrefs
        /// instead.
        /// </summary>
        [Header("Is level Locked.")][Tooltip("Is level locked this value will only effect in editor .")][SerializeField]private bool _isLocked = true;
        void Awake()
        {
            // Called before the first-level check, so a first level is drawn once from its old
            // state and again when the setter below refreshes it.
            LevelLockOperator();

            if (IsThisAFirstLevel)
            {
                // Writes through the setter, so on a device the first level's unlock is saved to
                // PlayerPrefs on every Awake.
                IsLocked = false;
            }
            
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Clicks on a locked level do nothing, not even the click sound.
                    if (IsLocked)return;
                    SoundManager.SoundManagerInstance.SetSfx =  AudioclipListForSfx.ButtonClick;
                    if (LevelManager.CurrentLevelInstance == null)
                    {
                        LevelManager.CurrentLevelInstance = this;
                        LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.WatinigForInitialization;
                    }
                    else
                    {
                        // Both branches end with this level as current and the condition set to
                        // WatinigForInitialization.
                        LevelManager.CurrentLevelInstance = null;
                        LevelManager.CurrentLevelInstance = this;
                        LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.WatinigForInitialization;
                    }

                    // A match with the listed indices routes to the introduction flow instead of
                    // starting the level.
                    if (LevelManager.LevelManagerInstance.IntroductionLevelIndex.Contains(LevelManager.CurrentLevelInstance.LevelIndex))
                    {
                        // goto introduction panel . 
                        if (Menumanager.MenumanagerReference.IntroductionPanel.activeInHierarchy == false)
                        {
                            Menumanager.MenumanagerReference.IntroductionPanel.SetActive(true);
                        }

                        // Picks the environment-specific panel by exact LevelName; any other name
                        // shows only the general introduction panel.
                        switch (LevelManager.CurrentLevelInstance.LevelName)
                        {
                            case "Forest":
                                if (Menumanager.MenumanagerReference.ForestIntroductionPanel.activeInHierarchy == false)
                                {
                                    Menumanager.MenumanagerReference.ForestIntroductionPanel.SetActive(true);
                                }
                               
                                break;
                            case "Desert":
                                if (Menumanager.MenumanagerReference.DesertIntroductionPanel.activeInHierarchy == false)
                                {
                                    Menumanager.MenumanagerReference.DesertIntroductionPanel.SetActive(true);
                                }
                                break;
                            case "Snow":
                                if (Menumanager.MenumanagerReference.SnowIntroductionPanel.activeInHierarchy == false)
                                {
                                    Menumanager.MenumanagerReference.SnowIntroductionPanel.SetActive(true);
                                }
                                break;
                            case "City":
                                if (Menumanager.MenumanagerReference.CityIntroductionPanel.activeInHierarchy == false)
                                {
                                    Menumanager.MenumanagerReference.CityIntroductionPanel.SetActive(true);
                                }
                                break;
                            case "Sea":
                                if (Menumanager.MenumanagerReference.SeaIntroductionPanel.activeInHierarchy == false)
                                {
                                    Menumanager.MenumanagerReference.SeaIntroductionPanel.SetActive(true);
                                }
                                break;
                            
                            default:
                                break;
                        }

                        if (Menumanager.MenumanagerReference.LevelSelectionPanel.activeInHierarchy == true)
                        {
                            Menumanager.MenumanagerReference.LevelSelectionPanel.SetActive(false);
                        }
                        // The level itself is not started here; its condition stays
                        // WatinigForInitialization.
                        Menumanager.MenumanagerReference.Status = GameStatus.InIntroductionPanel;
                    }
                    else
                    {
                        // The condition goes to Initialized before StartAnewLevel is called.
                        LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.Initialized;
                        LevelManager.LevelManagerInstance.StartAnewLevel();
                        // Logs the index as text along with the player's current coin total.
                        AnalyticsManager.LogEvent("Level_Playing",LevelIndex.ToString(),Menumanager.MenumanagerReference.CoinPlayerPreference);

                    }
                }
            );
        }

        /// <summary>
        /// Keeps LockImage in step with IsLocked, so LockImage must be assigned. A first level
        /// never shows the image; other levels show it only while locked.
        /// </summary>
        void LevelLockOperator()
        {
            if (IsLocked)
            {
                if (IsThisAFirstLevel)
                {
                    if (LockImage.activeInHierarchy)
                    {
                        LockImage.SetActive(false);
                    }
                }
                else
                {
                    if (LockImage.activeInHierarchy == false)
                    {
                        LockImage.SetActive(true);
                    }
                }
            }
            else
            {
                if (LockImage.activeInHierarchy)
                {
                    LockImage.SetActive(false);
                }
            }
        }

        void OnEnable()
        {
            // Refreshes on each enable so the image reflects any lock change made while the button
            // was inactive.
            LevelLockOperator();
        }
    }
}
