/*
 * A shop button for one coin pack. Awake shows its price and coin reward in optional text fields
 * and wires the button's click. With DemoPurchase set, a click plays the click sound and adds
 * CoinsOnSuccessFullPurchase straight to the menu's coin total. Otherwise the click hands this
 * component to the in-app purchase manager's BuyConsumable.
 */
using _Script.Menu;
using _Script.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace _Script.InAppPurchase
{
    [System.Serializable]
    [RequireComponent(typeof(Button))]
    public class PurChaseDetails : MonoBehaviour
    {
        #region FieldForInAppPurchase.
        
        [Header("Product Cost.")][Tooltip("Cost of this product in U")]
        public float ProductCost;
        [Header("Coin as Reward ")]
        public int CoinsOnSuccessFullPurchase;
        [Header("Product Identifier.")][Tooltip("Product identifier.")]
        public string ProductIdentifier;
        [Header("Purchase value to show")]
        public Text ProductCostText;
        [Header("Coin as Reward to show")]
        public Text CoinsOnSuccessFullPurchaseText;
        [Header("Allow demo purchase.")]
        public bool DemoPurchase;
        #endregion
        private void Awake()
        {
            if (ProductCostText != null)
            {
                // Both labels are filled only once here, so values changed later at runtime are
                // not shown.
                ProductCostText.text = FormatPurchaseValue(ProductCost);
            }

            if (CoinsOnSuccessFullPurchaseText != null)
            {
                CoinsOnSuccessFullPurchaseText.text = CoinsOnSuccessFullPurchase.ToString();
            }
             
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (DemoPurchase)
                    {
                        SoundManager.SoundManagerInstance.SetSfx = AudioclipListForSfx.ButtonClick;
                        Menumanager.MenumanagerReference.CoinPlayerPreference +=
                            CoinsOnSuccessFullPurchase;
                    }
                    else
                    {
                        InAppPurchaseManager.InAppPurchaseManagerReference.BuyConsumable(this);
                    }
                }
            );
        }
        private static string FormatPurchaseValue(float value)
        {
            // For example, a cost of 0.99 becomes "$ 0.99", with the number in float's default
            // string form.
            return "$ " + value;
        }
    }
}
