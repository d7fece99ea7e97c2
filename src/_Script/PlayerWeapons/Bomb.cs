using System.Collections.Generic;
using _Script.Sound;
using UnityEngine;


namespace _Script.PlayerWeapons
{
    /// <summary>
    /// Thrown with a fixed starting velocity, spins until it hits a tagged target, then blows up
    /// and removes itself.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]

    [RequireComponent(typeof(SpriteRenderer))]

    public class Bomb : MonoBehaviour
    {
        [Header("Y velocity Applied to the bomb")]
        [Range(0f, 500f)]
        public float Yvelocity;

        [Header("X velocity Applied to the bomb")]
        [Range(0f, 500f)]
        public float Xvelocity;

        [Range(0f, 100f)]
        [Header("Rotation Speed.")]
        public float RotationSpeed;

        Rigidbody2D _rigidbody2D;

        bool _isCollided = false;

        [Header("Allowed Game Object For Collision Tag")]
        public List<string> TagAllowedForCollision = new List<string>();

        void Awake()
        {
            _rigidbody2D = gameObject.GetComponent<Rigidbody2D>();

            // The velocity is set once in Awake, so changes made after the bomb is spawned do not
            // affect its launch.
            _rigidbody2D.velocity = new Vector2(Xvelocity, Yvelocity);
        }


        void Update()
        {
            // Spinning stops once the bomb has blown up.
            if (_isCollided) { return; }
            gameObject.transform.Rotate(0f, 0f, -Time.deltaTime * RotationSpeed, Space.World);
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            var othertag = other.gameObject.tag;

            // Contact with tags not on the list is ignored, and the bomb keeps flying; a bomb that
            // has blasted ignores any further contact.
            if (_isCollided || TagAllowedForCollision.Contains(othertag) == false)
            {
                return;
            }

            _isCollided = true;
            Blast();
        }

        void Blast()
        {

            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.BlasteffectForMinibossesTankbomb;

            // Expects child 0 to hold the blast effect, with an Animator, and child 1 to be a
            // visual that is hidden on impact.
            var blasteffect = gameObject.transform.GetChild(0).gameObject;

            blasteffect.SetActive(true);

            // Freezing keeps the blast in the spot where it hit.
            _rigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;

            var sprite = gameObject.GetComponent<SpriteRenderer>();

            var child = gameObject.transform.GetChild(1).gameObject;

            child.SetActive(false);

            sprite.enabled = false;

            // Destruction waits for the length of the clip currently playing on the blast
            // Animator, so the effect finishes before the bomb is removed. The Animator is updated
            // once first, since one just turned on has no clip info yet.
            blasteffect.GetComponent<Animator>().Update(0f);
            Destroy(gameObject, blasteffect.gameObject.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.length);

        }

    }
}
