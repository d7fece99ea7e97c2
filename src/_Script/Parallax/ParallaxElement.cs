namespace _Script.Parallax
{
    /// <summary>
    /// Named by ParallaxElementRepositionDelegate as the element being repositioned.
    /// </summary>
    public class ParallaxElement
    {
    }
}
