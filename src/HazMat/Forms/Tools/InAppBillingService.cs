/*
 * Drives in-app purchases through Plugin.InAppBilling and records premium status as folders on
 * disk. A premium folder under application data marks activation, and a subfolder named by a
 * product or plan id marks that plan. Restore and BuyProduct each connect, query or purchase, and
 * disconnect in finally, and only then create folders through SystemActivation. IsActivated and
 * IsPlanActivated only test whether those folders exist.
 */
using System;
using Plugin.InAppBilling;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HazMat.Forms.Tools
{
	public class InAppBillingService
	{
		#region Constructors

		string _premiumFolder = "";

		public InAppBillingService()
		{
			var folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			_premiumFolder = Path.Combine(folder, "OSHAPremium");
		}

		#endregion

		#region IN-APP BILLING - MAIN MEATHODS

		public async Task<PurchaseStatus> Restore()
		{
			bool connected = false;
			try
			{
				// A thrown connection failure and a reported one both end as
				// NoConnectionToBilling.
				connected = await CrossInAppBilling.Current.ConnectAsync(true);
			}
			catch
			{
			}

			//couldn't connect
			if (!connected)
			{
				return PurchaseStatus.NoConnectionToBilling;
			}

			//check purchases
			IEnumerable<InAppBillingPurchase> purchases = null;
			try
			{
				// A query failure leaves purchases null, which falls through to PurchaseFailed.
				// The disconnect runs either way.
				purchases = await CrossInAppBilling.Current.GetPurchasesAsync(Plugin.InAppBilling.ItemType.InAppPurchase);
			}
			catch
			{
			}
			finally
			{
				await CrossInAppBilling.Current.DisconnectAsync();
			}

			//items are restored => activate
			if (purchases != null)
			{
				// Stops at the first purchase in the Purchased state and activates it with its
				// product id as the plan, so any later purchased items in the list are not
				// activated.
				foreach (var purchase in purchases)
				{
					//only completed purchases unlock items
					if (purchase == null || purchase.State != PurchaseState.Purchased)
					{
						continue;
					}

					var productId = purchase.ProductId;

					//activate an item
					SystemActivation(activate: true, productId);

					//return
					return PurchaseStatus.Activated;
				}
			}

			return PurchaseStatus.PurchaseFailed;
		}

		/// <summary>
		/// Returns true on a completed purchase, or when the store reports the product as already
		/// owned. Both paths activate without a plan id, so IsPlanActivated stays false for this
		/// product.
		/// </summary>
		public async Task<bool> BuyProduct(string productId)
		{
			var activationResult = false;
			InAppBillingPurchase purchase = null;

			try
			{
				//connected?
				var connected = await CrossInAppBilling.Current.ConnectAsync(true);
				if (connected)
				{
					//try to purchase
					var payload = Guid.NewGuid().ToString();
					purchase = await CrossInAppBilling.Current.PurchaseAsync(productId, Plugin.InAppBilling.ItemType.InAppPurchase);

					// Acknowledges only a completed purchase that is not yet acknowledged, and
					// does so before disconnecting.
					if (purchase != null && purchase.State == PurchaseState.Purchased && !purchase.IsAcknowledged)
					{
						await CrossInAppBilling.Current.AcknowledgePurchaseAsync(purchase.PurchaseToken);
					}
				}
			}
			catch (Plugin.InAppBilling.InAppBillingPurchaseException e)
			{
				if (e.PurchaseError == PurchaseError.AlreadyOwned)
				{
					SystemActivation(activate: true);

					//return  
					activationResult = true;
				}
			}
			catch (Exception ex)
			{
			}
			finally
			{
				//disconnect
				await CrossInAppBilling.Current.DisconnectAsync();
			}

			//purchase success?
			if (purchase != null && purchase.State == PurchaseState.Purchased)
			{
				//activate the app
				SystemActivation(activate: true);

				//return
				activationResult = true;
			}

			return activationResult;
		}

		#endregion

		#region ACTIVATION

		public bool IsActivated()
		{
			var result = Directory.Exists(_premiumFolder);
			return result;
		}

		/// <summary>
		/// Deactivating removes the named plan folder and then the whole premium folder
		/// recursively, which clears every plan, not just the named one.
		/// </summary>
		public void SystemActivation(bool activate, string planId = null)
		{
			//activate
			if (activate)
			{
				//enable premium mode
				if (!Directory.Exists(_premiumFolder))
				{
					Directory.CreateDirectory(_premiumFolder);
				}

				//was activated from plan?
				if (!string.IsNullOrEmpty(planId))
				{
					var folderPath = Path.Combine(_premiumFolder, planId);
					if (!Directory.Exists(folderPath))
					{
						Directory.CreateDirectory(folderPath);
					}
				}
			}
			//deactivate
			else
			{
				//exists plan activation?
				if (!string.IsNullOrEmpty(planId))
				{
					var folderPath = Path.Combine(_premiumFolder, planId);

					if (Directory.Exists(folderPath))
					{
						Directory.Delete(folderPath, recursive: true);
					}
				}

				//exists premium folder?
				if (Directory.Exists(_premiumFolder))
				{
					Directory.Delete(_premiumFolder, recursive: true);
				}
			}
		}

		public bool IsPlanActivated(string planId)
		{
			// A null or empty id counts as not activated.
			if (string.IsNullOrEmpty(planId))
			{
				return false;
			}

			var folderPath = Path.Combine(_premiumFolder, planId);
			return Directory.Exists(folderPath);
		}

		#endregion
	}
}
