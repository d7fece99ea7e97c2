/*
 * Runs a boss fight. While enabled, two coroutine loops fire the boss weapon from a random cannon
 * point, one as single shots and one as two-shot bursts. They share
 * BossWeaponCreationCurrentStatus so that one loop does not start while the other's shots are
 * still being created. Hits tagged as special or default weapons remove a fixed fraction of the
 * initial health and rescale the green bar. At zero health the boss pays its coin reward, spawns
 * the blast, disables itself and reports level complete. An optional teleport loop fades the
 * renderers out and in, and hits are ignored while the state is TeleportOffCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using _Script.EnemyWeapons.Boos;
using _Script.Menu;
using _Script.PlayerFlight;
using _Script.PowerUps;
using _Script.Sound;
using UnityEngine;

namespace _Script.Boss
{
    [RequireComponent(typeof(Collider2D))]
    internal class Boss:MonoBehaviour
    {
        [Header("Boss Health")]
        public float BossPresentHealth;
        #region Boss Fire Weapon Related Information.

        /// <summary>
        /// FireWeapons sets Single or Multiple, and CreateWeapon sets None once its last shot is
        /// out. Each fire loop skips its turn while the other loop's value is set.
        /// </summary>
        public enum BossWeaponCreationStatus
        {
            Multiple,
            Single,
            None
        }
        [Header("Boss Weapon creation status . ")]
        public BossWeaponCreationStatus BossWeaponCreationCurrentStatus = BossWeaponCreationStatus.None;
        [Header("Boss Initial Health")]
        [Range(0,5000)]public float BossInitialHealth;
        [Header("Green Health Bar")]public GameObject GreenHelathBar;
        /// <summary>
        /// This is a fraction of BossInitialHealth, not of present health. With 0.05 and 1000
        /// initial health, each default hit removes 50, so 20 hits destroy the boss.
        /// </summary>
        [Header("Normal Health Reduce factor")] [Tooltip("Health Reduce Factor By default weapon like bullet .")]
        [Range(0,1)]public float NormalHealthReduceFactorPercentage;
        
        /// <summary>
        /// Follows the same rule as the normal factor. A tag that is in both lists uses this
        /// factor, because the special list is checked first.
        /// </summary>
        [Header("Power Health Reduce factor")] [Tooltip("Health Reduce Factor By power weapon like special bullet .")]
        [Range(0,1)]public float SpecialHealthReduceFactorPercentage;
        /// <summary>
        /// Awake sets this back to false. The fire loops ignore the missing flight only if it is
        /// switched on again after Awake.
        /// </summary>
        [Header("Test Fire")] [Tooltip("Test Fire bool Allow the Boss to fire Withous present of Flight Player.Must Be Stopped Before Release.")]
        public bool TestFire = false;
        
        /// <summary>
        /// Both waits in FireBossWeapon use this value. With a flight present, one single shot goes
        /// out every two intervals; for example, 2 gives one shot every 4 seconds.
        /// </summary>
        [Header("Each Weapon Fire Interval")] [Tooltip("Each Weapon Fire Interval")]
        [Range(0, 60)] public float BossWeaponFireInterval;
        /// <summary>
        /// FireMultipleBossWeapon waits this twice per pass while a flight is present, so bursts
        /// come every two bulk intervals.
        /// </summary>
        [Header("Bulk Weapon Fire Interval")] [Tooltip("Bulk Weapon Fire Interval")]
        [Range(0, 120)] public float BossBulkWeaponFireInterval;

        [Header("Boss special weapon prefab .")] [Tooltip("The missile release by boss")] public GameObject BossWeapon;
        [Header("Blast object ")]
        [Tooltip("Blast Object Conatin the animation of blast .")]public GameObject BlastObject;
        /// <summary>
        /// With two or more points, a random point is chosen for each shot group and the burst loop
        /// runs. With one point, only single shots fire. With none, nothing fires.
        /// </summary>
        [Header("Boss weapon Instance Point.")][Tooltip("From This point Wepon will be fired by boss. Make sure they do not collide with boss own collider.")]
        public List<Transform> BossWeaponCanonPoint;
        
        [Header("List of Deafult Weapon Tag")]
        [Tooltip("Default Weapon Like Bullet .")]public List<string> DefaultWeaponTag;
      
        [Header("List of Special Weapon Tag")]
        [Tooltip("Special Weapon Like Special Bullet,Bomb .")]public List<string> SpecialWeaponTag;

        [Header("Boss will create power up")][Tooltip("Create Power up by boss.")]
        public List<TypeOfPowerUp> AllowedPowerUpWeapons;
        [Header("Boss weapon clone will be generated here")] [Tooltip("Find Enemy Weapon Holder In editor.")]
        public Transform BossWeaponCloneHolder;
        
        #endregion
        
        #region Boss health Reduce animation factor related Information.
        [Header("Renderer Attached to the Boss")]
        public SpriteRenderer[] AttachedRenderer;

        #endregion
        
        /// <summary>
        /// X scale of the green bar read in Awake; it stands for full health. It is 0 when no bar
        /// is assigned, which also keeps OnDisable from touching the bar.
        /// </summary>
        float _initialScaleofGreenHealthBar;
        private const string BossTag = "Boss";


        /// <summary>
        /// With TeleportNotAvailable, Teleport() returns at once and a running teleport coroutine
        /// ends. TeleportOffCompleted makes OnCollisionEnter2D ignore every hit.
        /// </summary>
        [Header("Boss Teleport Condition.")] public BossTeleport BossTeleportCondition = BossTeleport.TeleportNotAvailable;
        [Header("Teleport Time interval.")] [Range(3.0f, 5.0f)]
        public float TeleportTimeInterval = 3.0f;
        /// <summary>
        /// Passed to ChangeAlpha. 0.5 gives alpha 0.5 on fade-out, and the negated value gives 1.5,
        /// which is clamped to 1 when the boss comes back.
        /// </summary>
        [Header("Amount of transParent On teleport.")]
        [Range(0.0f, 1.0f)] public float OnTeleportMakeTransParent = 0.5f;
        [Header("Boss Position Correction")] [Range(-10, 10)]public float BossPositionCorrection = 1.2f;
        /// <summary>
        /// Passed to UpdateCoin in Blast when health reaches zero.
        /// </summary>
        [Header("Reward on destroying boss")]public int BossDestroyRewardCoin = 1000;

        #region MonoMethod
       /// <summary>
       /// Awake runs before OnEnable, so the bar's full width is stored here before any hit can
       /// shrink it. OnEnable repeats the health reset.
       /// </summary>
       public virtual void Awake()
        {
            BossPresentHealth = BossInitialHealth;
            gameObject.tag = BossTag;
            _initialScaleofGreenHealthBar = GreenHelathBar !=null ? GreenHelathBar.transform.localScale.x : 0;
            
            // Setting Up Fire To False By Default If Test Fire Not Allowed. 
            TestFire = false; 
        }

        /// <summary>
        /// Turns back on the renderers and collider that Blast disabled and sets the colour to
        /// white, which undoes any ChangeAlpha fade. It refills health and clears the status before
        /// restarting both fire loops, so each activation begins a fresh fight.
        /// </summary>
        public virtual void OnEnable()
        {
            foreach (var eachRenderer in AttachedRenderer)
            {
                eachRenderer.enabled = true;
                eachRenderer.color = Color.white;
            }
            gameObject.GetComponent<Collider2D>().enabled = true; 
            BossPresentHealth = BossInitialHealth;
            BossWeaponCreationCurrentStatus = BossWeaponCreationStatus.None;
            Fire();
        }
        #endregion

        #region Boss health And Weapon Firde Related Information.

        public virtual void OnCollisionEnter2D(Collision2D other)
        {
            // This is the only teleport state that blocks damage; the in-progress states still
            // take hits.
            if(BossTeleportCondition == BossTeleport.TeleportOffCompleted)return;
            
            string tagComingFromObject = other.gameObject.tag;

            if (SpecialWeaponTag.Contains(tagComingFromObject))
            {
                ReduceHealth(SpecialHealthReduceFactorPercentage);
            }else if (DefaultWeaponTag.Contains(tagComingFromObject))
            {
                ReduceHealth(NormalHealthReduceFactorPercentage);
            }
        }
        protected virtual void FireWeapons(int number = 1)
        {
            // The status is set before the null and cannon checks, so it reflects the requested
            // count even when no shot is created.
            BossWeaponCreationCurrentStatus = number > 1 ? BossWeaponCreationStatus.Multiple : BossWeaponCreationStatus.Single;

            if (BossWeapon == null)
            {
                return;
            }
            
            // First Check If Fire Needed.
            if (BossWeaponCanonPoint.Count > 1)
            { // Select Random
                // The int overload of Random.Range excludes its upper bound, so every index from 0
                // to Count-1 can be picked.
                int randomIndex = UnityEngine.Random.Range(0, BossWeaponCanonPoint.Count);
                Transform randomTransform = BossWeaponCanonPoint[randomIndex];
                StartCoroutine(CreateWeapon(randomTransform,number));
            }else if (BossWeaponCanonPoint.Count > 0)
            {
                Transform randomTransform = BossWeaponCanonPoint[0];
                StartCoroutine(CreateWeapon(randomTransform,number));
            }
        }
        
       /// <summary>
       /// Polls until health reaches 0. When a flight is present or TestFire is on, it fires one
       /// shot unless a burst is in progress, and then waits the interval twice. Otherwise it waits
       /// once.
       /// </summary>
       protected virtual IEnumerator FireBossWeapon()
        {
            while (BossPresentHealth > 0)
            {
                // Should be On Only When Flight Is Present Or In Test Mode .
                if(FlightManager.IsFlightPresent || TestFire)
                {
                    // If Not Multiple is Running
                    if (BossWeaponCreationCurrentStatus !=BossWeaponCreationStatus.Multiple)
                    {
                        FireWeapons(1);
                    }   
                    yield return new WaitForSeconds(BossWeaponFireInterval);
                } 
                yield return new WaitForSeconds(BossWeaponFireInterval);
             
            }
        }
        /// <summary>
        /// Does not run at all with fewer than two cannon points, so bursts need at least two.
        /// </summary>
        protected virtual IEnumerator FireMultipleBossWeapon()
        {
            while (BossWeaponCanonPoint.Count > 1 && BossPresentHealth > 0)
            {
                // Should be On Only When Flight Is Present
                if(FlightManager.IsFlightPresent || TestFire)
                {
                    // If Not Single is Running
                    if (BossWeaponCreationCurrentStatus != BossWeaponCreationStatus.Single)
                    {
                        FireWeapons(2);
                    }
                    yield return new WaitForSeconds(BossBulkWeaponFireInterval);
                } 
                yield return new WaitForSeconds(BossBulkWeaponFireInterval);
              
            }
        }

        /// <summary>
        /// Spawns number missiles 0.1 seconds apart at the cannon. For example, number 2 spawns one
        /// plain missile, then one that may carry a power-up, and clears the status 0.2 seconds
        /// after it starts.
        /// </summary>
        protected virtual IEnumerator CreateWeapon(Transform forcanon, int number = 1)
        {  
            // Number For Count On How Your Weapon To Create 
            for (int i = 0; i < number; i++)
            {
                GameObject weapon = Instantiate(BossWeapon);
                // Check If The Weapon Is Final Is Doubled
                if (i == number - 1 && number > 1 )
                {
                    // Get The BossWeapon Component To Make it power Up .
                    BossWeapon bossWeapon = weapon.GetComponent<BossWeapon>();
                    if (bossWeapon != null && AllowedPowerUpWeapons.Count > 0)
                    {
                        bossWeapon.MarkedForPowerup = true;
                        bossWeapon.TypeOfPowerUpCanBecreatedOnDestroy
                            = AllowedPowerUpWeapons[Random.Range(0, AllowedPowerUpWeapons.Count)];
                    }
                }
                weapon.transform.position = forcanon.position;
                // SetParent keeps world position by default, so the cannon position set just above
                // survives the reparenting.
                weapon.transform.SetParent(BossWeaponCloneHolder);
                yield return new WaitForSeconds(0.1f); // 100 Millisecond Gap .
            }
            // Clearing the status here is what lets the other fire loop take its next turn.
            BossWeaponCreationCurrentStatus = BossWeaponCreationStatus.None;
        }
        #endregion

        #region Boss Teleport Information.

        /// <summary>
        /// Public entry for the teleport cycle. Each call starts another coroutine, so it should be
        /// called once per activation.
        /// </summary>
        public void Teleport()
        {
            if(BossTeleportCondition == BossTeleport.TeleportNotAvailable)return;
            // First Check Is Movement Allow.
            StartCoroutine(Teleport(TeleportTimeInterval, OnTeleportMakeTransParent));
        }
        /// <summary>
        /// Moves OffCompleted to OffInProgress with a fade, then to OnInProgress with alpha back at
        /// 1, then to OffCompleted again, one step each interval.
        /// </summary>
        private IEnumerator Teleport(float withdelay, float transParentAmount)
        {
            // The cycle ends when health reaches 0, or when the state is set to
            // TeleportNotAvailable.
            while (BossPresentHealth > 0)
            {
                if(BossTeleportCondition == BossTeleport.TeleportOffCompleted)
                {
                    BossTeleportCondition = BossTeleport.TeleportOffInProgress;
                    ChangeAlpha(transParentAmount);
                    yield return new WaitForSeconds(withdelay);
                }else if (BossTeleportCondition == BossTeleport.TeleportOffInProgress)
                {
                    BossTeleportCondition = BossTeleport.TeleportOnInProgress;
                    ChangeAlpha(-transParentAmount);
                    yield return new WaitForSeconds(withdelay);
                }else if (BossTeleportCondition == BossTeleport.TeleportOnInProgress)
                {
                    BossTeleportCondition = BossTeleport.TeleportOffCompleted;
                    yield return new WaitForSeconds(withdelay);
                }
                else if(BossTeleportCondition == BossTeleport.TeleportNotAvailable)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Sets an absolute alpha of 1 - amount, clamped to 0..1, on every renderer and keeps each
        /// renderer's RGB. The old alpha is ignored, so repeated calls do not add up: 0.5 gives
        /// 0.5, and -0.5 gives 1.
        /// </summary>
        private void ChangeAlpha(float amount)
        {
            foreach (var eachRenderer in AttachedRenderer)
            {
                Color previousColor = eachRenderer.color;
                // By Default Alpha Value Is One .
                float currentTransParent = 1 - 1 * amount;
                if (currentTransParent < 0) currentTransParent = 0;
                if (currentTransParent > 1) currentTransParent = 1;
                eachRenderer.color = new Color(previousColor.r, previousColor.g, previousColor.b, currentTransParent);
            }
        }

     
        #endregion

        #region Boss Related Information.

        protected virtual void Fire()
        {
            StartCoroutine(FireBossWeapon());
            StartCoroutine(FireMultipleBossWeapon());
        } 

        /// <summary>
        /// Example: with initial health 1000 and factor 0.05, each hit removes 50. At 30 health the
        /// result is -20, so health becomes 0, the bar shrinks to nothing and Blast runs.
        /// </summary>
        protected virtual void ReduceHealth(float withFactor)
        {
            // By Default Factor Essentially Means Only Reduce Percentage Of Initial Factor.
            float reduceByPercentage =  BossInitialHealth * withFactor;
            float reduceHealthto = BossPresentHealth - reduceByPercentage;
            // Only a positive result is kept, so a hit that lands exactly on 0 is lethal.
            if (reduceHealthto > 0)
            {
                BossPresentHealth = reduceHealthto;
                SetHealthBar();
            }
            else
            {
                BossPresentHealth = 0;
                SetHealthBar();
                Blast();
            }      
        }
        /// <summary>
        /// Pays the reward, plays the boss blast sound, hides every attached renderer, spawns the
        /// blast effect, schedules level completion and deactivates the boss.
        /// </summary>
        protected virtual void Blast()
        {
            Menumanager.MenumanagerReference.UpdateCoin(BossDestroyRewardCoin);
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BlastForBoss;
            foreach (var eachRenderer in AttachedRenderer)
            {
                eachRenderer.enabled = false;
            }

            // With the collider off, no later collision can call ReduceHealth and run Blast a
            // second time.
            gameObject.GetComponent<Collider2D>().enabled = false; // Turn Of Further Blasting .
           
           if (BlastObject != null)
           {
               GameObject blast = Instantiate(BlastObject);
               blast.name = "Boss Blast";
               // Placed at the parent's x and y while keeping the prefab's own z, so the boss must
               // have a parent transform.
               blast.transform.position = new Vector3(gameObject.transform.parent.position.x, gameObject.transform.parent.position.y, blast.gameObject.transform.position.z);
               // With an Animator, the blast lives 1.3 seconds and the level-complete call is
               // delayed by the same amount. Without one, both happen at once.
               if (blast.GetComponent<Animator>() != null)
               {
                   Destroy(blast, 1.3f);
                   Menumanager.MenumanagerReference.OnLevelComplete(1.3f);
               }
               else
               {
                   Destroy(blast);
                   Menumanager.MenumanagerReference.OnLevelComplete(0f);
               }
               // Deactivating stops this component's coroutines and runs OnDisable, which restores
               // the health bar width.
               gameObject.SetActive(false);
           }
           else
           {
               Menumanager.MenumanagerReference.OnLevelComplete(0f);
               gameObject.SetActive(false);
           }
        }

        /// <summary>
        /// Scales the bar linearly with health. For example, with a full width of 2 and initial
        /// health 1000, 500 health gives an x scale of 1.
        /// </summary>
        private void SetHealthBar()
        {
            // Once the bar's x scale has reached 0 it is no longer updated, until OnDisable
            // restores it.
            if (GreenHelathBar == null || GreenHelathBar.transform.localScale.x <= 0) return;
            float ratioOfInitialAndPreset = _initialScaleofGreenHealthBar / BossInitialHealth;
            float healthredcued = BossPresentHealth * ratioOfInitialAndPreset;
            // Set Boss Health
            GreenHelathBar.gameObject.transform.localScale = new Vector3(healthredcued, GreenHelathBar.gameObject.transform.localScale.y, GreenHelathBar.gameObject.transform.localScale.z);
        }

        #endregion

        /// <summary>
        /// Restores the full bar width, so that together with the health refill in OnEnable, a
        /// reactivated boss shows a full bar.
        /// </summary>
        public virtual void OnDisable()
        {
            if (_initialScaleofGreenHealthBar > 0)
            {
                if (GreenHelathBar != null)
                {
                    // Resets the bar to its stored initial width.
                    GreenHelathBar.transform.localScale = new Vector3(_initialScaleofGreenHealthBar, GreenHelathBar.transform.localScale.y, GreenHelathBar.transform.localScale.z);
                }
            }
        }
    }
}
