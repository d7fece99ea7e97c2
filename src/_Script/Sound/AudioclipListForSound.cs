/*
 * Names the music tracks, numbered 0 to 4 in declaration order.
 */
namespace _Script.Sound
{
    public enum AudioclipListForSound
    {
        MainMenuMusic, GameplayMusic, WinMusic, BossAndMiniBossMusic , LooseMusic
    }
}
