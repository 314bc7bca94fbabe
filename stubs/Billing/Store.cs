// Stand-in for the in-app billing service (Google Play billing) that the game's IABScript drives. It answers UNPAID:
// no purchase goes through, nothing is pending, nothing to restore. Only a test's own call to
// Store.TestAnswerPaid(true) makes purchases go through (kept in memory for this process). Not the real service.
using System.Collections.Generic;

namespace Billing
{
	/// <summary>One paid purchase, with the receipt the game server checks.</summary>
	public class Purchase
	{
		public string ProductId;
		/// <summary>The purchase data, JSON without '&amp;', '=', '+' or spaces.</summary>
		public string Receipt;
		public string Signature;
	}

	public static class Store
	{
		private static bool sPaid = false;
		private static int sOrderNo = 0;
		// Paid and not yet finished (delivered) by the game.
		private static readonly List<Purchase> sPending = new List<Purchase>();
		// Non-consumables bought, offered again by a restore.
		private static readonly List<Purchase> sOwned = new List<Purchase>();

		/// <summary>Test hook: whether the store answers paid from now on.</summary>
		public static void TestAnswerPaid(bool paid)
		{
			sPaid = paid;
		}

		/// <summary>
		/// Asks the player to pay. Unpaid: false. Paid: the purchase, pending until Finish; a
		/// non-consumable is owned from then on.
		/// </summary>
		public static bool Buy(string productId, bool consumable, out Purchase purchase)
		{
			purchase = null;
			if (!sPaid)
			{
				return false;
			}
			if (!consumable && Owns(productId))
			{
				return false;
			}
			sOrderNo++;
			purchase = new Purchase();
			purchase.ProductId = productId;
			purchase.Receipt = "{\"orderId\":\"STANDIN." + sOrderNo.ToString("D4") + "\",\"productId\":\"" + productId
				+ "\",\"purchaseState\":0,\"consumable\":" + (consumable ? "true" : "false") + "}";
			purchase.Signature = "standin";
			sPending.Add(purchase);
			if (!consumable)
			{
				sOwned.Add(purchase);
			}
			return true;
		}

		/// <summary>Purchases paid but not yet finished, e.g. when the game stopped before delivering them.</summary>
		public static List<Purchase> GetPending()
		{
			return new List<Purchase>(sPending);
		}

		/// <summary>Non-consumables owned, for a restore.</summary>
		public static List<Purchase> GetOwned()
		{
			return new List<Purchase>(sOwned);
		}

		/// <summary>The game has delivered the goods: the purchase is no longer pending (a consumable may be bought again).</summary>
		public static void Finish(Purchase purchase)
		{
			sPending.Remove(purchase);
		}

		private static bool Owns(string productId)
		{
			foreach (Purchase p in sOwned)
			{
				if (p.ProductId == productId)
				{
					return true;
				}
			}
			return false;
		}
	}
}
