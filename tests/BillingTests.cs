using System;
using UnityEngine;
using Xunit;

// A purchase from the item shop goes through IABScript, the billing stand-in, the server stand-in's
// receipt check and credit, and the history sync that brings the new count back into SysManager.
[Collection("engine")]
public class BillingTests : IDisposable
{
	public BillingTests() { TestEnv.Fresh(); }

	public void Dispose()
	{
		Billing.Store.TestAnswerPaid(false);
		PlugRig.Offline();
	}

	[Fact]
	public void PaidPurchaseReachesTheItemCount()
	{
		Billing.Store.TestAnswerPaid(true);
		GameObject shop = OpenItemShop();
		BuyHealDrink(shop);
		PlugRig.Wait(() => SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__) == 1);
		Assert.Equal(Localization.Get("FINISH_BUY").Replace("#", "Minuman Pemulih"), Label(shop, "Panel/bg/Finished/str"));
		Assert.Empty(Billing.Store.GetPending());
		Assert.Null(EngineLoop.LastException);
	}

	// The item list as ShopMode opens it, once it has synced and shows the icons.
	static GameObject OpenItemShop()
	{
		PlugRig.StartSys(true);
		GameObject shop = PlugRig.Open("Menu/Prefabs/ShopContentsPrefab");
		shop.GetComponent<ShopContents>().SetShopDispData(ShopMode.eKind.KIND_ITEM, ShopMode.eDISP.DISP_LIST,
			ShopMode.eSHOPITEMKIND.RECOVERY__ | ShopMode.eSHOPITEMKIND.DOPING____ | ShopMode.eSHOPITEMKIND.AREAUNLOCK | ShopMode.eSHOPITEMKIND.ETC_______);
		PlugRig.Wait(() => Ready(shop, "Panel/bg/List"));
		return shop;
	}

	// Taps the Heal Drink icon, Buy, and yes to the first-purchase question.
	static void BuyHealDrink(GameObject shop)
	{
		ShopContents sc = shop.GetComponent<ShopContents>();
		shop.transform.Find("Panel/bg/List/ScrollView/Grid/3").GetComponent<UIEventTrigger>().OnClick();
		PlugRig.Wait(() => Ready(shop, "Panel/bg/One"));
		sc.PressBuyButton(shop.transform.Find("Panel/bg/One/btn_buy").gameObject);
		PlugRig.Wait(() => Ready(shop, "Panel/bg/Question"));
		sc.PressYesNoButton(shop.transform.Find("Panel/bg/Question/yes").gameObject);
		PlugRig.Wait(() => shop.transform.Find("Panel/bg/Finished").gameObject.activeSelf);
	}

	static bool Ready(GameObject shop, string panel)
	{
		return shop.transform.Find(panel).gameObject.activeSelf && !shop.transform.Find("Panel/hit_ban").gameObject.activeSelf
			&& shop.transform.Find("Panel/bg/close").GetComponent<UISprite>().enabled;
	}

	static string Label(GameObject shop, string path)
	{
		return shop.transform.Find(path).GetComponent<UILabel>().text;
	}
}
