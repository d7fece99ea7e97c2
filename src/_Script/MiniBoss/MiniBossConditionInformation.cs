namespace _Script.MiniBoss
{
    /// <summary>
    /// MINIBOSS TYPE INFORMATION
    /// </summary>
    public enum MiniBossType
    {
        Moveable, NonMoveable
    }

  


    /// <summary>
    /// MINI BOSS TELEPORT STATUS INFORMATION
    /// </summary>
    public enum MiniBossTeleport
    {
        /// <summary>
        /// Same members in the same order as BossTeleport, so the integer values match.
        /// </summary>
        TeleportOnInProgress, TeleportOffInProgress, TeleportNotAvailable, TeleportOffCompleted
    }

    /// <summary>
    /// MINIBOSS CONDITION STATUS INFORMATION
    /// </summary>
    public enum MiniBossCoindition
    {
        /// <summary>
        /// NonInitialized is zero, so a default value already reads as this state.
        /// </summary>
        NonInitialized, Initialized, ReadyForDestroy
    }

  

}
