using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The battle: a quest won with typed aims up to its result; then the rules the battle computes itself.</summary>
	public class BattleTests
	{
		/// <summary>Screen points of the team's medals and the enemies on the field, as the screen shows them.</summary>
		internal static Dictionary<string, (int x, int y)> OnField(string screen, string what)
		{
			return Regex.Matches(screen, @"/(" + what + @"\d+)(/medal_00)?  \(tap\) at (-?\d+),(-?\d+)")
				.ToDictionary(m => m.Groups[1].Value, m => (int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value)));
		}

		static long Side((int x, int y) a, (int x, int y) b, (int x, int y) p)
		{
			return (long)(b.x - a.x) * (p.y - a.y) - (long)(b.y - a.y) * (p.x - a.x);
		}

		static double Gap((int x, int y) a, (int x, int y) b, (int x, int y) p)
		{
			double dx = b.x - a.x, dy = b.y - a.y;
			double t = Math.Max(0, Math.Min(1, ((p.x - a.x) * dx + (p.y - a.y) * dy) / (dx * dx + dy * dy)));
			return Math.Sqrt(Math.Pow(a.x + t * dx - p.x, 2) + Math.Pow(a.y + t * dy - p.y, 2));
		}

		/// <summary>
		/// The aim a player would draw: from one medal round two others and back, with no other medal under the finger on the way,
		/// enclosing an enemy as deep inside as it can; when no three medals enclose one, a triangle all the same (the miss sends
		/// those medals out and others in). Null with no enemy on the field.
		/// </summary>
		internal static string Aim(string screen)
		{
			var team = OnField(screen, "Player");
			var enemies = OnField(screen, "Enemy").Values.ToList();
			string aim = null, miss = null;
			double room = -1;
			foreach (var a in team)
				foreach (var b in team)
					foreach (var c in team)
					{
						var corners = new[] { a.Value, b.Value, c.Value, a.Value };
						if (a.Key == b.Key || b.Key == c.Key || a.Key == c.Key || Side(a.Value, b.Value, c.Value) == 0) continue;
						if (team.Where(o => o.Key != a.Key && o.Key != b.Key && o.Key != c.Key)
							.Any(o => Enumerable.Range(0, 3).Any(i => Gap(corners[i], corners[i + 1], o.Value) < 70))) continue;
						string drag = string.Format("drag {0}/medal_00 {1} {2} {3} {4} {5} {6}", a.Key,
							b.Value.x - a.Value.x, b.Value.y - a.Value.y, c.Value.x - b.Value.x, c.Value.y - b.Value.y, a.Value.x - c.Value.x, a.Value.y - c.Value.y);
						miss = miss ?? drag;
						foreach (var enemy in enemies)
						{
							long s1 = Side(a.Value, b.Value, enemy), s2 = Side(b.Value, c.Value, enemy), s3 = Side(c.Value, a.Value, enemy);
							double inside = Enumerable.Range(0, 3).Min(i => Gap(corners[i], corners[i + 1], enemy));
							if ((s1 > 0 && s2 > 0 && s3 > 0 || s1 < 0 && s2 < 0 && s3 < 0) && inside > room)
							{
								room = inside;
								aim = drag;
							}
						}
					}
			return aim ?? (enemies.Count > 0 ? miss : null);
		}

		/// <summary>
		/// Runs the battle until it asks for an aim (its last step logged is the main step ゲームプレイ, with an enemy on the field;
		/// enemies walk in at their own random pace) and returns the aim to draw; null when none is asked within the game seconds.
		/// </summary>
		internal static string NextAim(GameProcess game, int seconds = 30)
		{
			for (int i = 0; i < seconds; i++, game.Do("wait 1"))
			{
				string log = game.Log;
				int last = log.LastIndexOf(" step: ", StringComparison.Ordinal);
				string aim = last >= 0 && log.Substring(last).StartsWith(" step: ゲームプレイ", StringComparison.Ordinal) ? Aim(game.Show()) : null;
				if (aim != null)
				{
					return aim;
				}
			}
			return null;
		}

		/// <summary>
		/// Quest 1-1-1 won with typed aims: the result shows the score the battle computed (as the server recorded it), its rank, and
		/// the money and experience the server granted (a level-up, a dropped card); then the lobby shows the new level and money.
		/// The helper is a friend already, so no friend request is offered. The lobby comes back at the quest list, and its footer
		/// opens each screen.
		/// </summary>
		[Fact]
		public void QuestWonWithTypedAimsReachesItsResult()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameServer.Account player = game.Server.Store.Accounts.Single(a => a.tutorial_state), helper = GameProcess.Helper(game.Server);
				player.friends.Add(helper.gameuser_id);
				helper.friends.Add(player.gameuser_id);
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap spot_01/spot", "tap :item.001", "tap :item.000", "tap btn_ok", "wait 4", "tap touch_area", "tap touch_area", "tap touch_area", "wait 8" })
				{
					game.Do(command);
				}
				Assert.NotNull(player.quest);
				int money = player.money;

				for (int turn = 0; turn < 20 && player.quest != null; turn++)
				{
					string aim = Aim(game.Show());
					if (aim != null)
					{
						game.Do(aim);
					}
					game.Do("wait 5");
				}

				GameServer.QuestRecord record = player.Record("1", "1", "1", false);
				Assert.Equal(1, record.clearCount);
				Assert.True(record.highScore > 0);
				Assert.Equal(money + 500, player.money);
				Assert.Equal(2, player.level);

				string screen = game.WaitFor("quest_levelup/window/level_base/num_level");
				Assert.Contains("coin_base/num_coin  \"500\"", screen);
				Assert.Contains("exp_base/num_exp  \"" + player.exp + "\"", screen);
				Assert.Contains("num_level  \"[ffffff]1→[ff0000]2[-]\"", screen);
				var seen = new System.Text.StringBuilder();
				for (int tap = 0; tap < 15 && !screen.Contains("Lobby/UILayer/header"); tap++)
				{
					game.Do(screen.Contains("GetCard_Normal/btn_ok") ? "tap btn_ok" : screen.Contains("quest_levelup/window/ok_btn") ? "tap UI_layout_quest_levelup/window/ok_btn" : "tap QuestResultDialogController");
					game.Do("wait 2");
					seen.Append(screen = game.Show());
				}
				Assert.Contains("GetCard_Normal/words_base/text_name  \"ミドリ\"", seen.ToString());
				Assert.Contains("text_score/num_score  \"" + record.highScore + "\"", seen.ToString());
				Assert.Contains("rank_big  [rank_big_" + "DCBAS"[record.rank - 1] + "]", seen.ToString());
				Assert.Contains("header/lv_text  \"2\"", screen = game.WaitFor("header/lv_text  \"2\"", 5));
				Assert.Contains("header/point_text  \"" + player.money + "\"", screen);
				// The quest start's reservation brings the lobby back to the spot's quest list, the next quest now open.
				screen = game.WaitFor(":item.002/quest_name", 10);
				Assert.Contains("footer_button_03  toggle=on", screen);
				Assert.Contains(":item.001/state_clear  [icon_clear]", screen);
				Assert.Contains(":item.002/quest_name  \"森の奥\"", screen);
				LobbyTests.FooterOpensEachScreen(game);
			}
		}

		/// <summary>
		/// Quest 1-2-1 lost: the lake's master strikes the whole team down after each aim, and the failed battle offers a continue.
		/// The one gem continues (the server spends it, the team plays on); with no gem left the continue is refused with the
		/// purchase offer; the player retires to the lobby, which shows the stamina the quest spent.
		/// </summary>
		[Fact]
		public void QuestLostContinuesWithAGemThenRetiresToTheLobby()
		{
			using (var game = GameProcess.StartInLobby(null, a => { a.Record("1", "1", "1", true).clearCount = 1; a.Record("1", "1", "2", true).clearCount = 1; a.freePoint = 1; }))
			{
				GameServer.Account player = game.Server.Store.Accounts.Single(a => a.tutorial_state);
				GameProcess.Helper(game.Server);
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap spot_02/spot", "tap :item.003", "tap :item.000", "tap btn_ok" })
				{
					game.Do(command);
				}
				game.Do(NextAim(game));
				Assert.Equal(12, player.stamina);
				Assert.Contains("continue_window/jem_num  \"1\"", game.WaitFor("continue_window/continue_btn"));

				game.Do("tap continue_btn");
				Assert.Equal(0, player.freePoint);
				Assert.Equal(1, player.quest.continues);
				game.Do(NextAim(game));
				Assert.Contains("continue_window/jem_num  \"0\"", game.WaitFor("continue_window/continue_btn"));

				game.Do("tap continue_btn");
				Assert.Contains("dialog_message_title  \"ジェム不足\"", game.Show());
				Assert.Equal(1, player.quest.continues);
				game.Do("tap no");
				game.Do("tap retire_btn");
				Assert.Contains("dialog_message_text  \"クエストをリタイアしますか？\"", game.Show());
				game.Do("tap yes");
				Assert.Contains("header/lp_num_text  \"12 / 20\"", game.WaitFor("Lobby/UILayer/header", 10));
			}
		}

		/// <summary>
		/// The battle menu in quest 1-1-1: the team's twelve cards (the story character marked), the enemy tab; a retire
		/// declined goes back to the menu and the battle takes aims again; a retire confirmed leads to the lobby, back at the
		/// quest list, whose footer opens each screen.
		/// </summary>
		[Fact]
		public void BattleMenuShowsTheTeamAndRetiresToTheLobby()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.Helper(game.Server);
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap spot_01/spot", "tap :item.001", "tap :item.000", "tap btn_ok", "wait 4", "tap touch_area", "tap touch_area", "tap touch_area" })
				{
					game.Do(command);
				}
				// The menu opens only while the battle waits for an aim.
				Func<string> menu = () =>
				{
					string screen = game.Show();
					for (int i = 0; i < 15 && !screen.Contains("UI_layout_HUD_menu/retire_btn"); i++)
					{
						game.Do("wait 1");
						game.Do("tap menu_btn");
						screen = game.Show();
					}
					return screen;
				};
				string shown = menu();
				Assert.Equal(12, Regex.Matches(shown, @"grid/item_\d\d/chara/Label_name  ").Count);
				Assert.Contains("chara/Label_usertype  \"ストーリー\"", shown);
				game.Do("tap tab_enemy");
				Assert.Contains("grid/item_00/enemy/Label_name_enemy  \"ハグレスライム\"", game.Show());

				game.Do("tap retire_btn");
				Assert.Contains("dialog_message_text  \"クエストをリタイアしますか？\"", game.Show());
				game.Do("tap no");
				game.Do("tap close_btn");
				game.Do(NextAim(game));
				Assert.Contains("main step: プレイヤー攻撃 開始", game.Log);

				menu();
				game.Do("tap retire_btn");
				game.Do("tap yes");
				// The quest start's reservation brings the lobby back to the quest list of the spot it was chosen from.
				string lobby = game.WaitFor("Lobby_DungeonSubMenu/UI_layout_quest_sub/title", 10);
				Assert.Contains("header/lp_num_text  \"15 / 20\"", lobby);
				Assert.Contains("footer_button_03  toggle=on", lobby);
				Assert.Contains("Lobby_DungeonSubMenu/UI_layout_quest_sub/title  \"はじまりの森\"", lobby);
				LobbyTests.FooterOpensEachScreen(game);
			}
		}

		/// <summary>The pause button in quest 1-1-1 shows the pause panel, and an aim drawn then is not played; after resuming it is.</summary>
		[Fact]
		public void PausedBattleTakesNoAimUntilResumed()
		{
			using (var game = GameProcess.StartInLobby())
			{
				GameProcess.Helper(game.Server);
				foreach (string command in new[] { "tap footer_button_03", "wait 2", "tap spot_01/spot", "tap :item.001", "tap :item.000", "tap btn_ok", "wait 4", "tap touch_area", "tap touch_area", "tap touch_area" })
				{
					game.Do(command);
				}
				string aim = NextAim(game);

				game.Do("tap pause_btn");
				Assert.Contains("PausePanelController/resume_btn", game.Show());
				game.Do(aim);
				game.Do("wait 3");
				Assert.DoesNotContain("main step: プレイヤー攻撃 開始", game.Log);

				game.Do("tap resume_btn");
				Assert.DoesNotContain("PausePanelController", game.Show());
				// The enemies walk on once resumed, so the aim is drawn where they stand now; one that misses brings other medals in.
				for (int i = 0; i < 3 && !game.Log.Contains("main step: プレイヤー攻撃 開始"); i++)
				{
					game.Do(NextAim(game));
				}
				Assert.Contains("main step: プレイヤー攻撃 開始", game.Log);
			}
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A battle on an empty scene, as the quest scene's system holder carries it.</summary>
		static BattleSystem Battle()
		{
			PlayerLoop.Reset();
			return new GameObject("QuestSystem").AddComponent<BattleSystem>();
		}

		static AppCharacter Chr(string name, ChrDefine.eElement element, float attack = 100f, float x = 0f, float z = 0f)
		{
			var chr = new GameObject(name).AddComponent<AppCharacter>();
			chr.mElement = element;
			chr.mAttack = attack;
			chr.mCriticalProbability = 0f;
			chr.transform.position = new Vector3(x, 1f, z);
			return chr;
		}

		static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		[Fact]
		public void TriangleBandIsGradedByItsPerimeter()
		{
			BattleSystem battle = Battle();
			// Equilateral triangles of side 5, 6.9, 8.9, 11.2 and 12: perimeters 15, 20.7, 26.7, 33.6, 36.
			Func<float, BattleSystem.eTryAreaRate> band = side => battle.GetTriangleScaleRate(
				Vector3.zero, new Vector3(side, 0f, 0f), new Vector3(side / 2f, 0f, side * 0.8660254f));
			Assert.Equal(BattleSystem.eTryAreaRate.MIN, band(5f));
			Assert.Equal(BattleSystem.eTryAreaRate.MIN_PLUS, band(6.9f));
			Assert.Equal(BattleSystem.eTryAreaRate.BASE, band(8.9f));
			Assert.Equal(BattleSystem.eTryAreaRate.MAX_PLUS, band(11.2f));
			Assert.Equal(BattleSystem.eTryAreaRate.MAX, band(12f));
		}

		[Fact]
		public void ElementsRunSpiritOverSkillOverBodyOverSpirit()
		{
			Battle();
			Assert.Equal(1.5f, Chr("a", ChrDefine.eElement.SPIRIT).GetElementDamageRate(ChrDefine.eElement.SKILL));
			Assert.Equal(1.5f, Chr("b", ChrDefine.eElement.BODY).GetElementDamageRate(ChrDefine.eElement.SPIRIT));
			Assert.Equal(0.8f, Chr("c", ChrDefine.eElement.SKILL).GetElementDamageRate(ChrDefine.eElement.SPIRIT));
			Assert.Equal(1.0f, Chr("d", ChrDefine.eElement.BODY).GetElementDamageRate(ChrDefine.eElement.BODY));
		}

		[Fact]
		public void TriangleDamageTakesBandElementComboCapAndCritical()
		{
			BattleSystem battle = Battle();
			// Perimeter 24 (BASE: each ally's rate 1 + 0.2), 100 attack each.
			AppCharacter a = Chr("a", ChrDefine.eElement.NONE, 100f, 0f, 0f), b = Chr("b", ChrDefine.eElement.NONE, 100f, 8f, 0f), c = Chr("c", ChrDefine.eElement.SPIRIT, 100f, 4f, 6.928203f);
			AppCharacter enemy = Chr("enemy", ChrDefine.eElement.SKILL, 0f, 4f, 2f);
			Func<int> damage = () => (int)Call(battle, "CalcAddDamageEnemy", a, b, c, enemy);

			Assert.Equal(120 + 120 + 180, damage());
			battle.ComboCount = 12;
			Assert.Equal((int)(420 * 1.22f), damage());
			battle.ComboCount = 45;
			Assert.Equal((int)(420 * 1.4f), damage());
			battle.ComboCount = 0;
			c.mFlgCriticalForce = true;
			Assert.Equal((int)(120 + 120 + 180 * 1.25f), damage());
		}

		[Fact]
		public void ScoreLosesTurnsAndDamageTakenAndIsFlooredAtZero()
		{
			BattleSystem battle = Battle();
			battle.gameObject.AddComponent<EnemyControlSystem>().mWaveMax = 1;
			FieldInfo turns = typeof(BattleSystem).GetField("mPlTurnNum", Any), given = typeof(BattleSystem).GetField("mTotalGivenDmg", Any), taken = typeof(BattleSystem).GetField("mTotalRecevDmg", Any);

			turns.SetValue(battle, 2);
			given.SetValue(battle, 1000);
			taken.SetValue(battle, 400);
			Assert.ThrowsAny<Exception>(() => battle.ExecEndQuest());
			Assert.Equal(13000 + 1250 - 300, battle.TotalResult);

			turns.SetValue(battle, 9);
			taken.SetValue(battle, 5000);
			Assert.ThrowsAny<Exception>(() => battle.ExecEndQuest());
			Assert.Equal(0, battle.TotalResult);
		}

		[Fact]
		public void TurnOrderPreviewTicksEveryEnemyAfterEachPlayerTurn()
		{
			BattleSystem battle = Battle();
			var team = new List<BattleSystem.ALIVE_PL_LIST>();
			foreach (string name in new[] { "P1", "P2", "P3" })
			{
				team.Add(new BattleSystem.ALIVE_PL_LIST { Chr = Chr(name, ChrDefine.eElement.NONE) });
			}
			var enemies = new List<BattleSystem.ALIVE_EM_LIST>
			{
				new BattleSystem.ALIVE_EM_LIST { Chr = Chr("E1", ChrDefine.eElement.NONE), AtkCount = 2, AtkCountMax = 2 },
				new BattleSystem.ALIVE_EM_LIST { Chr = Chr("E2", ChrDefine.eElement.NONE), AtkCount = 1, AtkCountMax = 3 },
			};

			Call(battle, "CreateAttackOrderList", team, enemies, 1);
			var order = ((List<AppCharacter>)typeof(BattleSystem).GetField("mAttackOrderList", Any).GetValue(battle)).Select(c => c.name);
			Assert.Equal(new[] { "P2", "E2", "P3", "E1", "P1", "P2" }, order);
		}
	}
}
