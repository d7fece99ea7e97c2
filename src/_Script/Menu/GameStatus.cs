/*
 * Names the menus, panels and play states the game can be in. Values count up from 0 in
 * declaration order, so inserting a member shifts the later ones.
 */
namespace _Script.Menu
{
    ///<SUMMARY>
    ///GAME STATUS OF ALL PANELS
    ///</SUMMARY>
    public enum GameStatus
    {
        InBannerMenu, InPlaneSelectionMenu, InLevelSelectionMenu, InGame, InPauseMenu, InGameWinMenu, InGameLooseMenu, InExitMenu,
        InSettingMenu, InShopMenu, InRateMenu, InplanePurchasePanel, InDailyRewardPanel, InStoryPnael, InIntroductionPanel, Nowhere
    }
}
