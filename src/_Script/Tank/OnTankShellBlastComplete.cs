/*
 * Destroys whatever object is assigned to RootGameObject when DestroyRootGameobject is called.
 */
using UnityEngine;

namespace _Script.Tank
{
    public class OnTankShellBlastComplete : MonoBehaviour
    {
        public GameObject RootGameObject;

        public void DestroyRootGameobject()
        {
            Destroy(RootGameObject);
        }
    }
}
