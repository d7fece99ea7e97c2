/*
 * A player plane driven by its rigidbody. FlyThePlane sets an upward velocity, gravity brings the
 * plane down, and LateUpdate pins it inside the vertical screen bounds each frame. Enemy hits
 * become negative health changes through Menumanager. Power-up triggers add health, hearts or
 * ammunition to FlightWeaponSystem and light the matching button. FlightManager.IsFlightPresent
 * turns true in Start and false in Blast, and hits are ignored while it is false.
 */
using _Script.EnemyWeapons.Boos;
using _Script.EnemyWeapons.Lazer;
using _Script.EnemyWeapons.Missile;
using _Script.Menu;
using _Script.PlayerWeapons;
using _Script.PowerUps;
using _Script.Sound;
using _Script.Tank;
using UnityEngine;

namespace _Script.PlayerFlight
{
    /// <summary>
    /// The player's plane. It jumps up when flown and falls back within the screen, takes the damage
    /// of the enemy weapons that hit it, and takes the power-ups it touches.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class Flight : MonoBehaviour
    {
        [Header("Upward speed on fly.")]
        [Range(0, 20)] public float FlyUpSpeed = 5f;
        [Header("Bullet firing point")]
        public Transform FiringPointForBullet;
        [Header("Bomb firing point")]
        public Transform FiringPointForBomb;
        [Header("Blast object")]
        [Tooltip("Child shown when the plane blasts.")]
        public GameObject BlastObject;
        [Header("Destroy after blast time.")]
        [Range(0, 5)] public float DestroyAfterBlastTime = 0.5f;

        /// <summary>
        /// The newest plane: each plane takes the reference in its Awake.
        /// </summary>
        public static Flight FlightReference;

        Rigidbody2D _rigidbody2D;

        void Awake()
        {
            FlightReference = this;
            _rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        }

        void Start()
        {
            // Set in Start, not Awake, so the plane counts as present only from its first frame;
            // the mini boss fires only while this flag is true.
            FlightManager.IsFlightPresent = true;
        }

        public void FlyThePlane()
        {
            // Velocity is replaced, not added to, so each fly gives the same jump however fast the
            // plane was falling. The horizontal speed is zeroed as well.
            _rigidbody2D.velocity = new Vector2(0f, FlyUpSpeed);
        }

        void LateUpdate()
        {
            // The top of the screen is LeftCornerPoint.y and the bottom its negative.
            var top = DeviceSize.DeviceSize.LeftCornerPoint.y;
            var position = gameObject.transform.position;
            // Inside the band nothing changes; with a top of 5, for example, y 4.9 is left as it
            // is.
            if (position.y <= top && position.y >= -top) return;
            // Example: with a top of 5, y 5.3 becomes 5 and y -5.2 becomes -5. Zeroing the
            // velocity then stops the plane pressing past the edge, and gravity starts it again
            // from rest.
            gameObject.transform.position = new Vector3(position.x, Mathf.Clamp(position.y, -top, top), position.z);
            _rigidbody2D.velocity = Vector2.zero;
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (!FlightManager.IsFlightPresent) return;
            var hitBy = other.gameObject;

            // The component checks run in this order and only the first match deals damage, so an
            // object carrying two weapon scripts hurts once.
            if (hitBy.GetComponent<Missile>() is Missile missile)
            {
                Damage(missile.PercentageDamegedBymissile);
            }
            else if (hitBy.GetComponent<BossWeapon>() is BossWeapon bossWeapon)
            {
                Damage(bossWeapon.PercentageDamegedByWeapon);
            }
            else if (hitBy.GetComponent<TankShell>() is TankShell tankShell)
            {
                Damage(tankShell.TankShellDamage);
            }
            else if (hitBy.GetComponent<Lazer>() != null)
            {
                // A laser has no damage of its own and takes a whole heart.
                Damage(1f);
            }
        }

        private static void Damage(float amount)
        {
            // The amount is passed as a negative change of heart health; a missile whose value is
            // 0.35, for example, takes 0.35 of a heart.
            Menumanager.MenumanagerReference.SetHealthOfTheHeart(-amount);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var powerUp = other.gameObject.GetComponent<PowerUp>();
            if (powerUp == null) return;

            // The pickup sound plays for every power-up, including one whose amount is zero and
            // gives nothing.
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.PowerupPickup;
            var weapons = FlightWeaponSystem.FlightWeaponSystemReference;
            switch (powerUp.PowerOfType)
            {
                case TypeOfPowerUp.HalfLife:
                    if (powerUp.Healthamount > 0)
                    {
                        // Healthamount is a percentage, so 40 adds 0.4 of a heart.
                        Menumanager.MenumanagerReference.SetHealthOfTheHeart(powerUp.Healthamount / 100f);
                    }
                    break;
                case TypeOfPowerUp.Bomb:
                    // A count of zero or less leaves the weapon counts, the current power-up and
                    // the button unchanged.
                    if (powerUp.NumberofBombReceived <= 0) break;
                    weapons.BombCount += powerUp.NumberofBombReceived;
                    // Taking bombs makes them the current power-up even if special bullets were
                    // current; the counts of both are kept.
                    weapons.PowerUpcurrentlyAvailable = WeaponsForPlayerFlight.Bomb;
                    Menumanager.MenumanagerReference.SetActivePowerUpButton(WeaponsForPlayerFlight.Bomb, true);
                    break;
                case TypeOfPowerUp.SpecialBullet:
                    if (powerUp.NumberofSpecialbulletReceived <= 0) break;
                    weapons.SpecialBulletCount += powerUp.NumberofSpecialbulletReceived;
                    weapons.PowerUpcurrentlyAvailable = WeaponsForPlayerFlight.SpecialBullet;
                    Menumanager.MenumanagerReference.SetActivePowerUpButton(WeaponsForPlayerFlight.SpecialBullet, true);
                    break;
                case TypeOfPowerUp.FullLife:
                    // One AddHeart call per full life received, so a count of zero adds no heart.
                    for (int i = 0; i < powerUp.NumberOfFullLifeReceived; i++)
                    {
                        Menumanager.MenumanagerReference.AddHeart();
                    }
                    break;
            }
        }

        /// <summary>
        /// Hides the plane and shows its blast, then removes it. FlightManager is not asked to
        /// destroy it, as that would stop the new plane that ReduceHeart asks for next.
        /// </summary>
        public void Blast()
        {
            // Cleared first, so any hit that arrives before the object is destroyed is ignored.
            FlightManager.IsFlightPresent = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<Collider2D>().enabled = false;
            if (BlastObject != null)
            {
                BlastObject.SetActive(true);
            }
            // The delay keeps the object and its blast child in the scene for
            // DestroyAfterBlastTime seconds.
            Destroy(gameObject, DestroyAfterBlastTime);
        }
    }
}
