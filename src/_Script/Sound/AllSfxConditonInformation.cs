/*
 * Lists the sound-effect clips, and the first-time, on and off states for sound effects.
 */
namespace _Script.Sound
{
    public enum AudioclipListForSfx
    {
        BlasteffectForMinibossesTankbomb, BulletFire, ButtonClick, CollectCoin, PowerupPickup, TankFire, BlastForBoss
    }
    public enum SfxCondition
    {
        /// <summary>
        /// None equals FirstTime; both are 0.
        /// </summary>
        FirstTime, SfxOn, SfxOff, None = FirstTime
    }
}
