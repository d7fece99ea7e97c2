using UnityEngine;

namespace _Script.Boss
{
    /// <summary>
    ///BOSS STATUS INFORMATION
    /// </summary>
    public enum BossTeleport
    {
        /// <summary>
        /// TeleportOnInProgress is zero, so an unset value reads as in progress, not NotAvailable.
        /// </summary>
        TeleportOnInProgress, TeleportOffInProgress, TeleportNotAvailable, TeleportOffCompleted
    }


}
