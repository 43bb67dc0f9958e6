using UnityEngine;
using Soomla.Store;

/// <summary>
/// The store assets passed to SoomlaStore.Initialize. gameManagerSingleton matches purchases against
/// these goods by reference, and the item ids are the product ids used by the Buy methods.
/// </summary>
public class CafeRacerAssets : IStoreAssets {

	public static PurchasableVirtualItem DOUBLE_CR = new VirtualGood("Double Cash", "2 x Cash Multiplier", "double_cash_id");
	public static PurchasableVirtualItem fortyKGood = new VirtualGood("40.000 Cash", "40.000 Cash", "40k_cash_id");
	public static PurchasableVirtualItem eightyKGood = new VirtualGood("80.000 Cash", "80.000 Cash", "80k_cash_id");
	public static PurchasableVirtualItem threeHunKGood = new VirtualGood("300.000 Cash", "300.000 Cash", "300k_cash_id");
	public static PurchasableVirtualItem sixFiftyKGood = new VirtualGood("650.000 Cash", "650.000 Cash", "650k_cash_id");
}
