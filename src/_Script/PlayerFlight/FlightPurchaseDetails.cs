/*
 * Makes a shop button for one plane. Clicking an unpurchased item notifies Menumanager and raises
 * the static PurchaseEvent carrying this component, which FlightPurchaseManager takes as the
 * selected plane before it charges coins. Ownership is stored in PlayerPrefs under
 * PurchaseIdentifier as 1 or 0 and read back through IsItemAllreadyPurchased. When enabled, the
 * item shows its price, marks itself owned if it is free, and hides its own GameObject once owned.
 */
using System;
using Firebase.Analytics;
using _Script.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace _Script.PlayerFlight
{
    /// <summary>
    /// Guarantees the Button that Awake looks up and attaches the click listener to.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class FlightPurchaseDetails : MonoBehaviour
    {

        [Header("In Game money.")]
        [Tooltip("Player preference to store coin.")]
        public string IngameMoneyKey;

        [Header("Purchase identifier .")]
        [Tooltip("Purchase indentifier string will be saved as player preference .")]
        public string PurchaseIdentifier;

        [Header("Purchase price")]
        public int PurchasePrice = 1;

        [Header("Price of the plane .")]
        public Text PlanePrice;

        [Header("Make this item as free.")]

        public bool MarkItemFree = false;

        public delegate void PurchaseHandeler(FlightPurchaseEventArgs args);

        public static event PurchaseHandeler PurchaseEvent;

        public bool IsItemAllreadyPurchased
        {
            get
            {
                // A missing key reads as not purchased, and any stored value above zero counts as
                // purchased.
                if (PlayerPrefs.HasKey(PurchaseIdentifier))
                {
                    var intitem = PlayerPrefs.GetInt(PurchaseIdentifier);
                    return intitem > 0 ? true : false;
                }
                return false;
            }
            set
            {
                PlayerPrefs.SetInt(PurchaseIdentifier, value ? 1 : 0);
            }
        }


        void Awake()
        {
            var button = gameObject.GetComponent<Button>();

            button.onClick.AddListener(() =>
            {
                if (IsItemAllreadyPurchased) { return; }

                Menumanager.MenumanagerReference.PlaneSelectedForPurchase();

                var eventargs = new FlightPurchaseEventArgs()
                {
                    ThisFlightPurchaseDetails = this
                };

                OnPurchaseEvent(eventargs);
            });

        }

        void OnEnable()
        {
            if (PlanePrice != null)
            {
                PlanePrice.text = PurchasePrice.ToString();
            }

            // A free item is written as purchased every time it is enabled, so the check below
            // hides it at once.
            if (MarkItemFree)
            {
                IsItemAllreadyPurchased = true;
            }

            if (IsItemAllreadyPurchased == false) { return; }

            gameObject.SetActive(false);

        }

        public void OnPurchaseEvent(FlightPurchaseEventArgs args)
        {
            // The handler is copied to a local so that the null check and the call see the same
            // subscriber list.
            PurchaseHandeler handler = PurchaseEvent;

            if (handler != null)
            {
                handler(args);
            }

            // The event is logged after the handlers run, whether or not any are subscribed,
            // together with Menumanager's CoinPlayerPreference.
            AnalyticsManager.LogEvent("plane_purchase_tried ", this.PurchaseIdentifier, Menumanager.MenumanagerReference.CoinPlayerPreference);
            print("plane purchase tried : " + this.PurchaseIdentifier + " Money : " + Menumanager.MenumanagerReference.CoinPlayerPreference);
        }

    }




    public class FlightPurchaseEventArgs : EventArgs
    {
        public FlightPurchaseDetails ThisFlightPurchaseDetails;
    }
}
