/*
 * Wraps Unity IAP in a lazily created singleton that is also the store listener. Init builds the
 * configuration from the default product catalog and starts asynchronous initialization. The store
 * then calls OnInitialized or OnInitializeFailed, and only after OnInitialized do Purchase,
 * GetProduct and RestorePurchase act. Purchase results come back through ProcessPurchase or
 * OnPurchaseFailed, which report to the game through the onProcessPurchase, onUpdate and onLog
 * delegates.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
namespace ELROREL.Core.Helper
{
	public class PurchaseHelper : IStoreListener
	{
		private static PurchaseHelper _Instance;
		/// <summary>
		/// Invoked after initialization succeeds and after every processed purchase.
		/// </summary>
		public Action onUpdate;
		public Action<PurchaseEventArgs> onProcessPurchase;
		/// <summary>
		/// Receives the user-facing error and failure messages; when no handler is set, they are
		/// discarded.
		/// </summary>
		public Action<string> onLog;
		private ProductCatalog _catalog;
		private IStoreController _storeController;
		private IExtensionProvider _extensionProvider;
		public static PurchaseHelper Instance
		{
			get
			{
				if (PurchaseHelper._Instance == null)
				{
					PurchaseHelper._Instance = new PurchaseHelper();
				}
				return PurchaseHelper._Instance;
			}
		}
		private PurchaseHelper()
		{
		}
		private void log(string content)
		{
			if (this.onLog != null)
			{
				this.onLog(content);
			}
		}
		public void Init()
		{
			// This guard holds only once OnInitialized has run, so a second Init before the store
			// answers starts initialization again.
			if (this.IsInitialized())
			{
				return;
			}
			this._catalog = ProductCatalog.LoadDefaultCatalog();
			StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
			// Sets how the fake store presents purchase dialogs; this affects only runs that use
			// the fake store.
			standardPurchasingModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(standardPurchasingModule, new IPurchasingModule[0]);
			IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, this._catalog);
			UnityPurchasing.Initialize(this, builder);
		}
		/// <summary>
		/// Checks the loaded catalog, not the store's product list, so it works before
		/// initialization finishes. It returns false before Init.
		/// </summary>
		public bool IsCatalogContains(string productID)
		{
			if (this._catalog != null)
			{
				foreach (ProductCatalogItem current in this._catalog.allProducts)
				{
					if (current.id == productID)
					{
						return true;
					}
				}
			}
			return false;
		}
		public Product GetProduct(string productID)
		{
			if (!string.IsNullOrEmpty(productID) && this._storeController != null && this._storeController.products != null)
			{
				return this._storeController.products.WithID(productID);
			}
			return null;
		}
		public void Purchase(string productID)
		{
			if (this._storeController != null)
			{
				// An unknown ID or an uninitialized store is reported through onLog instead of
				// starting a purchase.
				if (this.IsCatalogContains(productID))
				{
					this._storeController.InitiatePurchase(productID);
				}
				else
				{
					this.log("错误：该商品不存在！");
				}
			}
			else
			{
				this.log("错误：交易系统未初始化成功！");
			}
		}
		public void RestorePurchase()
		{
			if (this._extensionProvider == null)
			{
				return;
			}
			// Restoring runs only on iOS and macOS players. Elsewhere, and before initialization,
			// this returns without a message. Only a failed restore is reported here.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				IAppleExtensions extension = this._extensionProvider.GetExtension<IAppleExtensions>();
				if (extension != null)
				{
					extension.RestoreTransactions(delegate (bool result)
					{
						if (!result)
						{
							this.log("恢复失败，请检查设备或账号！");
						}
					});
				}
			}
		}
		public bool IsInitialized()
		{
			return this._storeController != null && this._extensionProvider != null;
		}
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("[PurchaseHelper]:OnInitialized");
			this._storeController = controller;
			this._extensionProvider = extensions;
			if (this.onUpdate != null)
			{
				this.onUpdate();
			}
		}
		public void OnInitializeFailed(InitializationFailureReason reason)
		{
			Debug.Log("[PurchaseHelper]:OnInitializeFailed Reason:" + reason);
		}
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			Debug.Log("[PurchaseHelper]:ProcessPurchase " + args.purchasedProduct.definition.id);
			if (this.onProcessPurchase != null)
			{
				this.onProcessPurchase(args);
			}
			if (this.onUpdate != null)
			{
				this.onUpdate();
			}
			// Complete tells the store the purchase is finished as soon as the handlers return, so
			// onProcessPurchase must grant the product before returning.
			return PurchaseProcessingResult.Complete;
		}
		public void OnPurchaseFailed(Product p, PurchaseFailureReason reason)
		{
			Debug.Log("[PurchaseHelper]:OnPurchaseFailed Reason:" + reason);
			string text = string.Empty;
			// Each listed failure reason maps to a short message for onLog; any reason not listed
			// leaves the suffix empty.
			switch (reason)
			{
			case PurchaseFailureReason.DuplicateTransaction:
				text = "重复购买！";
				break;
			case PurchaseFailureReason.ExistingPurchasePending:
				text = "交易处理中！";
				break;
			case PurchaseFailureReason.PaymentDeclined:
				text = "付款问题！";
				break;
			case PurchaseFailureReason.ProductUnavailable:
				text = "无效商品！";
				break;
			case PurchaseFailureReason.PurchasingUnavailable:
				text = "交易系统无效！";
				break;
			case PurchaseFailureReason.SignatureInvalid:
				text = "无效验证！";
				break;
			case PurchaseFailureReason.Unknown:
				text = "未知原因！";
				break;
			case PurchaseFailureReason.UserCancelled:
				text = "您取消了交易！";
				break;
			}
			this.log("购买失败："+text);
		}
	}
}
