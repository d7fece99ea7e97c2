/*
 * Spawns enemy missiles and lasers on a timer at a randomly shifted height around a generation
 * point. CreateMissile and CreateLazer each start a coroutine that runs while the level is
 * Playing. On each pass it spawns one prefab, provided the flight is present and no other creation
 * is marked in progress, parents it under EnemyWeaponHolder, and then waits. StopCurrentProcess
 * stops the last coroutine started. The static reference gives other scripts access to the first
 * manager that woke.
 */
using System.Collections;
using _Script.LevelDesign;
using _Script.PlayerFlight;
using UnityEngine;


namespace _Script.EnemyWeapons.Manager
{
    public class EnemyWeaponsManager : MonoBehaviour
    {
        #region EnemyWeapons

        [Header("Weapon Creation Process Details. :")] public EnemyWeaponCreationProcess CurrentCreationProcess = EnemyWeaponCreationProcess.None;
        /// <summary>
        /// Seconds between spawn attempts. The wait also happens when a spawn was skipped because
        /// no flight was present.
        /// </summary>
        [Header("Time Gape between two missile.")] public float MissileInstantiateTimeGap;
        [Header("Time Gape between two Lazer.")] public float LazerInstantiateTimeGap;
        [Header("Missile Prefab.")] public GameObject MissilePrefab;
        [Header("Lazer Prefab")] public GameObject LezerPrefab;
        [Header("Enemy Generation point")] public Transform EnemyWeaponGenerationPoint;
        [Header("Missile Holder")] public GameObject EnemyWeaponHolder;
        [Header("Distance between each Missile")] [Range(0.0f, 5.0f)] public float DistanceBetweenEachMissile;
        /// <summary>
        /// Exclusive upper bound for the random step count, so 3 yields steps 0, 1 or 2. A value of
        /// 0 or 1 always gives step 0 and a spawn exactly at the generation height.
        /// </summary>
        [Header("Uper and Lower limit bound")] [Range(0, 7)] public int MissileLimitBound;
        /// <summary>
        /// Holds only the most recently started coroutine. Starting a second one replaces the
        /// handle, so StopCurrentProcess can stop only that newer one.
        /// </summary>
        [Header("Current process.")][Tooltip("Process are like creating missile , creating Lazer etc .")]private Coroutine _currentProcess = null;
       /// <summary>
       /// Same exclusive bound as MissileLimitBound, applied to lasers, whose steps also use
       /// DistanceBetweenEachMissile as their spacing.
       /// </summary>
       [Header("Uper and Lower limit bound")] [Range(0, 10)] public int LazerLimitBound = 0;
       
        public static EnemyWeaponsManager EnemyWeaponsManagerReference;
        #endregion

        public enum EnemyWeaponCreationProcess
        {
            [Tooltip("Missile is creating.")] Missile,
            [Tooltip("Lazer is creating.")] Lazer,
            [Tooltip("Idle creating Nothing.")] None,
        }

        private void Awake()
        {
            if (EnemyWeaponsManagerReference == null)
            {
                // Only the first manager to wake becomes the shared reference; later ones keep
                // running but are not reachable through it.
                EnemyWeaponsManagerReference = this;
            }
            
            CurrentCreationProcess = EnemyWeaponCreationProcess.None;
        }

        public void StopCurrentProcess()
        {
            if (_currentProcess == null)return;
            StopCoroutine(_currentProcess);
        }
        public void CreateMissile()
        {
            // Starts a new loop on each call without stopping an earlier one, so calling twice
            // runs two spawn loops.
            _currentProcess = StartCoroutine(CreateMissile(MissileInstantiateTimeGap));
        }

        public void CreateLazer()
        {
            _currentProcess = StartCoroutine(CreateLazer(LazerInstantiateTimeGap));
        }

        private IEnumerator CreateMissile(float withDelay)
        {
            while (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                // The flag is set and reset to None within this same frame before any yield, so it
                // marks a creation only while this block runs.
                if (FlightManager.IsFlightPresent && CurrentCreationProcess == EnemyWeaponCreationProcess.None)
                {
                    CurrentCreationProcess = EnemyWeaponCreationProcess.Missile;

                    var weaponInstantiated = Instantiate(MissilePrefab);
                    var incOrDec = Random.Range(0, MissileLimitBound);
                    var weaponSpawnY = EnemyWeaponGenerationPoint.localPosition.y;
                    // A remainder of 2 or 3 places the weapon above the point and 0 or 1 places it
                    // below, so each side is picked about half the time. For example, prob 7 gives
                    // 3 and goes up.
                    var prob = Random.Range(0, 50000);
                    
                    var isAppearingAtHigherPoint = prob % 4 >= 2;
                    float incDecInWeaponY = 0f;
                    if (isAppearingAtHigherPoint)
                    {
                        // For example, Y = 1, incOrDec = 2 and a distance of 0.5 give 1 + 1 = 2.
                        incDecInWeaponY = weaponSpawnY + incOrDec * DistanceBetweenEachMissile;
                    }
                    else
                    {
                        incDecInWeaponY = weaponSpawnY - incOrDec * DistanceBetweenEachMissile;
                    }


                    // X and Z come from the generation point's localPosition but are written as a
                    // world position. SetParent below keeps that world position by default.
                    weaponInstantiated.transform.position = new Vector3(EnemyWeaponGenerationPoint.localPosition.x,
                        incDecInWeaponY, EnemyWeaponGenerationPoint.localPosition.z);
                    weaponInstantiated.transform.SetParent(EnemyWeaponHolder.transform);

                    CurrentCreationProcess = EnemyWeaponCreationProcess.None;
                }

                // Waits here after every pass, spawned or not. The loop ends at the next check
                // once the level leaves Playing.
                yield return new WaitForSeconds(withDelay);
            }
        }

        private IEnumerator CreateLazer(float withDelay)
        {
            while (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                if (FlightManager.IsFlightPresent && CurrentCreationProcess == EnemyWeaponCreationProcess.None)
                {
                    CurrentCreationProcess = EnemyWeaponCreationProcess.Lazer;

                    var weaponInstantiated = Instantiate(LezerPrefab);
                    // For example, LazerLimitBound 4, step 3, spacing 0.5, Y of 1 and a lower pick
                    // give 1 - 1.5 = -0.5.
                    var incOrDec = Random.Range(0, LazerLimitBound);
                    var weaponSpawnY = EnemyWeaponGenerationPoint.localPosition.y;
                    var prob = Random.Range(0, 50000);
                    
                    var isAppearingAtHigherPoint = prob % 4 >= 2;
                    float incDecInWeaponY = 0f;
                    if (isAppearingAtHigherPoint)
                    {
                        incDecInWeaponY = weaponSpawnY + incOrDec * DistanceBetweenEachMissile;
                    }
                    else
                    {
                        incDecInWeaponY = weaponSpawnY - incOrDec * DistanceBetweenEachMissile;
                    }


                    weaponInstantiated.transform.position = new Vector3(EnemyWeaponGenerationPoint.localPosition.x,
                        incDecInWeaponY, EnemyWeaponGenerationPoint.localPosition.z);
                    weaponInstantiated.transform.SetParent(EnemyWeaponHolder.transform);

                    CurrentCreationProcess = EnemyWeaponCreationProcess.None;
                }

                yield return new WaitForSeconds(withDelay);
            }
        }
    }
}
