using UnityEngine;

namespace _Script.LevelDesign
{
    /// <summary>
    /// OPTIONS THAT WE CAN HAVE IN LEVEL SCENES
    /// </summary>
    public enum OptionsInLevels
    {
        /// <summary>
        /// None is last, at 6; a default value means Obstacles, not None.
        /// </summary>
        Obstacles, CoinAndDefaultMissile, MiniBoss, Boss, Tank, Soldier, None
    }

}
