/*
 * A missile that flies left in world space at Speed units per second and reacts only to contacts
 * with objects tagged "Player" or "Bullet". On such a hit it stops moving, disables its collider,
 * hides its first child and enables its animator, then is destroyed 0.8 seconds later. Bullet hits
 * also request a blast sound. The missile is also destroyed after DestroyAfterTime seconds, or as
 * soon as the level leaves Playing.
 */
using _Script.LevelDesign;
using _Script.Sound;
using UnityEngine;

namespace _Script.EnemyWeapons.Missile
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Missile : MonoBehaviour
    {
        public enum MissileCondition
        {
            Running = 1,
            Collided = 2,
            WaitingForDesroy =3

        }
        
        #region MissileRelatedvariables

        [Header("Speed of the Missile")]
        [Range(0, 1000)] public float Speed;
        [Header("Destroy after certain Time")]
        [Range(0, 100)] public float DestroyAfterTime = 2f;
        [Header("Missile Collider ")]public Collider2D MissileCollider;
        [Header("Missile Animator .")]public Animator MissileAnimator;
        [Tooltip("This amount of damage will be performed by missile .")]
        [Header("Percentage of damage .")]
        [Range(0, 1)] public float PercentageDamegedBymissile = 0.2f;
        /// <summary>
        /// Running lets Update move the missile; a hit sets Collided and then WaitingForDesroy in
        /// the same call.
        /// </summary>
        [HideInInspector]public MissileCondition CurrentMissileCondition = MissileCondition.Running;
        #endregion
        
        private void Start()
        {
            Destroy(gameObject, DestroyAfterTime);
            CurrentMissileCondition = MissileCondition.Running;

            var rb2D = gameObject.GetComponent<Rigidbody2D>();

            // Zero gravity scale keeps the body from falling, so the missile's path is only the
            // Translate in Update.
            rb2D.mass = 0;
            rb2D.gravityScale = 0;
            
        }

        private void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                if (CurrentMissileCondition == MissileCondition.Running)
                {
                    gameObject.transform.Translate(Vector3.left * Time.deltaTime * Speed, Space.World);
                }
            }
            else
            {
                Destroy(gameObject);
            }
            
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if(!other.gameObject.CompareTag("Player") && !other.gameObject.CompareTag("Bullet"))
                return;
            CurrentMissileCondition = MissileCondition.Collided;
            MissileCollider.enabled = false;
            // Requires the prefab to have at least one child; GetChild(0) is the part hidden on
            // impact.
            var childRenderer = gameObject.transform.GetChild(0).gameObject;
            childRenderer.SetActive(false);
            MissileAnimator.enabled = true;
            // The 0.8 second delay gives the just-enabled animator that long to play before the
            // object goes.
            Destroy(gameObject, 0.8f);
            CurrentMissileCondition = MissileCondition.WaitingForDesroy;
            
            if (other.gameObject.CompareTag("Bullet"))
            {
                // Player hits play no sound here; only bullet hits set this effect.
                SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BlasteffectForMinibossesTankbomb;
            }
          
        }
       
    }
}
