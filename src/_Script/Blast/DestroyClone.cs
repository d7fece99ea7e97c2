/*
 * Exposes a public call that destroys the GameObject this component is on.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace _Script.Blast
{
    public class DestroyClone : MonoBehaviour
    {
        public void DestroyThisObject()
        {
            Destroy(gameObject);
        }
    }
}
