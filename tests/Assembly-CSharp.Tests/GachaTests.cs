using Xunit;

namespace Tests
{
	public class GachaTests
	{
		static Gachasetting Setting(string priceType, int price, int dischargeNumber)
		{
			return new Gachasetting { gachaId = 1, PriceType = priceType, Price = price, cost = price, dischargeNumber = dischargeNumber };
		}

		static bool Blocked(Gachasetting setting, int friendPoint, int totalPaidPoint)
		{
			ParameterUserProfile.OwnerProfile = new UserProfile { friendPoint = friendPoint, totalPaidPoint = totalPaidPoint };
			return GachaTopItem.isEnough(setting);
		}

		[Fact]
		public void DrawButtonsCheckPointsAndStones()
		{
			// A single point draw needs its price; a multi draw needs two draws' worth.
			Assert.True(Blocked(Setting("Point", 200, 1), 199, 0));
			Assert.False(Blocked(Setting("Point", 200, 1), 200, 0));
			Assert.True(Blocked(Setting("Point", 2000, 10), 399, 0));
			Assert.False(Blocked(Setting("Point", 2000, 10), 400, 0));
			// A per-draw price of zero blocks, as does a type the buttons don't know.
			Assert.True(Blocked(Setting("Point", 5, 10), 1000, 0));
			Assert.True(Blocked(Setting("Point", 200, 0), 1000, 0));
			Assert.True(Blocked(Setting("Ticket", 1, 1), 1000, 1000));
			// Stones: the whole price against free and paid stones together.
			Assert.True(Blocked(Setting("Stone", 5, 1), 0, 4));
			Assert.False(Blocked(Setting("Stone", 5, 1), 0, 5));
		}
	}
}
