/*
 * A boss projectile that flies left at a fixed speed each frame until one of three things happens:
 * it hits an object whose tag is listed in WeaponsDestroyTag, it times out, or the level leaves
 * the Playing state. Awake forces the tag and caches the collider and sprite renderer that Blast
 * later switches off. It also zeroes the body's mass and gravity so the weapon does not fall. On a
 * listed hit, a player bullet can first spawn a power-up through the power-up manager. Blast then
 * hides the weapon and either plays the blast animation and waits for its length or destroys the
 * object at once. CurrentWeaponCondition moves from Running to Collided or WaitingForDesroy, and
 * only Running lets Update move it.
 */
using System.Collections.Generic;
using _Script.LevelDesign;
using _Script.PowerUps;
using UnityEngine;

namespace _Script.EnemyWeapons.Boos
{
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class BossWeapon : MonoBehaviour
    {
        #region Weapons RelatedExposedField.

        [Header("Speed of the Weapon")]
        [Tooltip("Speed of the weapon at which it will be fired .")]
        [Range(0, 1000)]
        public float WeaponSpeed;

        [Header("Weapons Destroy Tag")]
        [Tooltip("Weapons will be destroyed if collided with all those object contains Tag.")]
        public List<string> WeaponsDestroyTag;

        [Header("Weapon Collider ")]
        [Tooltip("This collider will auto attach at Awake() Method ")]
        public Collider2D WeaponCollider;

        [Header("Weapon Renderer ")]
        [Tooltip("This Weapon will auto attach at Awake() Method ")]
        public SpriteRenderer WeaponSpriteRenderer;

        [Header("Weapon Blast Effect")]
        [Tooltip("This object must contain an animator and disable at start .Animation wiil be played .")]
        public GameObject WeaponBlastEffect;

        #endregion

        #region Weapon Destroy Condition Field

        [Header("Destroy after certain Time")]
        [Tooltip("If not collided it will auto Destroy.")]
        [Range(0, 100)]
        public float WeaponAutoDestroyAfterTime = 2f;

        #endregion

        #region Weapon Related Field

        [Header("Percentage of damage .")]
        [Range(0, 1)]
        [Tooltip("This amount of damage will be performed by Weapon .")]
        public float PercentageDamegedByWeapon = 0.5f;

        #endregion

        #region Field for creation of PowerUp

        [Tooltip("The bullet is marked for Power up")]
        [Header("Will give Power up")]
        public bool MarkedForPowerup = false;

        [Header("On Bulk destroy Type of power create")]
        [Tooltip("Type of power up will be created on Destroy.")]
        public TypeOfPowerUp TypeOfPowerUpCanBecreatedOnDestroy = TypeOfPowerUp.None;
        #endregion

        #region HideInInScpectorField.

        [HideInInspector]
        public WeaponCondition CurrentWeaponCondition = WeaponCondition.Running;
        private const string BossWeaponTag = "BossWeapon";

        #endregion

        /// <summary>
        /// The tag is forced here so other scripts can find this object by it, whatever the prefab
        /// was given. WeaponBlastEffect may be left unassigned, as in Blast.
        /// </summary>
        public virtual void Awake()
        {
            gameObject.tag = BossWeaponTag;

            WeaponSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            WeaponCollider = gameObject.GetComponent<Collider2D>();

            CurrentWeaponCondition = WeaponCondition.Running;
            // Hidden here so the blast animation starts only when Blast activates it.
            if (WeaponBlastEffect != null && WeaponBlastEffect.activeInHierarchy) WeaponBlastEffect.SetActive(false);

            var rb2D = gameObject.GetComponent<Rigidbody2D>();

            // With zero gravity scale the physics body does not pull the weapon downward, so its
            // path comes only from the Translate in Update.
            rb2D.mass = 0;
            rb2D.gravityScale = 0;
        }


        #region Default Functions

        public virtual void Start()
        {
            // This timer stays pending after Blast, so the object goes at whichever scheduled
            // destroy comes first, this one or the one Blast sets.
            Destroy(gameObject, WeaponAutoDestroyAfterTime);
        }

        public virtual void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                if (CurrentWeaponCondition == WeaponCondition.Running)
                {
                    // Moves in world space whatever the object's rotation is, and the rotation is
                    // then reset to identity every frame so the weapon stays upright.
                    gameObject.transform.Translate(Vector3.left * Time.deltaTime * WeaponSpeed, Space.World);
                    gameObject.transform.rotation = Quaternion.identity;
                }
            }
            else
            {
                // Any level condition other than Playing removes the weapon in the same frame.
                Destroy(gameObject);
            }
        }

        public virtual void OnCollisionEnter2D(Collision2D other)
        {
            var goTag = other.gameObject.tag;
            if (!WeaponsDestroyTag.Contains(goTag))
                return;

            // The tag check above has already passed, so "Bullet" must also be in
            // WeaponsDestroyTag for a power-up to appear. It spawns at the weapon's current
            // position.
            if (other.gameObject.CompareTag("Bullet") && MarkedForPowerup)
            {
                PowerUps.PowerUpManager.PowerUpManagerInstance.GetPowerUp(TypeOfPowerUpCanBecreatedOnDestroy,gameObject.transform.position);
            }

            Blast();
        }

        #endregion

        #region Custom Function.

        public virtual void Blast()
        {
            CurrentWeaponCondition = WeaponCondition.Collided;
            // Disabling the collider and sprite first makes the weapon invisible and stops further
            // hits while the effect plays.
            WeaponCollider.enabled = false;
            WeaponSpriteRenderer.enabled = false;

            if (WeaponBlastEffect != null)
            {
                CurrentWeaponCondition = WeaponCondition.WaitingForDesroy;
                WeaponBlastEffect.SetActive(true);
                // Updated once, since an Animator just turned on has no clip info yet.
                WeaponBlastEffect.GetComponent<Animator>().Update(0f);
                // Reads the length of the first clip on layer 0, so the effect needs an Animator
                // with a clip playing there. For a 0.6 second clip the object is destroyed 0.6
                // seconds later.
                var timeToDestroy = WeaponBlastEffect.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length;
                Destroy(gameObject, timeToDestroy);
            }
            else
            {
                // With no effect assigned the weapon disappears in the same frame.
                Destroy(gameObject);
            }
        }

        #endregion
    }
}
