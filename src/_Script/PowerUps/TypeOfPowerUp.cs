using UnityEngine;

namespace _Script.PowerUps
{
    /// <summary>
    /// POWER TYPE INFORMATION
    /// </summary>
    public enum TypeOfPowerUp
    {
        /// <summary>
        /// SpecialBullet is 2, FullLife 3 and None 4; zero is HalfLife.
        /// </summary>
        HalfLife = 0, Bomb = 1 ,SpecialBullet, FullLife , None
    }
}
