using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The card rules (jobs map monster.md, section R) as the game computes them (UtilityGame), over
	/// the card masters of StreamingAssets loaded into the game's own loaders.
	/// </summary>
	public class MonsterRuleTests
	{
		static bool s_Loaded;

		public MonsterRuleTests()
		{
			if (s_Loaded)
			{
				return;
			}
			Load<LoadJsons_MstMonster, MstMonster>();
			Load<LoadJsons_MstBuildUp, MstBuildUp>();
			Load<LoadJsons_MstExpTable, MstExpTable>();
			Load<LoadJsons_MstGrowCoef, MstGrowCoef>();
			Load<LoadJsons_MstLevelLimit, MstLevelLimit>();
			Load<LoadJsons_MstLimitBreakMaterial, MstLimitBreakMaterial>();
			s_Loaded = true;
		}

		/// <summary>A master loader filled with its Json/LoadJsons_&lt;Row&gt;.txt rows, as the file loader hands them over.</summary>
		static void Load<TLoader, TRow>() where TLoader : ILoadJsonUserDefault<TRow> where TRow : class
		{
			string path = Path.Combine(Player.Boot.FindRoot(), "StreamingAssets", "Json", "LoadJsons_" + typeof(TRow).Name + ".txt");
			new GameObject(typeof(TRow).Name).AddComponent<TLoader>().setParams(JsonMapper.ToObject<TRow[]>(File.ReadAllText(path)));
		}

		[Fact]
		public void LevelCapFollowsBreaksUpToTheRarity()
		{
			Assert.Equal(20, UtilityGame.CalcMaxLv("3", 0));
			Assert.Equal(40, UtilityGame.CalcMaxLv("3", 2));
			// Rare 1 (card 1): breaks past the first do not raise the cap.
			Assert.Equal(30, UtilityGame.CalcMaxLv("1", 5));
			// Not a character card (the training card): the master's fixed cap.
			Assert.Equal(1, UtilityGame.CalcMaxLv("7", 3));
			// A missing master row.
			Assert.Equal(0, UtilityGame.CalcMaxLv("999", 0));
		}

		[Fact]
		public void StatsGrowByTheCoefficientTable()
		{
			// Level 1 is the minimum; level 20 (normal growth, coefficient 10000) the first maximum.
			Assert.Equal(400, UtilityGame.CalcHp(1, 400, 1200, 2000, 1, 2, 0));
			Assert.Equal(1200, UtilityGame.CalcHp(20, 400, 1200, 2000, 1, 2, 0));
			// Past level 20 after a break: from the first maximum towards the second (level 21 of 30: 10%).
			Assert.Equal(1280, UtilityGame.CalcHp(21, 400, 1200, 2000, 1, 2, 1));
			// A level with no coefficient row throws rather than giving 0.
			Assert.Throws<KeyNotFoundException>(() => UtilityGame.CalcHp(150, 400, 1200, 2000, 1, 2, 1));
		}

		[Fact]
		public void ExperienceGivesTheLevel()
		{
			// Rare 1 needs 20 for level 2, 60 for 3, 120 for 4.
			Assert.Equal(1, UtilityGame.CalcLvFromTotalExp(1, 0));
			Assert.Equal(3, UtilityGame.CalcLvFromTotalExp(1, 60));
			Assert.Equal(10, UtilityGame.CalcExpFromTotalExp(1, 70));
			Assert.Equal(60, UtilityGame.CalcNextLvExp(1, 3));
			Assert.Equal(60, UtilityGame.CalcNowLvTotalExp(1, 3));
			// Rare 1 ends at level 30 (its column is 0 past it).
			Assert.Equal(30, UtilityGame.CalcLvFromTotalExp(1, 10000000));
			// Rare 6 runs to the last table row (its column is 0 only at level 100), so it ends at level 99.
			Assert.Equal(99, UtilityGame.CalcLvFromTotalExp(6, 100000000));
			Assert.Equal(100000000 - 582120, UtilityGame.CalcExpFromTotalExp(6, 100000000));
			// Missing rows: the level after the last, a level past the table.
			Assert.Equal(0, UtilityGame.CalcNextLvExp(1, 100));
			Assert.Equal(0, UtilityGame.CalcNowLvTotalExp(1, 500));
		}

		[Fact]
		public void StrengtheningGainAndCost()
		{
			// Rare 1 material at level 1: table 50 + its exp_base 50; x1.2 when it has the base's element.
			Assert.Equal(120, UtilityGame.CalcPowerUpExp(1, 1, 50, 1, 1));
			Assert.Equal(100, UtilityGame.CalcPowerUpExp(1, 1, 50, 1, 2));
			// No element (-1) on both sides is no match.
			Assert.Equal(100, UtilityGame.CalcPowerUpExp(1, 1, 50, -1, -1));
			// Rare 3 material at level 5: 150 + 3*10*4 = 270, + 80.
			Assert.Equal(350, UtilityGame.CalcPowerUpExp(3, 5, 80, 3, 1));
			Assert.Equal(1500, UtilityGame.CalcPowerUpPrice(15));
		}

		[Fact]
		public void LimitBreakMaterialsAndBreaks()
		{
			Assert.True(UtilityGame.CheckLimitBreakMaterial("1", "8"));
			Assert.True(UtilityGame.CheckLimitBreakMaterial("3", "3"));
			Assert.False(UtilityGame.CheckLimitBreakMaterial("1", "2"));
			// A base with no material row.
			Assert.False(UtilityGame.CheckLimitBreakMaterial("2", "8"));
			Assert.Equal(3, UtilityGame.GetLimitBreakMax(3));
			Assert.Equal(0, UtilityGame.GetLimitBreakMax(9));
		}

		[Fact]
		public void SalePrice()
		{
			Assert.Equal(130, UtilityGame.CalcSellPrice(3, 100));
			Assert.Equal(110, UtilityGame.CalcSellPrice(1, "1"));
		}
	}
}
