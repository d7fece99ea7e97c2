using UnityEngine;

namespace _Script.Tank
{
  public class TankShellBlast : MonoBehaviour
    {
        
    [Header("Auto Destroy After This Time .")] 
    [Range(2,50)]
    public float AutoDestroyTime;
    // Start is called before the first frame update
        void Start()
        {
            // The timer counts from Start, the first frame the blast is enabled.
            Destroy(this.gameObject,AutoDestroyTime);
        }

    }
}
