/*
 * Music states; None is an alias of FirstTime, and both are 0.
 */
namespace _Script.Sound
{
    public enum MusicCondition
    {
        FirstTime, MusicOn, MusicOff, None = FirstTime
    }
}
