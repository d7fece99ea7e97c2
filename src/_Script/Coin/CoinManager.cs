/*
 * Spawns collectible coins during play. CreateCoin starts two coroutines that run while the level
 * is in the Playing state. One places a single coin every CoinTime seconds at a random step above
 * or below OriginPoint; the other places a horizontal row of ten coins every ten seconds. Both
 * share CurrentlyRunning as a creation flag and keep their Coroutine handles so StopCoin can end
 * them. Every coin gets the current level's coin sprite and ends up under CoinHolder.
 */
using System.Collections;
using System.Collections.Generic;
using _Script.EditorControl;
using _Script.LevelDesign;
using _Script.PlayerFlight;
using UnityEngine;

namespace _Script.Coin
{
    public class CoinManager : MonoBehaviour
    {
        [Header("Attch Coin Prefab")]
        public GameObject CoinPrefab;

        [Header("Position where coin will be created")]
        public Transform OriginPoint;
        /// <summary>
        /// Used as withDelay. Each single-coin pass waits this once, or twice when no flight is
        /// present.
        /// </summary>
        [Header("Gap between each coin generation")]
        [Range(0,10)]public float CoinTime;
        [Header("Coin Holder")]
        public Transform CoinHolder;
        /// <summary>
        /// Vertical step between possible coin heights. The height is origin y plus or minus the
        /// step index times this value.
        /// </summary>
        [Header("Distance between each coin")]
        [Range(1,10)]public float DistanceBetweenEachCoin;
        /// <summary>
        /// Exclusive upper bound of the random step index, so 3 gives steps 0, 1 or 2. A value of 0
        /// or 1 always gives step 0, so coins spawn at the origin height.
        /// </summary>
        [Header("Uper and Lower limit bound")]
        [Range(0, 5)]public int LimitBound;

        /// <summary>
        /// None is 3 while Multiple and Single are 0 and 1, so a default-valued field of this type
        /// would read Multiple. The field below sets None explicitly.
        /// </summary>
        public enum CreationProcess
        {    
            Multiple,
            Single,
            None =3
        }
         
        [Header("Creation process .")]
        public CreationProcess CurrentlyRunning = CreationProcess.None;
        
        /// <summary>
        /// Set by the first CoinManager to run Awake; later instances do not replace it.
        /// </summary>
        public static CoinManager CoinManagerReference;
        
        Coroutine _currentProcessForSingleCoin;
        Coroutine _currentProcessForMultipleCoin;

        private void Awake()
        {
            if (CoinManagerReference == null)
            {
                CoinManagerReference = this;
            }
        }

        /// <summary>
        /// The bulk loop always uses ten coins and a ten-second delay, whatever the inspector
        /// values are.
        /// </summary>
        public void CreateCoin()
        {
            // The parent Coutine is created here.
            CreateCoinWithDaly(CoinTime); // ForSingleCoin.
            CreateMultipleCoin(10,10f); // For bulk 
        }

      
        /// <summary>
        /// Returns before stopping the bulk coroutine when the single-coin handle is null, so the
        /// bulk loop is stopped only if the single loop was also started.
        /// </summary>
        public void StopCoin()
        {
            if (_currentProcessForSingleCoin == null) return;
                StopCoroutine(_currentProcessForSingleCoin);
            if (_currentProcessForMultipleCoin == null) return;
                StopCoroutine(_currentProcessForMultipleCoin);         
        }

        private void CreateCoinWithDaly(float withDelay)
        {
            _currentProcessForSingleCoin = StartCoroutine(CreateSingleCoin(withDelay));
        }
        private IEnumerator CreateSingleCoin(float withDelay)
        {
              // The loop ends by itself once the level leaves Playing, and CreateCoin must be
              // called again to restart it.
              while (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
              {
                  //Should Work Only When Flight Is Not Present
                  if (!FlightManager.IsFlightPresent)
                  {
                      yield return new WaitForSeconds(withDelay);
                  }
                  // If No one Is Running .
                  if (CurrentlyRunning == CreationProcess.None)
                  {
                      // Nothing yields between setting Single and resetting to None, so the bulk
                      // coroutine always sees None between passes.
                      CurrentlyRunning = CreationProcess.Single;
                      
                      GameObject coinGameObject = Instantiate(CoinPrefab);
                      coinGameObject.GetComponent<CoinScript>().SetUpCoinSprite(LevelManager.CurrentLevelInstance.CoinSprite);
                      
                      coinGameObject.transform.SetParent(CoinHolder);
                      // Picks the step count from 0 to LimitBound-1.
                      int randomIndex = Random.Range(0, LimitBound);
                      float originPointY = OriginPoint.localPosition.y;
                    
                      int randomNo =  Random.Range(0, 50000);
                      // Takes the last decimal digit of a random number below 50000. Digits 5 to 9
                      // put the coin above the origin, so above and below are about equally
                      // likely.
                      int flightHightGap = randomNo % 10;


                      var isAppearingAtHigherPoint = flightHightGap >= 5  ? true : false;

                      float finalPosition = 0f;
                      if (isAppearingAtHigherPoint)
                      {
                          // E.g. y 1, step 2, gap 3: 1+6 = 7.
                          finalPosition = originPointY + (randomIndex * DistanceBetweenEachCoin);
                      }
                      else
                      {
                          finalPosition = originPointY - (randomIndex * DistanceBetweenEachCoin);
                      }
                      coinGameObject.transform.localPosition = new Vector3(OriginPoint.localPosition.x,
                          finalPosition, OriginPoint.localPosition.z);
                      CurrentlyRunning = CreationProcess.None;
                  }
                  
                 
              
                  yield return new WaitForSeconds(withDelay);
              }
        }

        /// <summary>
        /// Builds one row of numberOfCoin coins under a new holder at a shared random height, then
        /// moves the row under CoinHolder.
        /// </summary>
        private void CreateCoinInBulk(int numberOfCoin = 5)
        {
            int randomIndex = Random.Range(0, LimitBound);
            float originPointY = OriginPoint.localPosition.y;
            
            int randomNo =  Random.Range(0, 50000);
            // The remainder is 0, 1 or 2, and 1 or 2 counts as higher, so rows appear above the
            // origin about two times in three.
            int flightHightGap = randomNo % 3;

            var isAppearingAtHigherPoint = flightHightGap >= 1  ? true : false;
            
            float finalPosition = 0f;
            if (isAppearingAtHigherPoint)
            {
                finalPosition = originPointY + (randomIndex * DistanceBetweenEachCoin);
            }
            else
            {
                finalPosition = originPointY - (randomIndex * DistanceBetweenEachCoin);
            }

            // A new GameObject starts at the world origin with no parent, so local and world
            // positions under it are the same until it is reparented.
            GameObject holder = new GameObject("CoinBulkHolder");
            
            GameObject coinGameObject = Instantiate(CoinPrefab);
            coinGameObject.GetComponent<CoinScript>().SetUpCoinSprite(LevelManager.CurrentLevelInstance.CoinSprite);
            // The first coin has no parent yet, so this local position is its world position. The
            // true argument below keeps that position when it moves under the holder.
            coinGameObject.transform.localPosition = new Vector3(OriginPoint.localPosition.x,
                finalPosition, OriginPoint.localPosition.z);
            coinGameObject.transform.SetParent(holder.transform, true);

            // The spacing comes from the first coin's rendered width after its sprite is set, so
            // the coins sit edge to edge.
            float coinWidth = coinGameObject.GetComponent<Renderer>().bounds.size.x;
            for (int i = 0; i < numberOfCoin-1; i++)
            {
                GameObject coinObject = Instantiate(CoinPrefab);
                coinObject.GetComponent<CoinScript>().SetUpCoinSprite(LevelManager.CurrentLevelInstance.CoinSprite);
                coinObject.transform.SetParent(holder.transform, true);
                // Coin i+1 is shifted right by (i+1) widths. With 5 coins of width 0.5, the x
                // offsets from the origin are 0, 0.5, 1, 1.5 and 2.
                coinObject.transform.localPosition = new Vector3(OriginPoint.localPosition.x+((i+1)*coinWidth),
                    finalPosition, OriginPoint.localPosition.z);
            }
            
            // SetParent keeps world position by default, so the row stays where it was built.
            holder.transform.SetParent(CoinHolder);
        }

        private IEnumerator CreateCoinInBulk(int numberofCoin,float withdelay)
        {
            while (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                //Should Work Only When Flight Is Not Present
                if (!FlightManager.IsFlightPresent)
                {
                    yield return new WaitForSeconds(withdelay);
                }
                //Only Activate When No-one Is Running Or Single Is Running 
                if (CurrentlyRunning == CreationProcess.Single || CurrentlyRunning == CreationProcess.None)
                {
                    CurrentlyRunning = CreationProcess.Multiple;
                    CreateCoinInBulk(numberofCoin);
                    CurrentlyRunning = CreationProcess.None;
                }
                yield return new WaitForSeconds(withdelay);
            }
        }

        public void CreateMultipleCoin(int numberofCoin,float withdelay)
        {
            // The handle is stored so that StopCoin can end this loop.
            _currentProcessForMultipleCoin = StartCoroutine(CreateCoinInBulk(numberofCoin, withdelay));
        }
    }
}
