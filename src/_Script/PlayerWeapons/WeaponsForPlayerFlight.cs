namespace _Script.PlayerWeapons
{
    /// <summary>
    /// TYPES OF WEAPONS INFORMATION FOR PLAYER PLANE
    /// </summary>
    public enum WeaponsForPlayerFlight
    {
        /// <summary>
        /// None is 3; a default value means Bullet, not None.
        /// </summary>
        Bullet, Bomb ,SpecialBullet ,None 
    }
}
