using UnityEngine;

namespace _Script.BackGround
{
    /// <summary>
    /// Scrolls the background by shifting the material's texture offset each frame instead of
    /// moving the object.
    /// </summary>
    public class BackgroundManager : MonoBehaviour
    {
        [Header("Velocity in X")]
        [Range(0,1)]public float XVelocity;
        [Header("Velocity in Y")]
        [Range(0,1)]public float YVelocity;
        [Header("Speed")]
        [Range(0,20)]public float ScrollSpeed = 1.2f;
        
        Material _backGroundMaterial;
        Vector2 _offset;

        private void Awake()
        {
            // Access Renderer and it Material
            _backGroundMaterial = gameObject.GetComponent<Renderer>().material;
            _offset = new Vector2(XVelocity, YVelocity);
        }

        void Update()
        {
            // Uses the frame time, so scroll per second is the same at any frame rate.
            Vector2 toscroll = _offset * ScrollSpeed * Time.deltaTime;
            _backGroundMaterial.mainTextureOffset += toscroll;
        }
    }
}
