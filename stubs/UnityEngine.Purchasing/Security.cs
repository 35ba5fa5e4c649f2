// Stand-in for Unity IAP receipt validation: without store keys no receipt can be validated, so Validate always throws.
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState { }

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public GooglePurchaseState purchaseState { get; }
		public string purchaseToken { get; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; }
		public DateTime purchaseDate { get; }
		public string transactionID { get; }
		public string originalTransactionIdentifier { get; }
		public DateTime subscriptionExpirationDate { get; }
		public DateTime cancellationDate { get; }
		public int quantity { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public class CrossPlatformValidator
	{
		/// <summary>
		/// All three arguments are ignored; Unity IAP uses the Google key and the Apple root
		/// certificate to check receipts.
		/// </summary>
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt) => throw new IAPSecurityException("Cannot validate receipt");
	}
}
