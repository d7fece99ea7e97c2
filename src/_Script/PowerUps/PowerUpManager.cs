/*
 * Central spawner for power-ups. For the requested type it instantiates PowerUpPrefab, rolls an
 * amount between that type's Min and Max inspector values, and passes the amount with a sprite to
 * PowerUp.SetupPowerUp. It then moves the new object to the given position and parents it under
 * PowerUpHolder. Other code reaches it through the static instance set in Awake, where the first
 * instance wins.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace _Script.PowerUps
{
    public class PowerUpManager : MonoBehaviour
    {

        [Header("Sprite of HalfLife")] 
        public Sprite LifePowerUpSprite;
        [Header("Sprite of Bomb")]
        public Sprite BombPowerUpSprite;
        [Header("Sprite of Power Bullet")]
        public Sprite SpecialBulletPowerUpSprite;
        [Header("Sprite of Power Bullet")]
        public Sprite HalfLifePowerUpSprite;
        [Header("Power Up Prefab .")]
        public GameObject PowerUpPrefab;
        [Header("Power up holder.")]
        public Transform PowerUpHolder;
        [Header("Min Health Received")]
        [Range(0,50)]
        public float MinHealthReceived;
        [Header("Max Health Received")] 
        [Range(50,100)]
        public float MaxHealthReceived;
        [Header("Min Bomb Received")]
        [Range(1,5)]
        public int MinBombReceived;
        [Header("Max Bomb Received")]
        [Range(5,10)]
        public int MaxBombReceived;
        [Header("Min SpecialBullet Received")]
        [Range(0,1)]
        public int MinSpecialBulletReceived;
        [Header("Max SpecialBullet Received")]
        [Range(1,2)]
        public int MaxSpecialBulletReceived;
        [Header("Min Full HalfLife Received")]
        [Range(0, 1)]
        public int MinFullLifeReceived;
        [Header("Max Full HalfLife Received")]
        [Range(1, 4)]
        public int MaxFullLifeReceived;

        public static PowerUpManager PowerUpManagerInstance;
        // Start is called before the first frame update
        void Awake()
        {
            if (PowerUpManagerInstance == null)
            {
                PowerUpManagerInstance = this;
            }
        }
        
        public void GetPowerUp(TypeOfPowerUp type,Vector3 positionOfCreation)
        {
            // The prefab must carry a PowerUp component, because each case calls SetupPowerUp on
            // the result of GetComponent without checking it.
            GameObject powerUp = Instantiate(PowerUpPrefab);
             switch (type)
             {
                 case TypeOfPowerUp.HalfLife:
                     // The float overload of Random.Range includes both ends, so with 20 and 80
                     // any value from 20 to 80 can come out.
                     float healthAmount = Random.Range(MinHealthReceived, MaxHealthReceived);
                     powerUp.GetComponent<PowerUp>().SetupPowerUp(type,healthAmount,HalfLifePowerUpSprite);
                     break;
                 case TypeOfPowerUp.Bomb:
                     // The int overload excludes its upper bound, so with Min 2 and Max 5 the
                     // count is 2, 3 or 4 and never 5.
                     int bombCount = Random.Range(MinBombReceived, MaxBombReceived);
                     powerUp.GetComponent<PowerUp>().SetupPowerUp(type,bombCount,BombPowerUpSprite);
                     break;
                 case TypeOfPowerUp.SpecialBullet:
                     int specialBulletCount = Random.Range(MinSpecialBulletReceived, MaxSpecialBulletReceived);
                     powerUp.GetComponent<PowerUp>().SetupPowerUp(type,specialBulletCount,SpecialBulletPowerUpSprite);
                     break;
                 case TypeOfPowerUp.FullLife:
                     int fullLife = Random.Range(MinFullLifeReceived, MaxFullLifeReceived);
                     // FullLife uses LifePowerUpSprite, while HalfLife above uses
                     // HalfLifePowerUpSprite.
                     powerUp.GetComponent<PowerUp>().SetupPowerUp(type,fullLife,LifePowerUpSprite);
                     break;
                 // An unknown type still gets positioned and parented below, without any setup.
                 default:
                     Debug.LogError("MisMatch Type");
                     break;
             }
             // The position is set before parenting; SetParent keeps world position by default, so
             // the pickup stays at positionOfCreation.
             powerUp.transform.position = positionOfCreation;
             powerUp.transform.SetParent(PowerUpHolder);
        }
    }
}
