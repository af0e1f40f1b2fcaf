using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using GameServer;
using LitJson;
using Xunit;

namespace Tests
{
	/// <summary>Co-op over WebSocket: the envelope, the key exchange, the room and its timeouts (the game's own classes).</summary>
	public class CoopTests
	{
		const ulong Prime = 4294967291;

		static WSCipher NewCipher(out ulong privateKey)
		{
			privateKey = WSCipher.generatePrivateKey();
			return new WSCipher(privateKey, WSCipher.generateCipherIV("AES-256-CBC"));
		}

		static void KeyExchange(WSCipher a, WSCipher b, ulong bPrivate)
		{
			a.generateKeys(WSNLibUtility.powmodEx(2, bPrivate, Prime).ToString("x"), 2, Prime);
			b.generateKeys(a.DHPublicKey.keyString, 2, Prime);
		}

		[Fact]
		public void PowmodHoldsForWideModuli()
		{
			Assert.Equal(24UL, WSNLibUtility.powmodEx(2, 10, 1000));
			ulong m = ulong.MaxValue - 58;
			Assert.Equal((ulong)BigInteger.ModPow(0xfedcba9876543210, 0x123456789, m), WSNLibUtility.powmodEx(0xfedcba9876543210, 0x123456789, m));
		}

		[Fact]
		public void KeyExchangeGivesBothSidesOneAesKey()
		{
			WSCipher a = NewCipher(out _), b = NewCipher(out ulong bPrivate);
			KeyExchange(a, b, bPrivate);

			Assert.Equal(a.cipherKey.keyByte, b.cipherKey.keyByte);
			Assert.Equal(32, a.cipherKey.keyByte.Length);
			Assert.Equal(16, a.encryptIV.keyByte.Length);
		}

		[Fact]
		public void EnvelopeIsPlainBeforeTheKeyExchangeAndCipheredAfter()
		{
			string json = JsonMapper.ToJson(new WSNLibMessage { id = 2, type = "USER", eventId = "RoomInfo", body = "" });
			var packet = new WSNLibPacketData();

			byte[] plain = packet.encodeMessage(json, null);
			Assert.Equal(0, plain[0]);
			Assert.Equal(Encoding.UTF8.GetByteCount(json), BitConverter.ToInt32(plain, 1));
			Assert.Equal(json, Encoding.UTF8.GetString(plain, 5, plain.Length - 5));

			WSCipher a = NewCipher(out _), b = NewCipher(out ulong bPrivate);
			KeyExchange(a, b, bPrivate);
			byte[] ciphered = packet.encodeMessage(json, a);
			Assert.Equal(1, ciphered[0]);
			Assert.Equal(a.encryptIV.keyByte, ciphered[2..(2 + ciphered[1])]);
			Assert.Equal(json, packet.parseByteData(ciphered, b));
			Assert.Null(packet.parseByteData(ciphered, null));
			Assert.Equal(json, JsonMapper.ToJson(WSConnect.parseMessage<WSNLibMessage>(packet.parseByteData(plain, b))));
		}

		/// <summary>Two rooms (host and guest) on the room server, each with the check-start room events.</summary>
		sealed class Pair : IDisposable
		{
			public readonly RoomServer Server = new RoomServer();
			public readonly Room Host, Guest;
			public readonly RoomEventMatching HostEvents = new RoomEventMatching(null), GuestEvents = new RoomEventMatching(null);
			public readonly List<Room.RoomDestroyReason> HostDestroyed = new List<Room.RoomDestroyReason>(), GuestDestroyed = new List<Room.RoomDestroyReason>();

			public Pair()
			{
				Server.Start();
				string pass = Server.OpenRoom("room1");
				Host = new Room("room1", true);
				Guest = new Room("room1", false);
				Host.attachRoomEvent(HostEvents, true);
				Guest.attachRoomEvent(GuestEvents, true);
				Host.onRoomDestroy += (m, reason) => HostDestroyed.Add(reason);
				Guest.onRoomDestroy += (m, reason) => GuestDestroyed.Add(reason);
				Host.roomConnectRequest(RoomServer.Host, Server.Port, RoomServer.ServerVersion, pass);
				Assert.True(Pump(() => Host.mIsRoomIn));
				Guest.roomConnectRequest(RoomServer.Host, Server.Port, RoomServer.ServerVersion, pass);
				Assert.True(Pump(() => Host.mRoomMemberNum == 2 && Guest.mRoomMemberNum == 2));
			}

			/// <summary>Runs both rooms' frames in real time until the condition holds (the network and the timeouts are real time).</summary>
			public bool Pump(Func<bool> condition, int ms = 30000)
			{
				var clock = Stopwatch.StartNew();
				while (!condition())
				{
					if (clock.ElapsedMilliseconds > ms)
					{
						return false;
					}
					Host.update();
					Guest.update();
					Thread.Sleep(5);
				}
				return true;
			}

			public void Dispose()
			{
				Server.Dispose();
			}
		}

		[Fact]
		public void HostAndGuestMeetGetReadyAndLeavingTellsTheOther()
		{
			using (var pair = new Pair())
			{
				// Each sees the other as member 1, with the host flags the other way round, and the room's settings arrive.
				Assert.False(pair.Host.getRoomMember(1).mIsHost);
				Assert.True(pair.Guest.getRoomMember(1).mIsHost);
				Assert.Equal(pair.Guest.mMyVsid, pair.Host.getRoomMember(1).mVsid);
				Assert.True(pair.Pump(() => pair.Host.mRoomInfo.responseTimeout == 15000 && pair.Guest.mRoomInfo.responseTimeout == 15000));

				pair.GuestEvents.sendQuestReady();
				Assert.True(pair.Guest.getMyRoomMember().mIsReady);
				Assert.True(pair.Pump(() => pair.Host.getRoomMember(pair.Guest.mMyVsid).mIsReady));

				pair.Guest.roomOutRequest(Room.RoomDestroyReason.normal);
				Assert.True(pair.Pump(() => pair.GuestDestroyed.Count > 0 && pair.HostDestroyed.Count > 0));
				Assert.Equal(new[] { Room.RoomDestroyReason.normal }, pair.GuestDestroyed);
				Assert.Equal(new[] { Room.RoomDestroyReason.memberRoomout }, pair.HostDestroyed);
				Assert.True(pair.Pump(() => pair.Host.mConnectState == WSConnect.ConnectState.Disconnect));
			}
		}

		[Fact]
		public void AnAnswerInTimeStopsTheWaitAndNoAnswerDestroysTheRoomWithTimeout()
		{
			using (var pair = new Pair())
			{
				// RoomInfo is answered within its 2 s: the room stays.
				pair.Host.roomInfoRequest();
				Thread.Sleep(2500);
				pair.Pump(() => false, 200);
				Assert.Empty(pair.HostDestroyed);

				// An event nobody answers: after the wait the room goes with reason timeout, not before.
				var clock = Stopwatch.StartNew();
				pair.Guest.sendMessageResponse("GameStepNotify", "{}", "RcvGameStepNotify", 600);
				Assert.True(pair.Pump(() => pair.GuestDestroyed.Count > 0));
				Assert.InRange(clock.ElapsedMilliseconds, 600, 10000);
				Assert.Equal(new[] { Room.RoomDestroyReason.timeout }, pair.GuestDestroyed);
			}
		}

		[Fact]
		public void AConnectionToAClosedRoomIsRefused()
		{
			using (var server = new RoomServer())
			{
				server.Start();
				string pass = server.OpenRoom("room1");
				server.CloseRoom("room1");
				var guest = new Room("room1", false);
				var destroyed = new List<Room.RoomDestroyReason>();
				guest.onRoomDestroy += (m, reason) => destroyed.Add(reason);
				guest.roomConnectRequest(RoomServer.Host, server.Port, RoomServer.ServerVersion, pass);
				var clock = Stopwatch.StartNew();
				while (destroyed.Count == 0 && clock.ElapsedMilliseconds < 30000)
				{
					guest.update();
					Thread.Sleep(5);
				}
				Assert.Equal(new[] { Room.RoomDestroyReason.disconnect }, destroyed);
				Assert.False(guest.mIsRoomIn);
			}
		}

		//---------------------------------------------- the jobs, with two Players against one server

		/// <summary>A tutorial-done account with a full main team (nine free draws) and a name, made through the server's calls.</summary>
		static GameServer.Account CoopAccount(Server server, string name)
		{
			GameServer.Account a = GameProcess.FinishedAccount(server);
			Func<string[], string> call = f =>
			{
				var form = new Dictionary<string, string> { { "session_key", a.session_key } };
				for (int i = 0; i < f.Length; i += 2) form[f[i]] = f[i + 1];
				return server.Handle(form);
			};
			call(new[] { "api", "ChangeNickName", "nickname", name });
			for (int i = 0; i < 9; i++) call(new[] { "api", "GachaMain", "gacha_id", "5" });
			call(new[] { "api", "SetDeckData", "deck_id", "1", "user_inventory_ids", string.Join("*", a.cards.Select(c => c.userInventoryId)) });
			return a;
		}

		/// <summary>A Player at the co-op top with this account (takeover from the title, login, the lobby, the co-op button).</summary>
		static GameProcess CoopPlayer(Server server, GameServer.Account account)
		{
			var game = new GameProcess(server, GameProcess.TempFolder("coop"));
			game.Do("tap");
			game.Do("wait 3");
			game.TakeOver(account);
			foreach (string command in new[] { "tap Title/Button", "tap btn_yes", "tap yes", "tap submit" })
			{
				game.Do(command);
			}
			game.ToLobby();
			foreach (string command in EnterCoop)
			{
				game.Do(command);
			}
			return game;
		}

		/// <summary>The way from the lobby to the co-op top: the quest map, then its co-op button (APEvent_Lobby_Coop.Event_Select_Coop).</summary>
		static readonly string[] EnterCoop = { "tap footer_button_03", "wait 2", "tap btn_coop" };

		/// <summary>Runs both Players' frames in real time (the room connection and its timeouts are real time) until the condition holds.</summary>
		static bool Pump(Func<bool> condition, params GameProcess[] games)
		{
			var clock = Stopwatch.StartNew();
			while (!condition())
			{
				if (clock.ElapsedMilliseconds > 60000) return false;
				foreach (GameProcess g in games) g.Do("wait 0.1");
				Thread.Sleep(30);
			}
			return true;
		}

		static string Card(string screen, string player, string card)
		{
			Match m = Regex.Match(screen, player + "/" + card + @"/card_base  \[(\w+)\]");
			return m.Success ? m.Groups[1].Value : null;
		}

		/// <summary>The host opens a room for the co-op quest; the guest lists the rooms, sees it and joins: both are in the check-start room.</summary>
		static void Meet(GameProcess host, GameProcess guest)
		{
			guest.Do("tap " + HostRoom(host, guest));
			Assert.True(Pump(() => host.Show().Contains("player2/status/name/text_name  \"ゲスト花子\"") && guest.Show().Contains("player2/status/name/text_name  \"ホスト太郎\""), host, guest));
		}

		/// <summary>The host opens a room for the co-op quest and waits in it; the guest lists the rooms and sees it: the room's row.</summary>
		static string HostRoom(GameProcess host, GameProcess guest)
		{
			foreach (string c in new[] { "tap btn_host", "tap :item.501", "tap :item.1" }) host.Do(c);
			Assert.Contains("UI_layout_coopteam_check/player1/status/name/text_name  \"ホスト太郎\"", host.Show());
			guest.Do("tap btn_join");
			Match row = Regex.Match(guest.Show(), @"(:item\.room\d+)/friend_name  ""ホスト太郎""");
			Assert.True(row.Success, guest.Show());
			Assert.Contains(row.Groups[1].Value + "/quest_name  \"塔の一階\"", guest.Show());
			return row.Groups[1].Value;
		}

		sealed class Two : IDisposable
		{
			public readonly Server Server = GameProcess.StartServer();
			public readonly GameProcess Host, Guest;
			bool hostGone;

			public Two()
			{
				GameServer.Account a = CoopAccount(Server, "ホスト太郎"), b = CoopAccount(Server, "ゲスト花子");
				Host = CoopPlayer(Server, a);
				Guest = CoopPlayer(Server, b);
			}

			/// <summary>The host's Player quits: its room connection goes with it.</summary>
			public void HostQuits()
			{
				Host.Dispose();
				hostGone = true;
			}

			public void Dispose()
			{
				Guest.Dispose();
				if (!hostGone) Host.Dispose();
				Server.Dispose();
			}
		}

		[Fact]
		public void GuestFindsTheHostsRoomJoinsAndEachSeesTheOthersLeader()
		{
			using (var two = new Two())
			{
				Meet(two.Host, two.Guest);
				string host = two.Host.Show(), guest = two.Guest.Show();
				Assert.NotNull(Card(host, "player1", "UI_parts_card_left"));
				Assert.Equal(Card(host, "player1", "UI_parts_card_left"), Card(guest, "player2", "UI_parts_card_left"));
				Assert.Equal(Card(guest, "player1", "UI_parts_card_left"), Card(host, "player2", "UI_parts_card_left"));
			}
		}

		/// <summary>Both meet in the room, tap ready, and the quest starts on both.</summary>
		static void StartTogether(Two two)
		{
			Meet(two.Host, two.Guest);
			two.Host.Do("tap btn_PreparationOK");
			Assert.True(Pump(() => two.Guest.Show().Contains("black2  \"準備OK\""), two.Host, two.Guest));
			two.Guest.Do("tap btn_PreparationOK");
			Assert.True(Pump(() => two.Host.Log.Contains("LLState_Quest</") && two.Guest.Log.Contains("LLState_Quest</"), two.Host, two.Guest));
		}

		[Fact]
		public void BothReadyStartsTheQuestOnBoth()
		{
			using (var two = new Two())
			{
				StartTogether(two);
				Assert.All(two.Server.Store.Accounts.Where(a => a.cards.Count > 0), a => Assert.Equal("501", a.quest.partId));
			}
		}

		/// <summary>
		/// The battle plays on in the check-start room (WSCoopBattle takes it over): when the host's Player goes away mid-battle,
		/// the guest is told and plays on alone.
		/// </summary>
		[Fact]
		public void APartnerGoneMidBattleLeavesTheOtherPlayingAlone()
		{
			using (var two = new Two())
			{
				StartTogether(two);
				Assert.True(Pump(() => two.Guest.Show().Contains("/medal_00  (tap)"), two.Host, two.Guest));
				Assert.DoesNotContain("シングルプレイ", two.Guest.Show());
				two.HostQuits();
				Assert.True(Pump(() => two.Guest.Show().Contains("dialog_message_text  \"協力相手との通信が切れました。ここからは一人で戦います。\""), two.Guest));
				two.Guest.Do("tap submit");
				string screen = two.Guest.WaitFor("/medal_00  (tap)", 10);
				Assert.DoesNotContain("シングルプレイ", screen);
				Assert.Contains("/medal_00  (tap)", screen);
			}
		}

		[Fact]
		public void LeavingTheRoomTellsTheOther()
		{
			using (var two = new Two())
			{
				Meet(two.Host, two.Guest);
				two.Host.Do("tap btn_back");
				Assert.True(Pump(() => two.Guest.Show().Contains("この部屋は解散されました"), two.Host, two.Guest));
			}
		}

		[Fact]
		public void JoiningARoomThatIsGoneTellsTheGuest()
		{
			using (var two = new Two())
			{
				string room = HostRoom(two.Host, two.Guest);
				two.Host.Do("tap btn_back");
				two.Guest.Do("tap " + room);
				Assert.Contains("この部屋は解散されました", two.Guest.Show());
				Assert.DoesNotContain("Lobby_CoopCheckStart", two.Guest.Show());
			}
		}
	}
}
