/*
 * Drives the game in the lobby through GameProcess commands ("tap", "type", "back", "wait"), then
 * checks both the text dump from Show() and the accounts in the server's Store. The multi-player
 * tests start one server and two game processes, so both clients share the same accounts. Named
 * then gives those accounts known nicknames through the server's own API. The later tests build
 * single components straight after PlayerLoop.Reset, and read or set their non-public members
 * through Call and Set, which use reflection. The Show() dump has one line per object, with its
 * path, two spaces, and then its quoted text or state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Friends, missions and the event ranking: the jobs from the program's start, then the rules they rest on.</summary>
	public class FriendsTests
	{
		/// <summary>
		/// These flags let Call and Set reach the non-public instance members of the components
		/// under test.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The n-th player that reached the lobby on this server (the accounts whose tutorial is done), named through the server's own call.</summary>
		static GameServer.Account Named(GameServer.Server server, int n, string nickname)
		{
			// ElementAt throws if fewer than n+1 accounts have finished the tutorial, so each
			// process must reach the lobby before it is named.
			GameServer.Account account = server.Store.Accounts.Where(a => a.tutorial_state).ElementAt(n);
			// The rename goes through server.Handle with the account's session key, as a client
			// request would, rather than by setting the field.
			server.Handle(new Dictionary<string, string> { { "api", "ChangeNickName" }, { "session_key", account.session_key }, { "nickname", nickname } });
			return account;
		}

		[Fact]
		public void FriendRequestSearchedByIdIsAcceptedAndReleasedOnBothSides()
		{
			using (GameServer.Server server = GameProcess.StartServer())
			using (GameProcess a = GameProcess.StartInLobby(server))
			using (GameProcess b = GameProcess.StartInLobby(server))
			{
				GameServer.Account alice = Named(server, 0, "Alice"), bob = Named(server, 1, "Bob");
				a.Do("tap footer_button_06");
				a.Do("tap btn_search");
				// Two searches are refused first: ID "1" must give the no-player-found message,
				// and the searcher's own ID gives the own-ID message. Each message is closed with
				// submit before the next search.
				foreach (var search in new[] { new[] { "1", "該当するプレイヤーが見つかりませんでした。" }, new[] { alice.user_uid, "自分のIDです。" } })
				{
					a.Do("type field_id " + search[0]);
					a.Do("tap FriendSearch/btn_search");
					Assert.Contains(search[1], a.Show());
					a.Do("tap submit");
				}
				a.Do("type field_id " + bob.user_uid);
				a.Do("tap FriendSearch/btn_search");
				Assert.Contains("FriendSearchResult(Clone)/friend_name  \"Bob\"", a.Show());
				a.Do("tap btn_request");
				Assert.Contains("フレンド申請を送りました。", a.Show());
				a.Do("tap submit");

				// The request only shows on the receiving client's notice list, and btn_recognize
				// accepts it.
				b.Do("tap footer_button_06");
				b.Do("tap btn_notice");
				Assert.Contains("FriendNotice/scroll_view/grid/item_0000/friend_name  \"Alice\"", b.Show());
				b.Do("tap btn_recognize");
				b.Do("tap FriendNotice/btn_back");
				b.Do("tap btn_list");
				Assert.Contains("FriendList/scroll_view/grid/item_0000/friend_name  \"Alice\"", b.Show());

				a.Do("tap FriendSearch/btn_back");
				a.Do("tap btn_list");
				Assert.Contains("FriendList/scroll_view/grid/item_0000/friend_name  \"Bob\"", a.Show());
				// Releasing one side must empty both lists. The count label reads "0/20", with 20
				// as the list's cap.
				a.Do("tap btn_release");
				a.Do("tap yes");
				string list = a.Show();
				Assert.DoesNotContain("Bob", list);
				Assert.Contains("FriendList/Label_num  \"0/20\"", list);

				b.Do("tap FriendList/btn_back");
				b.Do("tap btn_list");
				Assert.DoesNotContain("Alice", b.Show());
				// On the server, the friend lists of both accounts are empty after a single
				// release.
				Assert.Empty(alice.friends.Concat(bob.friends));
			}
		}

		[Fact]
		public void MissionListShowsProgressAndAClearedRewardIsTakenOnce()
		{
			using (GameProcess game = GameProcess.StartInLobby())
			{
				game.Do("tap btn_mission");
				string list = game.Show();
				// Mission item 0 is already complete (1/1) and offers btn_release. Item 2 stands
				// at 0/3 and offers none.
				Assert.Contains("item_0000/situation  \"1/1\"", list);
				Assert.Contains("item_0002/situation  \"0/3\"", list);
				Assert.Contains("item_0000/btn_release", list);
				Assert.DoesNotContain("item_0002/btn_release", list);

				game.Do("tap item_0000/btn_release");
				// After the reward is taken, no mission row offers btn_release again, so the
				// reward cannot be taken twice.
				Assert.DoesNotContain("btn_release", game.Show());
				GameServer.Account account = game.Server.Store.Accounts.Single(a => a.tutorial_state);
				// The server records mission 1 as received and adds exactly one present of
				// category 2, count 5.
				Assert.Equal(new[] { 1 }, account.missions_received);
				Assert.Single(account.presents, p => p.category == 2 && p.count == 5);
			}
		}

		[Fact]
		public void RankingTopShowsTheScoreAndRankAndTheListsPutBothPlayersInScoreOrder()
		{
			using (GameServer.Server server = GameProcess.StartServer())
			using (GameProcess a = GameProcess.StartInLobby(server))
			using (GameProcess b = GameProcess.StartInLobby(server))
			{
				GameServer.Account alice = Named(server, 0, "Alice"), bob = Named(server, 1, "Bob");
				// The scores ranking quests gave (EndQuest counts each one so).
				GameServer.RankingApi.AddScore(alice, 2000);
				GameServer.RankingApi.AddScore(bob, 500);
				GameServer.RankingApi.AddScore(bob, 3000);

				OpenRanking(a);
				string top = a.Show();
				Assert.Contains("Your_total_num  \"2000\"", top);
				// A total of 2000 ranks second behind 3500, and a best of 2000 ranks second behind
				// 3000. The reward label shows 1000 left until the 3000 score reward.
				Assert.Contains("total_score_num  \"2\"", top);
				Assert.Contains("Your_high_num  \"2000\"", top);
				Assert.Contains("high_score_num  \"2\"", top);
				Assert.Contains("total_reward_num  \"1000\"", top);

				// The list opens on the player's circle (the player and their friends); Bob is no friend of Alice's.
				a.Do("tap ranking_btn");
				string circle = a.Show();
				Assert.Contains("item_0000/name/Label_name  \"Alice\"", circle);
				Assert.DoesNotContain("Bob", circle);
				a.Do("tap overall_ranking");
				string total = a.Show();
				// [\s\S]* spans line breaks, so the pattern checks the order of the rows inside
				// the whole dump: 3500 first, then 2000.
				Assert.Matches("item_0000/name/Label_name  \"Bob\"[\\s\\S]*item_0000/score/Label_score_num  \"3500\"[\\s\\S]*item_0001/name/Label_name  \"Alice\"[\\s\\S]*item_0001/score/Label_score_num  \"2000\"", total);
				a.Do("tap tab_high");
				// The high-score tab ranks by the best single score, so 3000 comes before 2000.
				Assert.Matches("item_0000/name/Label_name  \"Bob\"[\\s\\S]*item_0000/score/Label_score_num  \"3000\"[\\s\\S]*item_0001/name/Label_name  \"Alice\"", a.Show());
			}
		}

		/// <summary>The home banner that opens the event ranking.</summary>
		static void OpenRanking(GameProcess game)
		{
			// Pages the home banners right at most five times, until a line tagged
			// [banner_ranking] is in the dump.
			for (int i = 0; i < 5 && !game.Show().Contains("[banner_ranking]"); i++)
			{
				game.Do("tap btn_banner_arrow_r");
			}
			// The first space-separated word of the tagged line is that object's path, which is
			// then tapped. If the banner never shows, First throws.
			game.Do("tap " + game.Show().Split('\n').First(l => l.Contains("[banner_ranking]")).Split(' ')[0]);
		}

		[Fact]
		public void InviterIdIsTakenOnceAndCountsOnTheInvitersPage()
		{
			using (GameServer.Server server = GameProcess.StartServer())
			using (GameProcess a = GameProcess.StartInLobby(server))
			using (GameProcess b = GameProcess.StartInLobby(server))
			{
				GameServer.Account alice = Named(server, 0, "Alice"), bob = Named(server, 1, "Bob");
				// The invite screen shows the ID padded to 12 digits; for example, uid "7" becomes
				// "000000000007".
				string aliceId = int.Parse(alice.user_uid).ToString("D12");
				a.Do("tap footer_button_07");
				a.Do("tap btn_friend_invite");
				string invite = a.Show();
				Assert.Contains("Label_my_id_num  \"" + aliceId + "\"", invite);
				Assert.Contains("Label_invite_num  \"0\"", invite);
				a.Do("tap FriendInvite/btn_back");

				b.Do("tap footer_button_07");
				b.Do("tap btn_friend_input");
				// The raw, unpadded uid is typed, and the server still matches it to the inviter.
				b.Do("type field_serial " + alice.user_uid);
				b.Do("tap btn_ok");
				Assert.Contains("招待してくれたプレイヤーのIDを入力しました。", b.Show());
				b.Do("tap submit");
				Assert.Equal(alice.user_uid, bob.invited_by);
				// Exactly one account names this player as its inviter.
				Assert.Equal(1, server.Store.Accounts.Count(c => c.invited_by == alice.user_uid));

				// Entered once: the page comes back locked, showing the inviter, with no send button.
				b.Do("tap FriendInput/btn_back");
				b.Do("tap btn_friend_input");
				string locked = b.Show();
				Assert.Contains("popup_window/Label  \"招待してくれたプレイヤーのIDは入力済みです。\"", locked);
				Assert.Contains("field_serial/Label  \"" + aliceId + "\"", locked);
				Assert.DoesNotContain("btn_ok", locked);

				// The invite page is opened again so that it reloads the count, which is now 1.
				a.Do("tap btn_friend_invite");
				Assert.Contains("Label_invite_num  \"1\"", a.Show());
			}
		}

		[Fact]
		public void RankingRewardsMarkTheScoreRewardsPassedAndListTheTiersOfEachBoard()
		{
			using (GameProcess game = GameProcess.StartInLobby())
			{
				GameServer.RankingApi.AddScore(game.Server.Store.Accounts.Single(a => a.tutorial_state), 3000);
				OpenRanking(game);
				game.Do("tap reward_btn");
				string score = game.Show();
				// Passed once the total reaches the reward's score: 3000 passes 1000 and 3000, not 10000.
				Assert.Contains("item_0000/score/icon_clear", score);
				Assert.Contains("item_0001/score/Label_score_num  \"3000\"", score);
				Assert.Contains("item_0001/score/icon_clear", score);
				Assert.DoesNotContain("item_0002/score/icon_clear", score);

				// Collects the quoted text of every rank-tier label under a "/high/" path, in dump
				// order. Split('"')[1] is the text between the first pair of quotes.
				Func<string> tiers = () => string.Join(" ", game.Show().Split('\n').Where(l => l.Contains("/high/Label_item ")).Select(l => l.Split('"')[1]));
				game.Do("tap tab_high");
				// The high-score board has two tiers, and the total board has three, the last of
				// them open-ended.
				Assert.Equal("1位 2位～", tiers());
				game.Do("tap tab_ranking");
				Assert.Equal("1位 2位～10位 11位～", tiers());
			}
		}

		/// <summary>The ranking top's back goes to the quest screen, which reopens the event quest list it was left for.</summary>
		[Fact]
		public void RankingTopGoesBackToTheEventQuestList()
		{
			using (GameProcess game = GameProcess.StartInLobby())
			{
				OpenRanking(game);
				game.Do("back");
				// The wait lets the scene change finish before the dump is read.
				game.Do("wait 3");
				Assert.Contains("Lobby_DungeonMenu/UI_layout_quest_event/btn_back", game.Show());
				// The game's own queue logs what it catches as "Exception! ...", the engine as "[Exception]".
				Assert.DoesNotMatch(@"\[Exception\]|Exception!", game.Log);
			}
		}

		static object Call(object target, string method, params object[] args)
		{
			// GetMethod looks the method up by name only, so an overloaded name throws
			// AmbiguousMatchException, and a missing one leaves null, which throws on Invoke.
			return target.GetType().GetMethod(method, Any).Invoke(target, args);
		}

		static void Set(object target, Type owner, string field, object value)
		{
			// The declaring type is passed explicitly, because GetField on a derived type does not
			// return private fields declared on its base; nowSortType lives on FriendListBase.
			owner.GetField(field, Any).SetValue(target, value);
		}

		static FriendData Friend(string id, string login, int level)
		{
			// Fills only the fields the sorts read: the ID, the last login and the leader's level.
			return new FriendData { gameuserId = id, lastLoginDate = new MyDateTime { date = login }, inventoryLeader = new TrnMonster { level = level } };
		}

		[Fact]
		public void FriendListSortsOldestLoginFirstOrHighestLevelFirst()
		{
			PlayerLoop.Reset();
			FriendList list = new GameObject("FriendList").AddComponent<FriendList>();
			var friends = new GetFriendList();
			friends.friendList.AddRange(new[] { Friend("a", "2026-12-10 10:00:00", 5), Friend("b", "2026-12-01 10:00:00", 30), Friend("c", "2026-12-05 10:00:00", 12) });
			Set(list, typeof(FriendList), "getFriendList", friends);

			// The default sort puts the oldest login first: b logged in earliest, then c, then a.
			Call(list, "SortList");
			Assert.Equal("b c a", string.Join(" ", friends.friendList.Select(f => f.gameuserId)));

			// The level sort puts the highest level first: b (30), c (12), a (5). After b drops to
			// 1, the order becomes c, a, b.
			Set(list, typeof(FriendListBase<FriendListItem>), "nowSortType", FriendListBase<FriendListItem>.FriendSortType.UnitLevel);
			Call(list, "SortList");
			Assert.Equal("b c a", string.Join(" ", friends.friendList.Select(f => f.gameuserId)));
			friends.friendList[0].inventoryLeader.level = 1;
			Call(list, "SortList");
			Assert.Equal("c a b", string.Join(" ", friends.friendList.Select(f => f.gameuserId)));
		}

		[Fact]
		public void RequestBadgeShowsAnyCountButZero()
		{
			PlayerLoop.Reset();
			var badge = new GameObject("badge");
			UISprite sprite = badge.AddComponent<UISprite>();
			var label = new GameObject("Label");
			label.transform.parent = badge.transform;
			UILabel text = label.AddComponent<UILabel>();
			badge.AddComponent<RequestFriendCountUpdater>();

			// Zero hides the badge, and any other count, a negative one included, shows it.
			foreach (int count in new[] { 0, 3, -1 })
			{
				ParameterUserProfile.OwnerProfile = new UserProfile { FriendRequest = count };
				// One step lets the updater read the owner profile.
				PlayerLoop.Step();
				Assert.Equal(count != 0, sprite.enabled);
				Assert.Equal(count != 0, text.enabled);
				if (count != 0)
				{
					// The label shows the count as it is, "-1" included.
					Assert.Equal(count.ToString(), text.text);
				}
			}
		}

		/// <summary>The ranking top of the view, with the score rewards as the game reads its master (rows keyed by their index "1".."n").</summary>
		static Ranking RankingTop(long totalScore)
		{
			PlayerLoop.Reset();
			var rewards = new GameObject("rewards").AddComponent<LoadJsons_RankingScoreReward>();
			rewards.setParams(new[]
			{
				new RankingScoreReward { index = "1", reward_total_score = 1000, reward_category = 2 },
				new RankingScoreReward { index = "2", reward_total_score = 3000, reward_category = 3 },
				new RankingScoreReward { index = "3", reward_total_score = 10000, reward_category = 5 },
			});
			// Loads the game's real Ranking prefab from the UI_Ranking bundle. Unload(false)
			// leaves the instantiated copy in place.
			string root = Player.Boot.FindRoot();
			AssetBundle bundle = AssetBundle.CreateFromFile(Path.Combine(root, "StreamingAssets", "AssetBundle", "Android", "UI_Ranking.unity3d"));
			var top = (GameObject)UnityEngine.Object.Instantiate(bundle.Load("Ranking", typeof(GameObject)));
			bundle.Unload(false);
			Ranking ranking = top.GetComponent<Ranking>();
			// Both boards are available, and both scores are set to the same value at rank 1, so
			// only the total decides the gauge.
			Set(ranking, typeof(Ranking), "myRankingInfoData", new MyRankingInfoData
			{
				ranking_info = new MyRankingInfoRanking_infoData { name = "event", ranking_high_score_available = 1, ranking_total_score_available = 1 },
				highScore = new MyRankingInfoScoreData { score = totalScore, rank = 1 },
				totalScore = new MyRankingInfoScoreData { score = totalScore, rank = 1 },
			});
			// SettingMyInfo fills the gauge and the labels from myRankingInfoData and the reward
			// master set above.
			Call(ranking, "SettingMyInfo");
			return ranking;
		}

		static string Text(Component c, string path)
		{
			return c.transform.Find(path).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The gauge runs from the last reward passed to the next one. For 2000, that is
		/// (2000−1000)/(3000−1000) = 0.5, with 1000 left, and the named reward is the 3000 row's.
		/// </summary>
		[Theory]
		[InlineData(2000, 0.5f, "1000", "クレジット")]
		[InlineData(3000, 0f, "7000", "フレンドポイント")]
		[InlineData(500, 0.5f, "500", "ジェム")]
		[InlineData(10000, 1f, "達成", "----")]
		public void RankingGaugeCountsTowardTheNextScoreReward(long score, float gauge, string remaining, string nextReward)
		{
			Ranking ranking = RankingTop(score);
			// The gauge is compared to three decimal places.
			Assert.Equal(gauge, ranking.transform.Find("result/gage_frame").GetComponent<UISlider>().value, 3);
			Assert.Equal(remaining, Text(ranking, "result/total_reward_title/total_reward_num"));
			Assert.Equal(nextReward, Text(ranking, "result/total_item_title/total_item"));
		}

		[Theory]
		[InlineData(1, 1, "1位")]
		[InlineData(2, 10, "2位～10位")]
		[InlineData(11, 0, "11位～")]
		public void RankRewardTierShowsItsRankRange(int from, int to, string text)
		{
			PlayerLoop.Reset();
			var row = new GameObject("item");
			var label = new GameObject("Label_item");
			// Builds the item/high/Label_item chain that the row looks up to write its text.
			var high = new GameObject("high");
			high.transform.parent = row.transform;
			label.transform.parent = high.transform;
			label.AddComponent<UILabel>();
			row.AddComponent<RankingRewardItem>().SetRankingRankRewardItem(new RankingRankRewardBox { rank_from = from, rank_to = to });
			Assert.Equal(text, label.GetComponent<UILabel>().text);
		}
	}
}
