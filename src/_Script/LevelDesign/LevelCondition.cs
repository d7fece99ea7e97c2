using UnityEngine;

namespace _Script.LevelDesign
{
    ///<SUMMARY>
    ///LEVEL CONDTION STATES INFORMATION
    ///</SUMMARY>
    public enum LevelCondition
    {
        /// <summary>
        /// WatinigForInitialization is zero, so an unset field reads as that state.
        /// </summary>
        WatinigForInitialization, Initialized, Playing, Aborted, LevelCompleteByWining, LevelCompletedByLoosing, NotPlaying, LevelGenerateCountDonw
    }
}
