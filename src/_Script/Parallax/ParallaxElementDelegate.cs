/*
 * Defines the callback signature for repositioning a parallax element, given its manager, element,
 * amount, object and renderer.
 */
using UnityEngine;

namespace _Script.Parallax
{
    public delegate void ParallaxElementRepositionDelegate
        (ParallaxManager parallaxmanagerInstance , ParallaxElement element , float amount , GameObject parallaxObject , Renderer renderer);
}
