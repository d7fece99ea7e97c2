/*
 * Moves a coin left at Speed units per second while the level is Playing, and destroys it when the
 * level leaves that state or when DestroyAfterTime runs out. When a Player-tagged collider enters
 * its trigger, it plays the coin sound, adds one coin through the menu manager and destroys the
 * coin.
 */
using _Script.LevelDesign;
using _Script.Menu;
using _Script.PlayerWeapons;
using _Script.Sound;
using UnityEngine;

namespace _Script.Coin
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class CoinScript : MonoBehaviour
    {
        [Header("Speed of the coin")]
        [Range(0,1000)]public float Speed;

        [Header("Destroy after certain Time")] 
        [Range(0, 100)]public float DestroyAfterTime = 2f;

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (!col.gameObject.CompareTag("Player")) return;
            
            //collect coin
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.CollectCoin;
            Menumanager.MenumanagerReference.UpdateCoin(1);

            DestroyObject(gameObject);
        }

        public void Start()
        {
            // The lifetime timer starts here, so each coin is removed this many seconds after its
            // first frame even if nobody collects it.
            Destroy(gameObject,DestroyAfterTime);
        }

        public void SetUpCoinSprite(Sprite coinSprite)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = coinSprite;
        }
        private void Update()
        {
            if (LevelManager.LevelManagerInstance.CurrentLevelCondition == LevelCondition.Playing)
            {
                // Translate defaults to local space, so a rotated coin moves along its own left
                // axis.
                gameObject.transform.Translate(Vector3.left * Time.deltaTime * Speed);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
