/*
 * A tank shell that, when enabled, records the world-space vector from itself to the "Player"
 * object. While the level is Playing it moves along that vector each frame, scaled by
 * TankShellSpeed. In any other state it is destroyed. When it touches an object whose tag is in
 * TagAllowedForCollision, it hides its sprite and collider and activates BlastGameObject.
 */
using System;
using System.Collections.Generic;
using _Script.LevelDesign;
using _Script.PlayerFlight;
using UnityEngine;

namespace _Script.Tank
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Collider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public class TankShell : MonoBehaviour
    {
        [Header("Tank Shell Spped")]
        [Range(0,5)]
        public float TankShellSpeed;
        [Header("Blast for tank shell.")]
        public GameObject BlastGameObject;
        [Header("Allowed Game Object For Collision Tag")]
        public List<string> TagAllowedForCollision = new List<string>();
        [Header("Tank shell Damage amount")] 
        public float TankShellDamage = 0.8f;
        
        private Transform _targetFlight;
        private Vector3 _direction;

        private void OnEnable()
        {
            _targetFlight = FlightManager.IsFlightPresent ? GameObject.FindGameObjectWithTag("Player").transform : null;
            if (_targetFlight != null)
            {
                // The vector is not normalized, so speed grows with the starting distance. A
                // player 10 units away with TankShellSpeed 2 gives 20 units per second. With no
                // flight present the vector stays zero and the shell does not move.
                _direction = _targetFlight.position - this.gameObject.transform.position;
            }

            if (BlastGameObject == null)
            {
                // A shell with no BlastGameObject assigned is removed as soon as it is enabled.
                Destroy(gameObject);
            }
        }

        private void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                gameObject.transform.Translate(_direction * Time.deltaTime * TankShellSpeed, Space.World);
            }
            else
            {
                Destroy(gameObject);
            }
           
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            var tagName = collision.gameObject.tag;
            // Contacts with tags not in the list are ignored, and the shell carries on moving.
            if (!TagAllowedForCollision.Contains(tagName))
            {
                return;
            }
            Blast();
        }

        private void Blast()
        {
            // The shell object is not destroyed here; it stays hidden and without a collider while
            // the blast object plays.
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<Collider2D>().enabled = false;
            BlastGameObject.SetActive(true);
        }

    }
}
