/*
 * Runs a level as an ordered series of steps read from the current level's design, each step
 * starting lasers, missiles and coins, a tank, a mini boss or the boss. StartAnewLevel clears the
 * step flags, swaps the background, creates the player's flight and starts the CreatLevel
 * coroutine. That coroutine walks the step list, stops whatever the step before started, launches
 * the new step and waits for that step's configured time. CurrentLevelCondition is checked between
 * steps, so a change made while a step waits halts the series. Reaching the end of the list marks
 * the level won unless it was aborted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _Script.LevelDesign
{
    /// <summary>
    /// One step of a level. The design's list of these runs top to bottom, and IsprocessComplete is
    /// set true once the step has started and cleared by ResetLevel at each level start.
    /// </summary>
    [System.Serializable]
    public class LevelProcess
    {
        [Header("Options Available in This level .")]
        [Tooltip("The order is Important.")]
        public OptionsInLevels LevelOption;
        
        [Header("Is Process complete.")]
        public bool IsprocessComplete;
    }

    /// <summary>
    /// Settings copied onto the mini boss instance when the MiniBoss step runs.
    /// </summary>
    [System.Serializable]
    public class MiniBossDetails
    {
        [Header("Mini Boss Gameobject.")]
        [Tooltip("Mini Boss Gameobject .")]
        public List<GameObject> MiniBossGameObject;

        [Header("Mini boss will move to Player")]
        [Tooltip("If mini boss is moveable then consider the mini boss appear time.")]
        public MiniBoss.MiniBossType TypeOfMiniBoss;

        [Header("Allow mini boss to teleport.")] 
        [Tooltip("Make teleport On if you want to make teleport available .")]
        public  bool IsTeleportAllowed;

        /// <summary>
        /// A fraction in [0,1], copied to the spawned mini boss's
        /// PercentageofLifeReducedBySpecialWeapon.
        /// </summary>
        [Header("Special Percentage of Life reduced")]
        [Tooltip("If hitted by special weapon.How much life will be reduced")]
        [Range(0,1)]
        public float PercentageofLifeReducedBySpecialWeaponForMiniBoss;

        /// <summary>
        /// A fraction in [0,1], copied to the spawned mini boss's
        /// PercentageofLifeReducedByNormalWeapon.
        /// </summary>
        [Header("Normal Percentage of Life reduced")]
        [Tooltip("If hitted by normal weapon.How much life will be reduced")]
        [Range(0,1)]
        public float PercentageofLifeReducedByNormalWeaponForMiniBoss;

        [Header("Mini boss firing rate .")]
        [Range(0,10)]
        public float MiniBossFiringRate;

        /// <summary>
        /// Seconds the coroutine waits after spawning a Moveable mini boss before the next step;
        /// the default is 10.
        /// </summary>
        [Space(20)]
        [Header("Mini Boss Will appear for this amount of time .")]
        [Tooltip("If mini boss appearing time is not")]
        [Range(0,60)]
        public float MiniBossAppearingTime=10;

        /// <summary>
        /// Copied to the mini boss's TeleportTimeInterval; the inspector keeps it between 3 and 5.
        /// </summary>
        [Header("Teleport Time interval.")]
        [Range(3,5)]
        public float TeleportTimeInterval=3;

    }

    /// <summary>
    /// Settings for the boss, a scene object that the Boss step switches on and StopCurrentLevel
    /// switches off rather than instantiating.
    /// </summary>
    [System.Serializable]
    public class BossDetails
    {
        [Header("Boss Game object ")]
        [Tooltip("Add corresponding Boss gameobject.")]
        public  GameObject BossGameobject;

        /// <summary>
        /// When true, the Boss step puts the boss into TeleportOnInProgress and calls Teleport.
        /// </summary>
        [Header("Allow mini boss to teleport.")] [Tooltip("Make teleport On if you want to make teleport available .")]
        public bool IsTeleportAllowed;

        [Space(20)]
        [Header("Boss come for this Amount of Time .")]
        [Tooltip("Time in seconds.if Boss is selected in LevelOptions.And if slider value greater than Zero.")]
        [Range(60,600)]
        public float BossApearingTime=60;
    }

    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Read before every step. Initialized lets the series run, while Aborted,
        /// LevelCompletedByLoosing, LevelCompleteByWining or WatinigForInitialization stop it at
        /// the next step.
        /// </summary>
        [Header("Current Level Condition.")]
        public LevelCondition CurrentLevelCondition;
        public static LevelManager LevelManagerInstance;
        /// <summary>
        /// Level being played; NextLevel moves it along its NextLevel link. StartAnewLevel and the
        /// coroutine read its design, so it must be set before StartAnewLevel.
        /// </summary>
        public static Level CurrentLevelInstance;

        /// <summary>
        /// Every active child is hidden at level start before this level's own background is shown.
        /// </summary>
        [Header("All Background Parent")] 
        public Transform LevelBackGroundHolder;

        [Header("Introduction Level Index")] 
        public List<float> IntroductionLevelIndex;
        
        /// <summary>
        /// Handle of the running CreatLevel coroutine, kept so StopCurrentLevel can stop it.
        /// </summary>
        private Coroutine _levelProgressCoroutine;
        /// <summary>
        /// Option of the step now running; StartAnewLevel copies it into the previous-option field
        /// so the old level's step is stopped.
        /// </summary>
        private OptionsInLevels _currentLevelOptionInProcess = OptionsInLevels.None;
        /// <summary>
        /// Decides what StopPreviousProcess tears down; inside the coroutine it holds the option of
        /// the step before the current one.
        /// </summary>
        private OptionsInLevels _previouLevelsOptionInProcess = OptionsInLevels.None;


        private void Awake()
        {
            // Only the first LevelManager to wake becomes the shared instance; later ones leave it
            // unchanged.
            if (LevelManagerInstance == null)
            {
                LevelManagerInstance = this;
            }
        }
        

        /// <summary>
        /// The order matters: steps are reset before the coroutine reads their flags, and the
        /// weapons and coins of the step that was running are stopped before new ones are created.
        /// </summary>
        public void StartAnewLevel()
        {              
            // Switches back to gameplay music, which the Boss step later replaces with boss music.
            Sound.SoundManager.SoundManagerInstance.SetSound = Sound.AudioclipListForSound.GameplayMusic;

            //reset powerups
            PlayerWeapons.FlightWeaponSystem.FlightWeaponSystemReference.ResetPowerUp();
            //reset processes
            ResetLevel();
            //setup background and menu
            SetupBackGroundAndMenu();
            //create new flight
            PlayerFlight.FlightManager.FlightManagerInstance.CreateFlight(0);
            //Stop processes in previous lvl: the step that was running when it ended.
            _previouLevelsOptionInProcess = _currentLevelOptionInProcess;
            // Works on the previous field set just above; the coroutine then clears both fields to
            // None before its first step.
            StopPreviousProcess();
            //create level with various option. ie missile,Boss,tank,drone etc.
            CreateLevelWithOptions();
        }

        public string GetLevelDetails()
        {
            // Joins name and index with a hyphen; for example, a level named Forest with index 2
            // yields Forest-2.
            return CurrentLevelInstance.LevelName + "-" + CurrentLevelInstance.LevelIndex;
        }
        
        public void NextLevel()
        {
            if (CurrentLevelInstance==null)
            {
                return;
            }
            
            // Initialized is not a stop state, so the next level's coroutine runs its steps.
            LevelManagerInstance.CurrentLevelCondition = LevelCondition.Initialized;
            CurrentLevelInstance = CurrentLevelInstance.NextLevel;
            StartAnewLevel();
           
        }

        public void StopCurrentLevel()
        {
            // Stops the step series, so no later step or completion call runs for this level.
            StopCoroutine(_levelProgressCoroutine);
            PlayerFlight.FlightManager.FlightManagerInstance.DestroyCurrentFlight();
            // The boss object is reused across runs, so it is hidden rather than destroyed.
            if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject != null &&
                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject.activeInHierarchy)
            {
                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject.SetActive(false);
            }

            // This is also one of the stop states that CreatLevel checks.
            CurrentLevelCondition = LevelCondition.WatinigForInitialization;
        }

        private void ResetLevel()
        {
            // Clears every step's flag so each step passes its !IsprocessComplete check in the new
            // run.
            foreach (var item in CurrentLevelInstance.DesignOfThisLvel.Processes)
            {
                if (item.IsprocessComplete)
                {
                    item.IsprocessComplete = !item.IsprocessComplete;
                }
            }
        }

        private void SetupBackGroundAndMenu()
        {
            // Without a holder nothing changes here, including the background switch and the
            // menu's level-selection call.
            if (LevelBackGroundHolder == null)
            {
                return;
            }
            
            // The child count is read once; deactivating children does not change it.
            int _childcount = LevelBackGroundHolder.childCount;
            for (int i = 0; i < _childcount; i++)
            {
                if (LevelBackGroundHolder.GetChild(i).gameObject.activeInHierarchy)
                {
                    LevelBackGroundHolder.GetChild(i).gameObject.SetActive(false);
                }
            }
            // Shown after the loop, so this level's background stays on even if it is a child of
            // the holder.
            CurrentLevelInstance.BackGroundForThisLevel.SetActive(true);
            
            Menu.Menumanager.MenumanagerReference.OnLevelSelectionComplete();
        }

        private void StopPreviousProcess()
        {
            // Only Obstacles and CoinAndDefaultMissile start anything this method stops, so the
            // other options need no cleanup here. An enum value not listed throws.
            switch (_previouLevelsOptionInProcess)
            {
                case OptionsInLevels.Obstacles:
                    EnemyWeapons.Manager.EnemyWeaponsManager.EnemyWeaponsManagerReference.StopCurrentProcess();
                    // The Obstacles step turns firing off, so stopping it turns firing back on.
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);
                    break;
                
                case OptionsInLevels.CoinAndDefaultMissile:
                    EnemyWeapons.Manager.EnemyWeaponsManager.EnemyWeaponsManagerReference.StopCurrentProcess();
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);
                    // Coins run only during CoinAndDefaultMissile, so only this case stops them.
                    Coin.CoinManager.CoinManagerReference.StopCoin();
                    break;
                
                case OptionsInLevels.MiniBoss:
                    break;
                case OptionsInLevels.Boss:

                    break;
                case OptionsInLevels.Tank:
                    break;
                case OptionsInLevels.Soldier:
                    break;
                case OptionsInLevels.None:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
        
        private void CreateLevelWithOptions()
        {
            // Stored so StopCurrentLevel can end this run.
            _levelProgressCoroutine = StartCoroutine(CreatLevel());
        }

        IEnumerator CreatLevel()
        {
            // Cleared so the first step's StopPreviousProcess does nothing, because StartAnewLevel
            // has already stopped the old level's step.
            _currentLevelOptionInProcess = OptionsInLevels.None;
            _previouLevelsOptionInProcess = OptionsInLevels.None;
            
            Menu.Menumanager.MenumanagerReference.LevelDetails.text = GetLevelDetails();
            
            for (int i = 0; i < CurrentLevelInstance.DesignOfThisLvel.Processes.Count; i++)
            {

                var item = CurrentLevelInstance.DesignOfThisLvel.Processes[i];
                _currentLevelOptionInProcess = item.LevelOption;
                // From the second step on, the previous field names the step before. For steps
                // Obstacles then CoinAndDefaultMissile, the second pass sets it to Obstacles, so
                // lasers stop before missiles and coins start.
                if (i>0)
                {
                    _previouLevelsOptionInProcess = CurrentLevelInstance.DesignOfThisLvel.Processes[i - 1].LevelOption;
                }

                // Checked at the top of each pass, after the last step's wait, so a win, loss,
                // abort or stop during that wait ends the loop.
                if (CurrentLevelCondition==LevelCondition.Aborted
                    || CurrentLevelCondition==LevelCondition.LevelCompletedByLoosing
                    ||CurrentLevelCondition==LevelCondition.LevelCompleteByWining
                    || CurrentLevelCondition==LevelCondition.WatinigForInitialization)
                {
                    break;
                }
                
                // The step checks are separate ifs, and each pass matches at most one because an
                // item has a single option. The flag is set before the wait, so a step starts only
                // once.
                if (item.LevelOption== OptionsInLevels.Obstacles && !item.IsprocessComplete)
                {
                    // Firing is off while obstacles run; the later steps turn it back on.
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(false);
                    StopPreviousProcess();
                    EnemyWeapons.Manager.EnemyWeaponsManager.EnemyWeaponsManagerReference.CreateLazer();
                    item.IsprocessComplete = true;
                    // The series pauses for the design's obstacle time before the next step.
                    yield return new WaitForSeconds(CurrentLevelInstance.DesignOfThisLvel.ObstacleApearingTime);
                }

                if (item.LevelOption== OptionsInLevels.CoinAndDefaultMissile&&!item.IsprocessComplete)
                {
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);

                    StopPreviousProcess();
                    EnemyWeapons.Manager.EnemyWeaponsManager.EnemyWeaponsManagerReference.CreateMissile();
                    Coin.CoinManager.CoinManagerReference.CreateCoin();
                    item.IsprocessComplete = true;
                    yield return new WaitForSeconds(
                        CurrentLevelInstance.DesignOfThisLvel.CoinAndDefaultMissileApearingTime);
                }
                
                if (item.LevelOption == OptionsInLevels.Boss && !item.IsprocessComplete)
                {
                    Sound.SoundManager.SoundManagerInstance.SetSound = Sound.AudioclipListForSound.BossAndMiniBossMusic;

                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);

                    StopPreviousProcess();
                    // With no boss object assigned, the step is still marked done and the series
                    // still ends.
                    if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject != null)
                    {
                        // Activated before positioning. The boss object's grandparent is then
                        // placed at y and z zero, with x at the screen's left corner minus the
                        // boss's BossPositionCorrection; for example, a corner at -9 and a
                        // correction of 2 give -11.
                        CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject.SetActive(true);
                    
                        //setup boss for teleport
                        Boss.Boss _boss = CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject.GetComponent<Boss.Boss>();
                        //correcting parent gameobject position
                        CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.BossGameobject.transform.parent.transform.parent.position 
                            = new Vector3(DeviceSize.DeviceSize.LeftCornerPoint.x - _boss.BossPositionCorrection,0,0);

                        if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss!=null)
                        {
                            if (_boss!=null)
                            {
                                if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelBoss.IsTeleportAllowed)
                                {
                                    // The teleport condition is set before Teleport is called.
                                    _boss.BossTeleportCondition = Boss.BossTeleport.TeleportOnInProgress;
                                    _boss.Teleport();
                                }   
                            }
                        }
                    }

                    item.IsprocessComplete = true;
                    // The Boss step ends the coroutine: no later step runs and the completion code
                    // after the loop is skipped.
                    yield break;
                }
                
                if (item.LevelOption == OptionsInLevels.Tank && !item.IsprocessComplete)
                {
                    
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);

                    StopPreviousProcess();
                    //tank
                    if (CurrentLevelInstance.DesignOfThisLvel.TankObject != null)
                    {
                        // A new tank is created each time this step runs; with no prefab, the step
                        // still waits TankApearingTime.
                        Instantiate(CurrentLevelInstance.DesignOfThisLvel.TankObject);
                    }
                    
                    item.IsprocessComplete = true;
                    yield return new WaitForSeconds(CurrentLevelInstance.DesignOfThisLvel.TankApearingTime);
                }

                if (item.LevelOption == OptionsInLevels.MiniBoss && !item.IsprocessComplete)
                {
                    
                    Menu.Menumanager.MenumanagerReference.SetActiveFire(true);

                    StopPreviousProcess();
                    
                    if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossGameObject != null)
                    {
                        // The prefab count chooses between the single-prefab branch and the random
                        // branch.
                        int _numberOfMiniBoss = CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossGameObject.Count;

                        if (_numberOfMiniBoss <= 1)
                        {
                            // In this branch the MiniBoss component sits two levels down, under
                            // the first child.
                            GameObject _miniBoss = Instantiate(CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossGameObject[0]);
                            //correcting parent gameobject position
                            MiniBoss.MiniBoss _miniBossReference = _miniBoss.transform.GetChild(0).gameObject.transform.GetChild(0).GetComponent<MiniBoss.MiniBoss>();//first child is sprite

                            // Placed at the left corner, shifted by the component's own
                            // MiniBossPositionCorrection.
                            _miniBoss.transform.position 
                                = new Vector3(DeviceSize.DeviceSize.LeftCornerPoint.x - _miniBossReference.MiniBossPositionCorrection,0,0);
                            // Design values are copied onto the new instance, so later edits to
                            // the design apply only to mini bosses spawned afterwards.
                            _miniBossReference.PercentageofLifeReducedByNormalWeapon
                                = CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss
                                    .PercentageofLifeReducedByNormalWeaponForMiniBoss;
                            _miniBossReference.PercentageofLifeReducedBySpecialWeapon=
                                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss
                                    .PercentageofLifeReducedBySpecialWeaponForMiniBoss;

                            // set the mini boss firing rate.
                            _miniBossReference.MiniBossFiringRate =
                                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossFiringRate;

                            //teleport
                            _miniBossReference.TeleportTimeInterval = CurrentLevelInstance.DesignOfThisLvel
                                .CurrentLevelMiniBoss.TeleportTimeInterval;

                            if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss != null)
                            {
                                if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.IsTeleportAllowed)
                                {
                                    _miniBossReference.MiniBossTeleportCondition = MiniBoss.MiniBossTeleport.TeleportOnInProgress;
                                    _miniBossReference.Teleport();
                                }
                            }
                        }
                        else
                        {
                            // Random.Range with ints excludes the upper bound, so three prefabs
                            // give index 0, 1 or 2.
                            int randomMini = Random.Range(0, _numberOfMiniBoss);
                            GameObject _miniBoss = Instantiate(CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossGameObject[randomMini]);

                            //correcting parent gameobject position
                            _miniBoss.transform.position
                                = new Vector3(DeviceSize.DeviceSize.LeftCornerPoint.x - 1.2f,0,0);
                            // Here the component is on the first child, and the position uses a
                            // fixed offset rather than the component's correction.
                            MiniBoss.MiniBoss _miniBossReference = _miniBoss.transform.GetChild(0).gameObject.GetComponent<MiniBoss.MiniBoss>();
                            
                            _miniBossReference.PercentageofLifeReducedByNormalWeapon
                                = CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss
                                    .PercentageofLifeReducedByNormalWeaponForMiniBoss;
                            _miniBossReference.PercentageofLifeReducedBySpecialWeapon=
                                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss
                                    .PercentageofLifeReducedBySpecialWeaponForMiniBoss;

                            // set the mini boss firing rate.
                            _miniBossReference.MiniBossFiringRate =
                                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossFiringRate;
                            
                            //teleport
                            _miniBossReference.TeleportTimeInterval = 
                                CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.TeleportTimeInterval;
                            
                            
                            if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss != null)
                            {
                                if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.IsTeleportAllowed)
                                {
                                    _miniBossReference.MiniBossTeleportCondition = MiniBoss.MiniBossTeleport.TeleportOnInProgress;
                                    _miniBossReference.Teleport();
                                }
                            }
                        }

                    }
                    // Marked done even when MiniBossGameObject is null and nothing was spawned.
                    item.IsprocessComplete = true;
                    
                    // Moveable waits and lets later steps run; any other type ends the coroutine,
                    // skipping the completion code.
                    if (CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.TypeOfMiniBoss ==
                        MiniBoss.MiniBossType.Moveable)
                    {
                        yield return new WaitForSeconds(
                            CurrentLevelInstance.DesignOfThisLvel.CurrentLevelMiniBoss.MiniBossAppearingTime);
                    }
                    else
                    {
                        yield break;
                    }

                }

            }

            // Reached when the list runs out or the loop breaks on a stop state; every state
            // except Aborted ends here as a win with OnLevelComplete(0f, true).
            if (CurrentLevelCondition != LevelCondition.Aborted)
            {
                CurrentLevelCondition = LevelCondition.LevelCompleteByWining;
                Menu.Menumanager.MenumanagerReference.OnLevelComplete(0f, true);
            }
        }
    }
}
