/*
 * Spawns the player's projectiles by sending FireBullet for normal shots and FirePowerUp for bombs
 * or special bullets through the private Fire. Fire instantiates the matching prefab, parents it
 * under its holder and places it at a firing point on Flight.FlightReference. Nothing fires while
 * FlightManager.IsFlightPresent is false. Power-up shots spend BombCount or SpecialBulletCount,
 * and when a counter drops to zero the Menumanager's button for that weapon is switched off. Other
 * code reaches the component through the static reference set in Awake.
 */
using _Script.Menu;
using _Script.PlayerFlight;
using UnityEngine;

namespace _Script.PlayerWeapons
{
    public class FlightWeaponSystem : MonoBehaviour
    {
        [Header("Normal Firing Bullet ")]
        public GameObject FiringBullet;

        [Header("Power Up Firing Bomb")]
        public GameObject FiringBomb;

        [Header("Power Up Firing Special Bullet")]
        public GameObject FiringSpecialBullet;

        /// <summary>
        /// Selects which counter FirePowerUp spends; only Bomb and SpecialBullet lead to a shot.
        /// </summary>
        [Header("PowerUpcurrently Using")]
        public WeaponsForPlayerFlight PowerUpcurrentlyAvailable = WeaponsForPlayerFlight.None;
        [Header("Bullet Holder")]
        public Transform BulletHolder;
        [Header("Bomb Holder")]
        public Transform BombHolder;
        [Header("SpecialBullet Holder")]
        public Transform SpecialBulletHolder;
        [Header("Test Power up for only editor")] 
        public WeaponsForPlayerFlight TestPowerUp;
        /// <summary>
        /// Both counters have public setters and are filled from outside this class; ResetPowerUp
        /// sets both back to zero.
        /// </summary>
        public int BombCount { get; set; }
        public int SpecialBulletCount { get; set; }

        /// <summary>
        /// The first instance to run Awake keeps the reference, and later instances do not replace
        /// it.
        /// </summary>
        public static FlightWeaponSystem FlightWeaponSystemReference;
        private void Awake()
        {
            if (FlightWeaponSystemReference == null)
            {
                FlightWeaponSystemReference = this;
            }
        }

        public void FireBullet()
        {
            if (!FlightManager.IsFlightPresent)
            {
                return;
            }
            Fire(WeaponsForPlayerFlight.Bullet);
            
        }

        public void ResetPowerUp()
        {
            BombCount = SpecialBulletCount = 0;
        }

        public void FirePowerUp()
        {
            if (!FlightManager.IsFlightPresent)
            {
                return;
            }
            // Inside the editor this override runs on every call and sets the counter to 1, so
            // each press fires exactly one test shot whatever the stored count was. For example,
            // with BombCount 3 and TestPowerUp Bomb, the count becomes 1, one bomb fires, the
            // count drops to 0 and the button is hidden.
            if (Application.isEditor && TestPowerUp == WeaponsForPlayerFlight.Bomb)
            {
                PowerUpcurrentlyAvailable = WeaponsForPlayerFlight.Bomb;
                BombCount = 1;
            }

            if (Application.isEditor && TestPowerUp == WeaponsForPlayerFlight.SpecialBullet)
            {
                PowerUpcurrentlyAvailable = WeaponsForPlayerFlight.SpecialBullet;
                SpecialBulletCount = 1;
            }

            // The bomb branch is checked first and returns after one shot, so a call fires at most
            // one projectile. With BombCount 2, the first call leaves 1 and keeps the button, and
            // the second leaves 0 and hides it.
            if ( PowerUpcurrentlyAvailable == WeaponsForPlayerFlight.Bomb && BombCount > 0)
            {
                Fire(PowerUpcurrentlyAvailable);
                BombCount--;
                // The button is hidden only at the moment the count reaches exactly zero.
                if (BombCount == 0)
                {
                    Menumanager.MenumanagerReference.SetActivePowerUpButton(WeaponsForPlayerFlight.Bomb, false);
                }
                return;
            }

            if (PowerUpcurrentlyAvailable == WeaponsForPlayerFlight.SpecialBullet && SpecialBulletCount > 0)
            {
                Fire(PowerUpcurrentlyAvailable);
                SpecialBulletCount--;
                if (SpecialBulletCount == 0)
                {
                    Menumanager.MenumanagerReference.SetActivePowerUpButton(WeaponsForPlayerFlight.SpecialBullet, false);
                }
                return;
            }
        }


        private void Fire(WeaponsForPlayerFlight type)
        {
            if (!FlightManager.IsFlightPresent)
            {
                return;
            }
            switch (type)
            {
               
                case WeaponsForPlayerFlight.Bullet:
                    GameObject firedBullet = Instantiate(FiringBullet);
                    firedBullet.transform.SetParent(BulletHolder);
                    // The position is written after SetParent, so it is the world position of the
                    // firing point whatever the holder's transform is.
                    firedBullet.transform.position = Flight.FlightReference.FiringPointForBullet.position;
                    break;
                
                case WeaponsForPlayerFlight.Bomb:
                    GameObject firedBomb = Instantiate(FiringBomb);
                    firedBomb.transform.SetParent(BombHolder);
                    firedBomb.transform.position = Flight.FlightReference.FiringPointForBomb.position;
                    break;
                
                case WeaponsForPlayerFlight.SpecialBullet:
                    GameObject firedSpecialBullet = Instantiate(FiringSpecialBullet);
                    firedSpecialBullet.transform.SetParent(SpecialBulletHolder);
                    // Special bullets start at the bullet firing point, not the bomb one.
                    firedSpecialBullet.transform.position = Flight.FlightReference.FiringPointForBullet.position;
                    break;

                // None, and any other value, spawns nothing.
                case WeaponsForPlayerFlight.None:
                    break;
                default:
                    break;
            }
        }
    }
}
