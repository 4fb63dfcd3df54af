// Stand-in for Plugin.InAppBilling, which is not served. The store answers unpaid: no purchase and
// no owned items, unless a test's own call to SetBought has put a product in it as bought.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public enum ItemType { InAppPurchase }

    public enum PurchaseState { Purchased }

    public enum PurchaseError { AlreadyOwned }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }
        public string PurchaseToken { get; set; }
        public PurchaseState State { get; set; }
        public bool IsAcknowledged { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public PurchaseError PurchaseError { get; set; }
    }

    public class CrossInAppBilling
    {
        // The host or a test may put a fresh store in place.
        public static CrossInAppBilling Current { get; set; } = new CrossInAppBilling();

        readonly List<InAppBillingPurchase> _bought = new List<InAppBillingPurchase>();

        /// <summary>Puts a product in the store as bought; only a test calls this.</summary>
        public void SetBought(string productId)
        {
            _bought.Add(new InAppBillingPurchase { ProductId = productId, PurchaseToken = Guid.NewGuid().ToString(), State = PurchaseState.Purchased });
        }

        public Task<bool> ConnectAsync(bool enablePendingPurchases) => Task.FromResult(true);

        public Task DisconnectAsync() => Task.CompletedTask;

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(_bought.ToList().AsEnumerable());

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType) => Task.FromResult(_bought.Find(x => x.ProductId == productId));

        public Task<bool> AcknowledgePurchaseAsync(string purchaseToken)
        {
            var purchase = _bought.Find(x => x.PurchaseToken == purchaseToken);
            if (purchase != null)
                purchase.IsAcknowledged = true;
            return Task.FromResult(purchase != null);
        }
    }
}
