/*
 * Charges in-game coins for the plane last clicked in the shop. While enabled, it listens to
 * FlightPurchaseDetails.PurchaseEvent and stores the clicked item. Purchase then spends from that
 * item's IngameMoneyKey in PlayerPrefs and reports a message and a success flag through the
 * caller's callback. A click must come before Purchase; otherwise Purchase returns without calling
 * the callback.
 */
using System;
using UnityEngine;

namespace _Script.PlayerFlight
{
    public class FlightPurchaseManager : MonoBehaviour
    {
        public static FlightPurchaseManager FlightPurchaseManagerReference;

        /// <summary>
        /// Set only by SetupPurchase, and null until an item has been clicked.
        /// </summary>
        FlightPurchaseDetails _flightSelectedForpurchase;

        string _message = "Message For Purchase.";

        void OnEnable()
        {

            FlightPurchaseDetails.PurchaseEvent += SetupPurchase;

        }

        void OnDisable()
        {

            FlightPurchaseDetails.PurchaseEvent -= SetupPurchase;

        }

        void Awake()
        {
            if (FlightPurchaseManagerReference == null)
            {
                FlightPurchaseManagerReference = this;
            }

        }

        public void Purchase(Action<string, bool> afterpurchase)
        {
            if (_flightSelectedForpurchase == null)
            {
                return;
            }

            if (PlayerPrefs.HasKey(_flightSelectedForpurchase.IngameMoneyKey))
            {

                // For example, a balance of 50 and a price of 30 leave 20 and report success,
                // while a balance of 20 fails and leaves the coins unchanged.
                if (PlayerPrefs.GetInt(_flightSelectedForpurchase.IngameMoneyKey) >= _flightSelectedForpurchase.PurchasePrice)
                {
                    PlayerPrefs.SetInt(
                        _flightSelectedForpurchase.IngameMoneyKey,
                        PlayerPrefs.GetInt(_flightSelectedForpurchase.IngameMoneyKey) - _flightSelectedForpurchase.PurchasePrice
                    );

                    _message = "Purchase successful.";

                    // Written before the callback runs, so the callback already sees the plane as
                    // owned.
                    _flightSelectedForpurchase.IsItemAllreadyPurchased = true;

                    afterpurchase(_message, true);

                    _message = string.Empty;

                }
                else
                {
                    _message = "Insuffficient In Game currency.";

                    afterpurchase(_message, false);

                    _message = string.Empty;

                }


            }
            else
            {
                // Reached when the coin key was never saved, which is a different case from having
                // too few coins.
                _message = "Please check InGame currencey. In  Game Currency is not set up";
                afterpurchase(_message, false);

                _message = string.Empty;
            }

        }

        void SetupPurchase(FlightPurchaseEventArgs eventArgs)
        {
            _flightSelectedForpurchase = null;

            _flightSelectedForpurchase = eventArgs.ThisFlightPurchaseDetails;
        }
    }
}
