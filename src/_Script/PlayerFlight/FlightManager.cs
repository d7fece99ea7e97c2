/*
 * Spawns and removes the player's flight for a level. CreateFlight checks LevelManager's
 * condition, marks the level Playing and starts a delayed coroutine that instantiates
 * FlightPrefab. DestroyCurrentFlight clears IsFlightPresent and removes the instance after a short
 * wait. The static FlightManagerInstance gives other scripts one shared entry point, and Fly
 * forwards to Flight.FlightReference only while IsFlightPresent is set.
 */
using System.Collections;
using _Script.DeviceSize;
using _Script.LevelDesign;
using UnityEngine;


namespace _Script.PlayerFlight
{
    public class FlightManager : MonoBehaviour
    {
        public static FlightDetails CurrentFlightDetails;
        public static FlightManager FlightManagerInstance;
        public static bool IsFlightPresent = false;
        [Header("Player Flight Prefab")]
        public GameObject FlightPrefab;
        [System.NonSerialized]
        public GameObject CurrentPlayerFlight;
        /// <summary>
        /// Kept so that DestroyCurrentFlight can stop a creation that is still waiting out its
        /// delay, in which case no flight is spawned.
        /// </summary>
        Coroutine _flightCreationRoutine;
        void Awake()
        {
            // Only the first instance becomes FlightManagerInstance; later ones leave the static
            // reference unchanged.
            if (FlightManagerInstance != null) { return; }

            FlightManagerInstance = this;
        }

        public void CreateFlight(float withdelay)
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompleteByWining
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Aborted
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompletedByLoosing
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.NotPlaying)
            { return; }

            LevelManager.LevelManagerInstance.CurrentLevelCondition = LevelCondition.Playing;

            _flightCreationRoutine = StartCoroutine(CreateFlightWithdelay(withdelay));

        }

        public void DestroyCurrentFlight()
        {

            IsFlightPresent = false;

            StartCoroutine(DestroyFlightWithAnimation(0.3f));
        }

        IEnumerator DestroyFlightWithAnimation(float delay)
        {
            yield return new WaitForSeconds(delay);

            // Unity's null check is also true for an instance that was already destroyed, so a
            // repeated destroy call skips Destroy.
            if (CurrentPlayerFlight != null)
            {
                Destroy(CurrentPlayerFlight);
            }

            if (_flightCreationRoutine != null) { StopCoroutine(_flightCreationRoutine); }

        }

        IEnumerator CreateFlightWithdelay(float delay)
        {

            yield return new WaitForSeconds(delay);

            // The condition is checked again after the wait because the level may have ended or
            // been aborted during the delay.
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompleteByWining
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Aborted
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompletedByLoosing
                || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.NotPlaying)
            { yield break; }


            CurrentPlayerFlight = Instantiate(FlightPrefab);

            // x is the negated LeftCornerPoint.x plus 1.5, so a LeftCornerPoint.x of -8 gives x =
            // 9.5, at height 0 and depth -7.
            CurrentPlayerFlight.transform.position = new Vector3(-DeviceSize.DeviceSize.LeftCornerPoint.x + 1.5f, 0f, -7f);

        }


        public void Fly()
        {
            if (IsFlightPresent)
            {
                Flight.FlightReference.FlyThePlane();
            }
        }
    }
    
}
