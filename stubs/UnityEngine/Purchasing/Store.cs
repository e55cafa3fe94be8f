// Stand-in store (no library) behind the Unity IAP stand-in: prices, the test-only sale switch, the receipts it signs and the account's non-consumables.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace StandIn
{
    public static class Store
    {
        // Localized price per product id; products not listed cost DefaultPrice.
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
        public static string DefaultPrice = "$2.99";

        // Signing keys of the two store fronts; the generated tangles hand them to the validator.
        internal static readonly byte[] GooglePlayKey = Encoding.UTF8.GetBytes("stand-in store / Google Play receipt key");
        internal static readonly byte[] AppleKey = Encoding.UTF8.GetBytes("stand-in store / App Store receipt key");

        private static bool _sellNext;
        private static DateTime? _saleDateUtc;

        // The store account's non-consumables (product id -> receipt), kept across game starts as the store keeps them.
        private static readonly Dictionary<string, string> _owned = new Dictionary<string, string>();

        // For tests only: the next purchase the game starts is paid, dated purchaseDateUtc (default: the moment of the sale).
        public static void CompleteNextPurchase(DateTime? purchaseDateUtc = null)
        {
            _sellNext = true;
            _saleDateUtc = purchaseDateUtc;
        }

        // Back to the start state: default prices, nothing to sell.
        public static void Reset()
        {
            Prices.Clear();
            DefaultPrice = "$2.99";
            _sellNext = false;
            _saleDateUtc = null;
            _owned.Clear();
        }

        // Unity IAP waits while offline; an empty catalogue fails.
        internal static void Connect(IStoreListener listener, List<ProductDefinition> definitions)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Later.Run(() => Connect(listener, definitions));
                return;
            }
            if (definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            List<Product> products = definitions.ConvertAll(d =>
            {
                string price;
                return new Product(d, new ProductMetadata(Prices.TryGetValue(d.id, out price) ? price : DefaultPrice));
            });
            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
            listener.OnInitialized(controller, controller);
        }

        internal static void Answer(IStoreListener listener, Product product)
        {
            if (!_sellNext)
            {
                Console.WriteLine("[store] purchase of " + product.definition.id + ": not paid (user cancelled)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            _sellNext = false;
            DateTime date = _saleDateUtc ?? DateTime.UtcNow;
            string orderId = "SI." + Guid.NewGuid().ToString("N").Substring(0, 20);
            product.receipt = MakeReceipt(product.definition.storeSpecificId, orderId, date);
            product.transactionID = orderId;
            if (product.definition.type == ProductType.NonConsumable)
            {
                _owned[product.definition.id] = product.receipt;
            }
            PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            Console.WriteLine("[store] purchase of " + product.definition.id + ": paid, " + orderId + ", " + result);
        }

        // Offline the restore fails; otherwise the account's non-consumables are processed again with their first receipts.
        internal static void Restore(IStoreListener listener, ProductCollection products, Action<bool> callback)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(false);
                return;
            }
            foreach (KeyValuePair<string, string> owned in _owned)
            {
                Product product = products.WithID(owned.Key);
                if (product != null)
                {
                    product.receipt = owned.Value;
                    product.transactionID = (string)JObject.Parse(owned.Value)["TransactionID"];
                    Console.WriteLine("[store] restored " + owned.Key + ": " + listener.ProcessPurchase(new PurchaseEventArgs(product)));
                }
            }
            callback(true);
        }

        // Unity IAP's receipt: {"Store","TransactionID","Payload"}; the payload holds the purchase JSON and its HMAC-SHA256 signature.
        private static string MakeReceipt(string productId, string orderId, DateTime dateUtc)
        {
            bool google = Application.platform == RuntimePlatform.Android;
            string purchase = new JObject
            {
                { "orderId", orderId },
                { "packageName", Application.identifier },
                { "productId", productId },
                { "purchaseTime", new DateTimeOffset(DateTime.SpecifyKind(dateUtc, DateTimeKind.Utc)).ToUnixTimeMilliseconds() },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            }.ToString(Newtonsoft.Json.Formatting.None);
            JObject payload = new JObject { { "json", purchase }, { "signature", Sign(google ? GooglePlayKey : AppleKey, purchase) } };
            return new JObject
            {
                { "Store", google ? "GooglePlay" : "AppleAppStore" },
                { "TransactionID", orderId },
                { "Payload", payload.ToString(Newtonsoft.Json.Formatting.None) }
            }.ToString(Newtonsoft.Json.Formatting.None);
        }

        internal static string Sign(byte[] key, string data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }
    }
}
