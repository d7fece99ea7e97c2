/*
 * A pickup that drifts left while the level is Playing and removes itself in three cases: after
 * PowerUpAutoDestroyTime seconds, when the level switches to a win, loss, abort or countdown
 * state, or when a "Player"-tagged object with a Flight component enters its trigger. The spawner
 * calls SetupPowerUp right after Instantiate, which is before Start runs. SetupPowerUp writes the
 * rolled value into the single reward field that matches the type, zeroes the other three fields
 * and swaps the sprite.
 */
using _Script.LevelDesign;
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using UnityEngine;

namespace _Script.PowerUps
{
    public class PowerUp : MonoBehaviour
    {
        [Header("Health Amount For power up")]
        public float Healthamount;
        [Header("Number of bullet  For power up")]
        public int NumberofBombReceived;
        [Header("Number of Special For power up")]
        public int NumberofSpecialbulletReceived;
        [Header("Number of full life For power up ")]
        public int NumberOfFullLifeReceived;
        [Header("Power of type.")]
        public TypeOfPowerUp PowerOfType;
        [Header("Forward speed of power up.")]
        [Range(0,100)]
        public float PowerUpSpeed = 10;
        [Header("Destroy Time.")]
        [Range(3,10)]
        public float PowerUpAutoDestroyTime = 5f;
        

        /// <summary>
        /// For the count types the float value is truncated by the int cast, so 3.9 becomes 3. Only
        /// HalfLife keeps the fractional health amount.
        /// </summary>
        public void SetupPowerUp(TypeOfPowerUp type,float value, Sprite powerSprite)
        {
            // Expects the prefab to have a child at index 0. The sprite is changed only if that
            // child carries a SpriteRenderer.
            var spriteRenderer = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
            switch (type)
            {
                case TypeOfPowerUp.HalfLife:
                    Healthamount = value;
                    NumberofBombReceived = NumberofSpecialbulletReceived = NumberOfFullLifeReceived = 0;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sprite = powerSprite;
                    }
                    break;
                case TypeOfPowerUp.Bomb:
                    Healthamount = 0;
                    NumberofBombReceived =(int) value;
                    NumberofSpecialbulletReceived = NumberOfFullLifeReceived = 0;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sprite = powerSprite;
                    }
                    break;
                case TypeOfPowerUp.SpecialBullet:
                    Healthamount = 0;
                    NumberofBombReceived=0;
                    NumberofSpecialbulletReceived =(int) value;
                    NumberOfFullLifeReceived = 0;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sprite = powerSprite;
                    }
                    break;
                case TypeOfPowerUp.FullLife:
                    Healthamount = 0;
                    NumberofBombReceived = 0;
                    NumberofSpecialbulletReceived = 0;
                    NumberOfFullLifeReceived=(int)value;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.sprite = powerSprite;
                    }
                    break;
                // An unknown type logs an error and leaves the reward fields as they were, but
                // PowerOfType below is still overwritten.
                default:
                    Debug.LogError("MisMatch Type");
                    break;
            }
            PowerOfType = type;
        }
        // Start is called before the first frame update
        void Start()
        {
            // The lifetime countdown starts at Start, on the pickup's first frame.
            Destroy(this.gameObject,PowerUpAutoDestroyTime);
        }

        // Update is called once per frame
        void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                // Translate works in local space here, so a rotated pickup would drift along its
                // own left axis.
                gameObject.transform.Translate(Vector3.left * Time.deltaTime * PowerUpSpeed);
                return;
            }
            // In any state not listed here the pickup neither moves nor is destroyed.
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompleteByWining ||( LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelCompletedByLoosing || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Aborted || LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.LevelGenerateCountDonw))
            {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // The tag check comes first, so non-player objects never trigger the component lookup.
            if (!other.gameObject.CompareTag("Player"))
            {
                return;
            }

            Flight targetFlight = other.gameObject.GetComponent<Flight>();
            // The pickup disappears only if the tagged object itself carries a Flight component.
            if (targetFlight != null)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
