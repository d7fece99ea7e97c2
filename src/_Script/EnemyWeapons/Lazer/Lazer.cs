/*
 * A laser projectile that tags itself "Lazer" and moves left at Speed units per second while the
 * level is Playing. It is destroyed after DestroyAfterTime seconds, or as soon as the level leaves
 * Playing.
 */
using _Script.LevelDesign;
using UnityEngine;

namespace _Script.EnemyWeapons.Lazer
{
    public class Lazer : MonoBehaviour
    {
        #region ExposedField.

        [Header("Speed of the Lazer")]
        [Range(0, 1000)] public float Speed;
        
        [Header("Destroy after certain Time")]
        [Range(0, 100)] public float DestroyAfterTime = 2f;
        
        #endregion

        private const string Tag = "Lazer";

        private void Awake()
        {
            gameObject.tag = Tag;
        }

        private void Start()
        {
            Destroy(gameObject, DestroyAfterTime);
        }

        private void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                // Without a Space argument Translate moves along the object's own left axis, so a
                // rotated prefab travels along its rotation.
                gameObject.transform.Translate(Vector3.left * Time.deltaTime * Speed);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
