// Stand-in for the game's server: the present box (listing and taking presents into the account) and recovering stamina with a stone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Account
	{
		public List<Present> presents = new List<Present>();
		public int nextPresentId = 1;
	}

	/// <summary>A present waiting in the box: one kind of thing (category as the client's PresentData.DataCategory), which one and how many.</summary>
	public sealed class Present
	{
		public int id;
		public int category;
		public int itemId;
		public int count;
	}

	public static class PresentApi
	{
		public const int NoPresent = 140001;
		public const int OverflowCardBox = 140004;
		public const int NotEnoughPayStone = 272001;
		public const int StaminaMax = 272002;

		public const int Card = 0, PaidPoint = 1, FreePoint = 2, Money = 3, FriendPoint = 5, TradePoint = 8;

		/// <summary>Puts a present in the account's box.</summary>
		public static void Give(Account a, int category, int itemId, int count)
		{
			a.presents.Add(new Present { id = a.nextPresentId++, category = category, itemId = itemId, count = count });
		}

		[Api("GetPresentBoxData")]
		static Reply GetPresentBoxData(Request r)
		{
			return Reply.Ok(r.Account.presents.Select(p => new Dictionary<string, object> {
				{ "index", p.id.ToString() },
				{ "present", new[] { new Dictionary<string, object> { { "category", p.category }, { "itemId", p.itemId }, { "count", p.count } } } },
			}).ToArray());
		}

		/// <summary>
		/// Takes the presents named (present_ids joined with "*", or present_id) into the account.
		/// Cards that would overflow the card box stay in the box.
		/// </summary>
		[Api("GetPresent")]
		static Reply GetPresent(Request r)
		{
			Account a = r.Account;
			string ids = r.Str("present_ids") ?? r.Str("present_id") ?? "";
			var wanted = new HashSet<int>(ids.Split('*').Select(s => int.TryParse(s, out int v) ? v : 0));
			List<Present> found = a.presents.Where(p => wanted.Contains(p.id)).ToList();
			if (found.Count == 0)
			{
				return Reply.Status(NoPresent);
			}
			bool overflow = false;
			foreach (Present p in found)
			{
				if (p.category == Card && a.cards.Count + p.count > a.maxInventory)
				{
					overflow = true;
					continue;
				}
				switch (p.category)
				{
				case Card:
					for (int i = 0; i < p.count; i++) a.GiveCard(MonsterMasters.Of(r.Server), p.itemId.ToString());
					break;
				case PaidPoint: a.paidPoint += p.count; break;
				case FreePoint: a.freePoint += p.count; break;
				case Money: a.money += p.count; break;
				case FriendPoint: a.friendPoint += p.count; break;
				case TradePoint: a.tradePoint += p.count; break;
				}
				a.presents.Remove(p);
			}
			return overflow ? Reply.Status(OverflowCardBox) : Reply.Ok();
		}

		/// <summary>One stone (free ones first) fills the stamina.</summary>
		[Api("RecoveryEnergy")]
		static Reply RecoveryEnergy(Request r)
		{
			Account a = r.Account;
			if (a.stamina >= a.maxStamina)
			{
				return Reply.Status(StaminaMax);
			}
			if (a.paidPoint + a.freePoint < 1)
			{
				return Reply.Status(NotEnoughPayStone);
			}
			if (a.freePoint > 0) a.freePoint--; else a.paidPoint--;
			a.stamina = a.maxStamina;
			return Reply.Ok(new Dictionary<string, object> { { "stamina", a.stamina } });
		}
	}
}
