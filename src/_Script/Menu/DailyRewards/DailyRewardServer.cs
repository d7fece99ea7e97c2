using System;
using System.Globalization;
using UnityEngine;

namespace _Script.Menu.DailyRewards 
{
    /// <summary>
    /// Keeps the coin total, the last claimed day and the reward times in PlayerPrefs.
    /// </summary>
    public class DailyRewardServer : MonoBehaviour
    {
        /// <summary>
        /// The same key holds the running coin total.
        /// </summary>
        public static string PlayerPreferenceKeyForTheReward="Coin";
        
        public static int Getcoin()
        {
            return PlayerPrefs.GetInt(PlayerPreferenceKeyForTheReward,0);
        }
        
        public static void AddCoin(int coinAmount)
        {
            PlayerPrefs.SetInt(PlayerPreferenceKeyForTheReward,Getcoin()+coinAmount);
        }


        public static void SetLastRewardReceivedDayNumber(int daynum=0)
        {
            PlayerPrefs.SetInt("LastRewardReceivedDay",daynum);
        }

        public static int GetLastRewardReceivedDayNumber()
        {
            // -1 means no day has been claimed yet.
            return PlayerPrefs.GetInt("LastRewardReceivedDay",-1);
        }

        /// <summary>
        /// Saves claim time T, the next reward at T+1 day and the reset at T+2 days. Claiming on
        /// day 10 unlocks day 11; from day 12 on the cycle resets.
        /// </summary>
        public static void SetTime()
        {
            // getting the system setTime
            DateTime time = System.DateTime.Now;

            //converting to proper format
            string str = time.ToString("O");
            DateTime startTime  = DateTime.ParseExact(str, "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

            //setting the start Time of reward in player preferences
            PlayerPrefs.SetString("Start_Time", startTime.ToString(CultureInfo.InvariantCulture));

            //Setting the NextRewardTime to reward only after 24 Hrs.
            DateTime nextRewardTime = startTime.AddDays(1);
            PlayerPrefs.SetString("Next_Reward_Time",nextRewardTime.ToString(CultureInfo.InvariantCulture));

            ///Setting the ResetTime to Reset the rewards
            ///if there is time gap of more than 24 Hrs
            DateTime rewardResetTime = nextRewardTime.AddDays(1);
            // Dates are saved and read back in the invariant culture's format, so a change of device
            // language or region reads them alike.
            PlayerPrefs.SetString("Reward_Reset_Time", rewardResetTime.ToString(CultureInfo.InvariantCulture));

        }

        /// <summary>
        /// True only when all four keys are missing.
        /// </summary>
        public static bool IsFirstTime()
        {
            if (!PlayerPrefs.HasKey("Reward_Reset_Time")
                &&!PlayerPrefs.HasKey("Next_Reward_Time")
                &&!PlayerPrefs.HasKey("Start_Time")
                &&!PlayerPrefs.HasKey("LastRewardReceivedDay"))
            {
                return true;
            }

            return false;
        }

        //Check for Reset time 
        //if it's time to reset the rewards for new Day
        public static bool IsResetRequired()
        {
            // if any reset time is present then it's no the first time then
            // check if it's reset time
            if (PlayerPrefs.HasKey("Reward_Reset_Time"))
            {
                // if RewardResetTime is less then currect Time then reward needs to be reset
                if (DateTime.Parse(PlayerPrefs.GetString("Reward_Reset_Time"), CultureInfo.InvariantCulture).Date <= System.DateTime.Now.Date)
                {
                    return true;
                }
                return false;
            }
            else return false;

        }
        
        // Checking Reward Required
        // if the player playing after 24 Hrs then The Reward is given to the player
        // first time reward will be given immediately 
        // to encourage the players to play game

        public static bool IsRewardRequired()
        {

            // if first time is not true and Next reward is present 
            // than compare if it's time to get another reward
            if (PlayerPrefs.HasKey("Next_Reward_Time"))
            {

                // if nextrewawrd is smaller or equal to current Date then Reward is required
                if (DateTime.Parse(PlayerPrefs.GetString("Next_Reward_Time"), CultureInfo.InvariantCulture).Date <= System.DateTime.Now.Date)
                {
                    return true;
                }

                else return false;

            }
            else return false;

        }
        
        // if reset reward is required
        // then delete playerpreferences
        public static void ResetAllTime()
        {
            // LastRewardReceivedDay is deleted only when one of the time keys exists.
            if (PlayerPrefs.HasKey("Start_Time") || PlayerPrefs.HasKey("Next_Reward_Time") || PlayerPrefs.HasKey("Reward_Reset_Time"))
            {

                PlayerPrefs.DeleteKey("Start_Time");
                PlayerPrefs.DeleteKey("Next_Reward_Time");
                PlayerPrefs.DeleteKey("Reward_Reset_Time");
                PlayerPrefs.DeleteKey("LastRewardReceivedDay");

            }
            else return;
        }
    }
}
