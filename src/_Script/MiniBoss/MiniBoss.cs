/*
 * A mini boss that fires the weapon prefab from its cannon on a fixed interval once started. It
 * loses a share of its life to each hit whose tag is in the special or default list, and blasts
 * when life reaches zero. Hits and the firing loop stop on the condition ReadyForDestroy, which
 * Blast sets. The optional teleport loop runs only after Teleport is called; it steps the teleport
 * state and fades the attached renderers, and it ends once life is zero. While that state is
 * TeleportOffCompleted, hits are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using _Script.EnemyWeapons.Boos;
using _Script.PlayerFlight;
using _Script.Sound;
using UnityEngine;

namespace _Script.MiniBoss
{
    /// <summary>
    /// Mini boss, modelled on the base boss: life, timed fire, teleport fading and blast. Its blast
    /// child's clip ends in OnBlastComplete.DestroyEveryThing, which drops the power-up, removes the
    /// clone and completes the level.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class MiniBoss : MonoBehaviour
    {
        /// <summary>
        /// NonInitialized until Start, Initialized while fighting, and ReadyForDestroy after Blast;
        /// both the collision handler and the firing loop test for the last.
        /// </summary>
        [Header("Mini boss condition.")]
        public MiniBossCoindition CurrentMiniBossCondition = MiniBossCoindition.NonInitialized;
        [Header("Mini Boss Position Correction")] [Range(-10, 10)]
        public float MiniBossPositionCorrection = 1.2f;
        [Header("Normal Percentage of Life reduced")] [Range(0, 1)]
        public float PercentageofLifeReducedByNormalWeapon;
        [Header("Special Percentage of Life reduced")] [Range(0, 1)]
        public float PercentageofLifeReducedBySpecialWeapon;
        [Header("Mini boss firing rate .")] [Range(0, 10)]
        public float MiniBossFiringRate = 2f;
        /// <summary>
        /// While this is TeleportNotAvailable, Teleport does nothing. Any value the teleport cycle
        /// does not handle ends that coroutine on its first step.
        /// </summary>
        [Header("Mini Boss Teleport Condition.")]
        public MiniBossTeleport MiniBossTeleportCondition = MiniBossTeleport.TeleportNotAvailable;
        [Header("Teleport Time interval.")] [Range(3, 5)]
        public float TeleportTimeInterval = 3f;
        [Header("Amount of transParent On teleport.")] [Range(0.0f, 1.0f)]
        public float OnTeleportMakeTransParent = 0.5f;

        [Header("Mini boss weapon prefab .")] [Tooltip("The missile released by the mini boss.")]
        public GameObject MiniBossWeapon;
        [Header("Mini boss weapon Instance Point.")]
        public Transform MiniBossWeaponCanonPoint;
        [Header("Mini boss weapon clone will be generated here")]
        public Transform MiniBossWeaponCloneHolder;
        [Header("List of Deafult Weapon Tag")] [Tooltip("Default Weapon Like Bullet .")]
        public List<string> DefaultWeaponTag;
        [Header("List of Special Weapon Tag")] [Tooltip("Special Weapon Like Special Bullet,Bomb .")]
        public List<string> SpecialWeaponTag;
        [Header("Renderer Attached to the Mini Boss")]
        public SpriteRenderer[] AttachedRenderer;
        [Header("Blast object ")] [Tooltip("Child holding OnBlastComplete and the blast animation.")]
        public GameObject BlastObject;

        private float _presentLife;
        private const string MiniBossTag = "MiniBoss";

        private void Awake()
        {
            // Life is a share of a full life: 1 is full, 0 is dead.
            _presentLife = 1f;
            gameObject.tag = MiniBossTag;
        }

        private void Start()
        {
            CurrentMiniBossCondition = MiniBossCoindition.Initialized;
            StartCoroutine(FireMiniBossWeapon());
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            // Hits are dropped while the teleport cycle sits at TeleportOffCompleted and after the
            // blast. A dead mini boss therefore never loses life again, and Blast runs once.
            if (MiniBossTeleportCondition == MiniBossTeleport.TeleportOffCompleted) return;
            if (CurrentMiniBossCondition == MiniBossCoindition.ReadyForDestroy) return;

            string tagComingFromObject = other.gameObject.tag;
            // Special tags are checked first, so a tag found in both lists costs the special
            // share. A tag in neither list costs nothing.
            if (SpecialWeaponTag.Contains(tagComingFromObject))
            {
                ReduceLife(PercentageofLifeReducedBySpecialWeapon);
            }
            else if (DefaultWeaponTag.Contains(tagComingFromObject))
            {
                ReduceLife(PercentageofLifeReducedByNormalWeapon);
            }
        }

        private void ReduceLife(float share)
        {
            // Example: a share of 0.3 takes life from 1 to 0.7, 0.4, 0.1 and then below zero, so
            // the fourth such hit clamps life to 0 and blasts.
            _presentLife -= share;
            if (_presentLife <= 0)
            {
                _presentLife = 0;
                Blast();
            }
        }

        /// <summary>
        /// Fires one weapon from the cannon every MiniBossFiringRate seconds while the plane is
        /// present, until the mini boss is ready for destroy.
        /// </summary>
        private IEnumerator FireMiniBossWeapon()
        {
            // The condition is checked only after each wait, so the loop ends on the first wake
            // after Blast.
            while (CurrentMiniBossCondition != MiniBossCoindition.ReadyForDestroy)
            {
                // The first shot comes at once from Start. While the plane is absent or a
                // reference is missing, the shot is skipped but the wait still runs, which keeps
                // the interval.
                if (FlightManager.IsFlightPresent && MiniBossWeapon != null && MiniBossWeaponCanonPoint != null)
                {
                    GameObject weapon = Instantiate(MiniBossWeapon);
                    weapon.transform.position = MiniBossWeaponCanonPoint.position;
                    // The clones are parented to the holder, not to the mini boss, so they are not
                    // children of it.
                    weapon.transform.SetParent(MiniBossWeaponCloneHolder);
                }
                yield return new WaitForSeconds(MiniBossFiringRate);
            }
        }

        public void Teleport()
        {
            if (MiniBossTeleportCondition == MiniBossTeleport.TeleportNotAvailable) return;
            StartCoroutine(Teleport(TeleportTimeInterval, OnTeleportMakeTransParent));
        }

        /// <summary>
        /// Cycles OnInProgress -> OffCompleted -> OffInProgress (faded) -> OnInProgress (alpha back
        /// at 1), one step every withdelay seconds.
        /// </summary>
        private IEnumerator Teleport(float withdelay, float transParentAmount)
        {
            // Each pass makes one step and then waits withdelay seconds; the loop ends on the
            // first wake after life has reached zero.
            while (_presentLife > 0)
            {
                switch (MiniBossTeleportCondition)
                {
                    case MiniBossTeleport.TeleportOffCompleted:
                        MiniBossTeleportCondition = MiniBossTeleport.TeleportOffInProgress;
                        ChangeAlpha(transParentAmount);
                        break;
                    case MiniBossTeleport.TeleportOffInProgress:
                        MiniBossTeleportCondition = MiniBossTeleport.TeleportOnInProgress;
                        ChangeAlpha(-transParentAmount);
                        break;
                    case MiniBossTeleport.TeleportOnInProgress:
                        MiniBossTeleportCondition = MiniBossTeleport.TeleportOffCompleted;
                        break;
                    default:
                        // TeleportNotAvailable, like any state outside the three above, ends the
                        // coroutine without touching the renderers.
                        yield break;
                }
                yield return new WaitForSeconds(withdelay);
            }
        }

        /// <summary>
        /// 0.5 gives alpha 0.5 and -0.5 gives alpha 1.
        /// </summary>
        private void ChangeAlpha(float amount)
        {
            foreach (var eachRenderer in AttachedRenderer)
            {
                Color previousColor = eachRenderer.color;
                // Alpha is set outright from amount rather than added to the current alpha, and it
                // is clamped to 0..1. The colour channels are kept.
                float alpha = Mathf.Clamp(1 - amount, 0, 1);
                eachRenderer.color = new Color(previousColor.r, previousColor.g, previousColor.b, alpha);
            }
        }

        private void Blast()
        {
            // Set first, so that hits and the firing loop stop from this point on.
            CurrentMiniBossCondition = MiniBossCoindition.ReadyForDestroy;
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BlasteffectForMinibossesTankbomb;
            foreach (var eachRenderer in AttachedRenderer)
            {
                eachRenderer.enabled = false;
            }
            // The collider is disabled along with the renderers, so nothing can hit the mini boss
            // while the blast child plays.
            gameObject.GetComponent<Collider2D>().enabled = false;
            if (BlastObject != null)
            {
                BlastObject.SetActive(true);
            }
        }
    }
}
