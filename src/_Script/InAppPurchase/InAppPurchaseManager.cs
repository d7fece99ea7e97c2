/*
 * Registers each identifier in ConsumableProductIdentifiers with the purchasing service as a
 * consumable during Awake, and keeps the controller that the service hands back in OnInitialized.
 * BuyConsumable remembers the chosen pack and asks the controller to buy it. ProcessPurchase then
 * credits that pack's coins to Menumanager's CoinPlayerPreference when the reported product id
 * matches, and OnPurchaseFailed forgets the pack. Only one pack is pending at a time, and a buy
 * request before initialisation has finished is logged and dropped.
 */
using System.Collections.Generic;
using _Script.Menu;
using UnityEngine;
using UnityEngine.Purchasing;

namespace _Script.InAppPurchase
{
    /// <summary>
    /// The store's listener. It initialises the store with the consumable coin packs, starts the
    /// purchase of a pack, and pays the pack's coins into the stored coins once the store reports the
    /// purchase complete.
    /// </summary>
    public class InAppPurchaseManager : MonoBehaviour, IStoreListener
    {
        [Header("Consumable product identifiers.")]
        [Tooltip("Product identifier of each coin pack in the shop.")]
        public List<string> ConsumableProductIdentifiers = new List<string>();

        /// <summary>
        /// Set by the first instance to wake; a later instance leaves it pointing at the first but
        /// still initialises the store for itself.
        /// </summary>
        public static InAppPurchaseManager InAppPurchaseManagerReference;

        private IStoreController _storeController;
        /// <summary>
        /// The pack whose purchase is under way, or null when none is. A new BuyConsumable call
        /// replaces it, so only the latest pack can be credited.
        /// </summary>
        private PurChaseDetails _packInPurchase;

        private void Awake()
        {
            if (InAppPurchaseManagerReference == null)
            {
                InAppPurchaseManagerReference = this;
            }
            InitializePurchasing();
        }

        private void InitializePurchasing()
        {
            // A controller exists only after OnInitialized, so once the store is up this stops a
            // second initialisation.
            if (_storeController != null) return;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var productIdentifier in ConsumableProductIdentifiers)
            {
                builder.AddProduct(productIdentifier, ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public void BuyConsumable(PurChaseDetails pack)
        {
            if (_storeController == null)
            {
                Debug.Log("Store is not initialized.");
                return;
            }

            // WithID gives null for an identifier that was not registered in InitializePurchasing;
            // such packs, and products the store marks unavailable, stop here without a purchase
            // starting.
            Product product = _storeController.products.WithID(pack.ProductIdentifier);
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("Product not available : " + pack.ProductIdentifier);
                return;
            }

            _packInPurchase = pack;
            _storeController.InitiatePurchase(product);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("Store initialization failed : " + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            if (_packInPurchase != null && e.purchasedProduct.definition.id == _packInPurchase.ProductIdentifier)
            {
                // Example: a 1500-coin pack on a balance of 200 leaves CoinPlayerPreference at
                // 1700. Clearing the pack afterwards means a second report for the same product
                // pays nothing.
                Menumanager.MenumanagerReference.CoinPlayerPreference += _packInPurchase.CoinsOnSuccessFullPurchase;
                _packInPurchase = null;
            }
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("Purchase failed : " + product.definition.id + " " + reason);
            _packInPurchase = null;
        }
    }
}
