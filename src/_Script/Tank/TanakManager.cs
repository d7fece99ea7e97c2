/*
 * An enemy tank that rolls left while the level is Playing and its health is above zero. Each
 * LateUpdate turns its Bazooka toward the "Player" object, and the Start coroutine tries to fire a
 * shell every TankFireInterval seconds. A collision whose tag is in one of the allowed lists
 * removes a fraction of TankHealth, and at zero or below Blast hides the tank, shows
 * BlastGameobject and destroys it a second later. The tank can also be removed by its auto-destroy
 * timer or by a level-ending state. Each time it is destroyed, OnDestroy asks PowerUpManager for
 * an OnDestroyGetPowerUp pickup at the tank's position.
 */
using System.Collections;
using System.Collections.Generic;
using _Script.LevelDesign;
using _Script.PlayerFlight;
using _Script.PowerUps;
using _Script.Sound;
using UnityEngine;
#pragma warning disable 0414


namespace _Script.Tank
{
#pragma warning disable 109
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    
    public class TanakManager : MonoBehaviour
    {
        #region Public Var

        [Header("Tank shell blast effect.")] public GameObject ShellBlastEffect;
        [Header("Tank shell .")] public GameObject Shell;
        [Header("Tank Fire Interval")][Range(1f,10f)]
        public float TankFireInterval = 5f;
        [Header("Tank will destroy after this time.")]
        [Range(0,50)]
        public float TankAutodestroyTime = 10f;
        [Header("Bazooka Attached to Tank.")]
        public GameObject Bazooka;
        [Header("Blast Object")]
        public GameObject BlastGameobject;
        [Header("Tank Speed")]
        [Range(0,10)]
        public float TankSpeed;
        [Header("Tank Canon Point")]
        public Transform TankCanonPoint;
        [Header("Tank Health ")]
        [Range(0,100)]
        public float TankHealth;
        [Header("On destroy get power up.")]
        public TypeOfPowerUp OnDestroyGetPowerUp;
        [Header("Normal health reduce factor .")]
        [Range(0,1)]
        public float HealthReduceFactorForNormalObject;
        [Header("Special health reduce factor .")]
        [Range(0,1)]
        public float HealthReduceFactorForSpecialObject;
        [Header("Allowed Normal collision object")]
        public List<string> AllowedNormalCollidedObject;
        [Header("Allowed Special collision object .")]
        public List<string> AllowedSpecialCollidedObject;
        public bool TestFire = false;
        
        #endregion

        #region Private Var

        /// <summary>
        /// Copied from TankHealth in Awake and lowered by ReduceHealth.
        /// </summary>
        [SerializeField]private float _tankCurrentHealth;
        /// <summary>
        /// Number of shells fired so far, which the Start loop checks against its cap.
        /// </summary>
        private int _fireCount;
        /// <summary>
        /// Cached player transform; it is null while no flight is present and is looked up again in
        /// LateUpdate and Fire.
        /// </summary>
        private Transform _targetFlight;
        private Vector3 _direction;

        #endregion
        void Awake()
        {
            _tankCurrentHealth = TankHealth;
            // The lifetime timer starts in Awake, so the tank is removed after TankAutodestroyTime
            // seconds even if it is never hit.
            Destroy(this.gameObject,TankAutodestroyTime);
        }

        // Start is called before the first frame update
        private IEnumerator Start()
        {
            // The loop runs until the object is destroyed. It checks once straight away and then
            // after every interval.
            while (true)
            {
                if (FlightManager.IsFlightPresent || TestFire)
                {
                   
                    // Firing is allowed while _fireCount is 0 to 3, so each tank fires at most
                    // four shells.
                    if (_fireCount <= 3 && _targetFlight != null )
                    {
                        Fire();
                    }
                   
                }

                yield return new WaitForSeconds(TankFireInterval);
            }
        }

        private void OnEnable()
        {
            // Resolved when the object is enabled. If FlightManager reports a flight, this looks
            // up the object tagged "Player".
            _targetFlight = FlightManager.IsFlightPresent ? GameObject.FindGameObjectWithTag("Player").transform : null;
            if (_targetFlight != null)
            {
                _direction = _targetFlight.position - this.gameObject.transform.position;
            }
        }

        private void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing && _tankCurrentHealth > 0 )
            {
                // Moving in world space keeps the tank heading left whatever its rotation. Once
                // health is zero or below, the tank stops moving but stays until Blast's timer or
                // a level-ending state removes it.
                gameObject.transform.Translate(Vector3.left * Time.deltaTime * TankSpeed, Space.World);
                return;
            }
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompleteByWining ||( LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompletedByLoosing || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Aborted || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelGenerateCountDonw))
            {
                Destroy(gameObject);
            }
        }

     
        private void LateUpdate()
        {
            //rotate
            if (FlightManager.IsFlightPresent)
            {
                _targetFlight = FlightManager.IsFlightPresent ? GameObject.FindGameObjectWithTag("Player").transform : null;
                if (_targetFlight == null)
                {
                    return;
                }

                Vector3 vectorToTarget = _targetFlight.position - Bazooka.transform.position;
                // Atan2 gives the direction's angle from the positive x axis, so a target at a
                // relative offset of (1, 1) gives 45 degrees.
                float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
                Bazooka.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0f, 0f, 1f));
                // A fixed extra 200 degrees about z is then applied, so that 45 degrees becomes a
                // final angle of 245.
                Bazooka.transform.rotation *= Quaternion.Euler(0.0f, 0.0f, 200.0f);
            }
        }

        private void Fire()
        {
            if (FlightManager.IsFlightPresent)
            {
                if (_targetFlight != null)
                {
                    SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.TankFire;
                    _fireCount++;
                    GameObject firedTankBlast = Instantiate(ShellBlastEffect);
                    firedTankBlast.transform.position = TankCanonPoint.position;
                    // Made at the cannon, so the shell aims from there when it is enabled.
                    GameObject firedTankShell = Instantiate(Shell, TankCanonPoint.position, Quaternion.identity);
                    firedTankShell.transform.position = TankCanonPoint.position;
                    // The shell takes the bazooka's rotation minus 15 degrees, so 245 becomes 230.
                    // TankShell moves along a world-space vector it records itself, so this
                    // rotation does not change its path.
                    firedTankShell.transform.rotation = Bazooka.transform.rotation * Quaternion.Euler(0, 0, -15f);
                }
                else
                {
                    // If the cached target is gone, the player is looked up once more, and the
                    // tank fires only if that lookup succeeds.
                    _targetFlight = FlightManager.IsFlightPresent ? GameObject.FindGameObjectWithTag("Player").transform : null;
                    if (_targetFlight != null)
                    {
                        SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.TankFire;
                        _fireCount++;
                        GameObject firedTankBlast = Instantiate(ShellBlastEffect);
                        firedTankBlast.transform.position = TankCanonPoint.position;
                        GameObject firedTankShell = Instantiate(Shell, TankCanonPoint.position, Quaternion.identity);
                        firedTankShell.transform.position = TankCanonPoint.position;
                        firedTankShell.transform.rotation = Bazooka.transform.rotation * Quaternion.Euler(0, 0, -15f);
                    }
                }
            }
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            var tagName = other.gameObject.tag;
            // The two list checks are independent, so a tag found in both lists applies both
            // reductions on the same hit.
            if (AllowedSpecialCollidedObject.Contains(tagName))
            {
                ReduceHealth(HealthReduceFactorForSpecialObject);
            }
            if (AllowedNormalCollidedObject.Contains(tagName))
            {
                ReduceHealth(HealthReduceFactorForNormalObject);
            }
            // Health is checked after every collision. Blast disables the collider, so after the
            // blast no further collisions reach this method.
            if (_tankCurrentHealth <= 0)
            {
                Blast();
            }
        }

        private void ReduceHealth(float amount)
        {
            // The loss is a fraction of the starting TankHealth, not of the current health. With
            // TankHealth 100 and a factor of 0.25, each hit removes 25, and the fourth hit
            // triggers Blast.
            _tankCurrentHealth -= TankHealth * amount;
        }
        private void Blast()
        {
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BlasteffectForMinibossesTankbomb;
            gameObject.GetComponent<Collider2D>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            BlastGameobject.SetActive(true);
            // Expects a second child at index 1, which is hidden when the tank blows up.
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
            // The one-second delay leaves time for BlastGameobject to be seen before the object
            // goes away.
            Destroy(this.gameObject,1f);
            
        }

        private void OnDestroy()
        {
            // Runs on every destruction path, including the auto-destroy timer and level-ending
            // states, so each of them spawns a power-up.
            PowerUpManager.PowerUpManagerInstance.GetPowerUp(OnDestroyGetPowerUp,gameObject.transform.position);
        }
    }
}
