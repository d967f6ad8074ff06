/*
 * Plain data holder implementing IReceipt: app, version, bundle, product and user strings, plus
 * the receipt text.
 */
namespace BrataRen.Framework.Verification {
	public class AppStoreReceipt : IReceipt {

		public AppStoreReceipt() {}

		public string appId { get; set; }

		public string appVersion { get; set; }

		public string bundleId { get; set; }

		public string productId { get; set; }

		public string receipt { get; set; }

		public string userId { get; set; }
	}
}
