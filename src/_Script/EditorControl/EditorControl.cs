/*
 * Holds one inspector toggle, AllowEditorControl. This component reads no input itself.
 */
using _Script.PlayerFlight;
using _Script.PlayerWeapons;
using _Script.PowerUps;
using UnityEngine;

namespace _Script.EditorControl
{
    public class EditorControl : MonoBehaviour
    {
        [Header("Allowed Editor Controll.")]
        [Tooltip("Space to JUMP . Fire 1 To Shoot . Fire 2 To PowerUP . Exit Button To Go Back.")]public bool AllowEditorControl;
        
    }
}
