using UnityEngine;

namespace _Script.Parallax
{
    /// <summary>
    /// Named by ParallaxElementRepositionDelegate as the manager that hands on a reposition.
    /// </summary>
    public class ParallaxManager : MonoBehaviour
    {
    }
}
