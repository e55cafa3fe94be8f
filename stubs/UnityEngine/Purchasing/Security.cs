// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation and the generated tangles): checks the stand-in store's signature and the app id.
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        internal GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate, string purchaseToken)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
            this.purchaseToken = purchaseToken;
        }

        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
        public string purchaseToken { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        internal AppleInAppPurchaseReceipt(string productID, string transactionID, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
        }

        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class InvalidSignatureException : IAPSecurityException
    {
        public InvalidSignatureException() : base("Receipt signature is invalid")
        {
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return (byte[])StandIn.Store.GooglePlayKey.Clone();
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return (byte[])StandIn.Store.AppleKey.Clone();
        }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] _googleKey;
        private readonly byte[] _appleKey;
        private readonly string _appId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _googleKey = googlePublicKey;
            _appleKey = appleRootCert;
            _appId = appBundleId;
        }

        // Throws InvalidSignatureException for a forged receipt, IAPSecurityException for another app's or an unreadable one.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            JObject receipt, payload, purchase;
            string json, signature;
            try
            {
                receipt = JObject.Parse(unityIAPReceipt);
                payload = JObject.Parse((string)receipt["Payload"]);
                json = (string)payload["json"];
                signature = (string)payload["signature"];
                purchase = JObject.Parse(json);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException || e is InvalidCastException || e is NullReferenceException)
            {
                throw new IAPSecurityException("Receipt is not readable: " + e.Message);
            }
            string store = (string)receipt["Store"];
            bool google = store == "GooglePlay";
            if (!google && store != "AppleAppStore")
            {
                throw new IAPSecurityException("Store not supported: " + store);
            }
            // The signature here is an HMAC-SHA256 of the purchase JSON keyed with the given key
            // bytes and compared in constant time; Unity instead checks an RSA signature with the
            // Google public key and, for Apple, the receipt's certificate chain against the root
            // certificate.
            byte[] expected = Encoding.UTF8.GetBytes(StandIn.Store.Sign(google ? _googleKey : _appleKey, json));
            if (signature == null || !CryptographicOperations.FixedTimeEquals(expected, Encoding.UTF8.GetBytes(signature)))
            {
                throw new InvalidSignatureException();
            }
            if ((string)purchase["packageName"] != _appId)
            {
                throw new IAPSecurityException("Receipt is for another app: " + (string)purchase["packageName"]);
            }
            string productId = (string)purchase["productId"];
            string orderId = (string)purchase["orderId"];
            DateTime date = DateTimeOffset.FromUnixTimeMilliseconds((long)purchase["purchaseTime"]).UtcDateTime;
            IPurchaseReceipt result = google
                ? new GooglePlayReceipt(productId, orderId, date, (string)purchase["purchaseToken"])
                : (IPurchaseReceipt)new AppleInAppPurchaseReceipt(productId, orderId, date);
            // Always exactly one receipt; Unity's Apple validation returns one entry for each
            // in-app purchase held in the app receipt.
            return new[] { result };
        }
    }
}
