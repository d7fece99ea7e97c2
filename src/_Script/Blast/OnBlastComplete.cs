/*
 * When a blast finishes, this hides its own sprite and asks the power-up manager for the
 * configured power-up type at this position. It then destroys the DestroyClone holder above it and
 * tells the menu manager the level is complete.
 */
using _Script.Menu;
using _Script.PowerUps;
using UnityEngine;

namespace _Script.Blast
{

    [RequireComponent(typeof(SpriteRenderer))]
    public class OnBlastComplete : MonoBehaviour
    {
       
        [Header("Type of power up")] [Tooltip("Type of power up will becreated on destroy.")]
        public TypeOfPowerUp TypeOfPowerUpCanBecreatedOnDestroy ;


        public void DestroyEveryThing()
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            
            // Call Power up Manager to create power up 
            PowerUpManager.PowerUpManagerInstance.GetPowerUp(TypeOfPowerUpCanBecreatedOnDestroy,gameObject.transform.position);
            
            // Goes two parents up and searches upward from there, so this object must sit at least
            // two levels below a DestroyClone.
            gameObject.transform.parent.parent.GetComponentInParent<DestroyClone>().DestroyThisObject();
            Menumanager.MenumanagerReference.OnLevelComplete();
            
        }
    }
}
