/*
 * Shows a row of daily reward buttons and pays coins when one is clicked. CheckForDailyReward asks
 * DailyRewardServer's saved times which day's button to make clickable, then wires every button to
 * OnRewardButtonClick. A click reads the day from the button's name, adds that day's coins, saves
 * the new times and day, and raises the static Rewarded event. A button's index in RewardButtons
 * and the number in its name both serve as the day, 0 to 6.
 */
using _Script.Sound;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace _Script.Menu.DailyRewards
{
    public class DailyRewardManager : MonoBehaviour
    {
        [Header("Reward Buttons")]
        [Tooltip("Reward Buttons are those buttons on which click will be received and reward will be given if condition satisfy ")]
        public Button[] RewardButtons;
        
        public delegate void DailyRewardReceived();
        /// <summary>
        /// Raised after coins and times are saved; because it is static, subscribers hear rewards
        /// from any manager.
        /// </summary>
        public static event DailyRewardReceived Rewarded;

        /// <summary>
        /// The listener is removed before it is added, so each button keeps one however often this
        /// is called.
        /// </summary>
        public bool CheckForDailyReward()
        {
            ///reward checker : it will check for reward and return status
            bool _result = DailyRewardChecker();

            Debug.Log("<color=red>REMINDER:</color> YOUR DAILY REWARDS PLAYER PREFERENCE KEY "+DailyRewardServer.PlayerPreferenceKeyForTheReward);

            //adding listeners
            foreach (var rewardButton in RewardButtons)
            {
                rewardButton.onClick.RemoveListener(OnRewardButtonClick);
                rewardButton.onClick.AddListener(OnRewardButtonClick);
            }

            return _result;
        }
        
        //Reward Checker Functions
        private bool DailyRewardChecker()
        {

            // The order matters: first run, then reset, then a normal reward. Returning true means
            // a button was made clickable.
            if (DailyRewardServer.IsFirstTime())
            {
                //if there is no reward running or first time execution then it will first time reward
                EnableButton(0);
                return true;
            }

            if (DailyRewardServer.IsResetRequired())
            {
                //if reset reward is true
                EnableButton(0);
                // Deletes the saved times and the last day, so the next check counts as a first
                // time again.
                DailyRewardServer.ResetAllTime();
                return true;
            }
            else
            {
                // Example: if the last claimed day is 2 and the next reward date has been reached,
                // button 3 is enabled and buttons 0 to 2 are disabled.
                if (DailyRewardServer.IsRewardRequired())
                {
                    //if reward is required then enable reward button for next reward

                    EnableButton(DailyRewardServer.GetLastRewardReceivedDayNumber() + 1);

                    DisableButton();

                    return true;
                }

                return false;

            }
        }
        
        
        //Function to manage Button
        private void EnableButton(int index)
        {
            // Enables only the button at index, together with its Animator, and disables every
            // other. Each button needs an Animator, and an index past the end leaves all of them
            // disabled.
            int count = 0;

            //enabling button according to parameter
            foreach (Button btn in RewardButtons)
            {

                if (count == index)
                {
                    btn.enabled = true;
                    btn.gameObject.GetComponent<Animator>().enabled = true;
                }

                else
                {
                    btn.enabled = false;
                    btn.gameObject.GetComponent<Animator>().enabled = false;

                }

                count++;
            }
        }
        
        public void DisableButton()
        {
            
            int day = DailyRewardServer.GetLastRewardReceivedDayNumber();

            Debug.Log(day);

            // -1 means no day has been claimed yet, or day 6 was just claimed.
            if (day == -1)
            {
                return;
            }

            for (int i = day; i >= 0; i--)
            {
                RewardButtons[i].enabled = false;
            }
            

        }

        // Rewards
        void OnRewardButtonClick()
        {
            SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
            //finding which button got clicked
            string name = EventSystem.current.currentSelectedGameObject.name;
            // Button names must be digit strings, because int.Parse throws otherwise; numbers
            // outside 0 to 6 pay 0.
            int day = int.Parse(name);
            
            int rewardAmount;

            switch (day)
            {
                case (0):
                    rewardAmount = 30;
                    break;

                case (1):
                    rewardAmount = 40;
                    break;

                case (2):
                    rewardAmount = 80;
                    break;

                case (3):
                    rewardAmount = 240;
                    break;

                case (4):
                    rewardAmount = 600;
                    break;

                case (5):
                    rewardAmount = 1000;
                    break;

                case (6):
                    rewardAmount = 1500;
                    break;

                default:
                    rewardAmount = 0;
                    break;

            }

            DailyRewardServer.AddCoin(rewardAmount);

            DailyRewardServer.SetTime();

            // Day 6 stores -1, so the next check enables button 0 and the week starts over.
            if (day == 6)
            {
                DailyRewardServer.SetLastRewardReceivedDayNumber(day - 7);
            }

            else
            {

                DailyRewardServer.SetLastRewardReceivedDayNumber(day);

            }

            OnRewarded();
        }
        
        static void OnRewarded() {
            // Copied to a local so the null check and the call see the same handler list.
            DailyRewardReceived handler = Rewarded;
            if (handler != null) {
                handler();
            }
        }
    }
}
