using System;
using System.IO;
using System.Linq;
using LoadRecoverActions2;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The recovery table (LoadRecoverActions2/LoadJsonsNlib_ErrorCode.cs) as the reply handler applies it: the game boots in
	/// this process up to its background frame, and replies are handed to LoadJsonsNlib for a loader that sends nothing. A lost
	/// session and a retried call are carried through from the Player with the server stand-in.
	/// </summary>
	public class RecoveryTests : IClassFixture<RecoveryTests.Scene>
	{
		public sealed class Scene
		{
			public Scene()
			{
				UnityEngine.Debug.Output = TextWriter.Null;
				Player.Boot.CreateScene("http://127.0.0.1:9/api", GameProcess.TempFolder("recovery"));
				PlayerLoop.RunUntil(() => LocationEntityBase<BackGroundFrame>.getInstance() != null && LocationEntityBase<BackGroundFrame>.getInstance().isProgressFinish, 30);
			}
		}

		/// <summary>Hands a reply to LoadJsonsNlib for one loader, as its transfer would.</summary>
		sealed class Reply : LoadJsonsNlib
		{
			public bool Continued;

			public Reply(ILoadStreamUser from)
			{
				setFromInfo(new ILoadStreamInfo { From = from, Dataformat = typeof(JsonData_OwnerProfile) });
				wwwFactoryCache = new WWWFactory(from);
				wwwResult = new WWW(Path.Combine(Application.streamingAssetsPath, "AssetBundle", "AssetBundleList_Common.xml"));
			}

			public void Receive<T>(int resultCode, string result = "1", int dataStatus = 0) where T : class
			{
				ExecuteAction<T>(_ => Continued = true, "[{\"result\":\"" + result + "\",\"result_code\":" + resultCode + ",\"data_status\":" + dataStatus + ",\"data\":\"\",\"session_key\":\"k\"}]");
			}
		}

		static T Loader<T>() where T : MonoBehaviour
		{
			var loader = new GameObject(typeof(T).Name).AddComponent<T>();
			loader.enabled = false;
			return loader;
		}

		static Reply Receive(ILoadStreamUser loader, int resultCode)
		{
			BackGroundFrame.additive_state_list.Clear();
			var reply = new Reply(loader);
			reply.Receive<JsonData_OwnerProfile>(resultCode);
			return reply;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(40004)]
		[InlineData(280001)]
		public void SuccessAndSkipCodesGoOn(int code)
		{
			var loader = Loader<LoadJsons_OwnerProfile>();
			Assert.True(Receive(loader, code).Continued);
			Assert.Empty(loader.RecoverActions);
		}

		[Theory]
		[InlineData(403, LoadRecoverActions.ActionType.toError)]
		[InlineData(40001, LoadRecoverActions.ActionType.toTitle)]
		[InlineData(40003, LoadRecoverActions.ActionType.toVersionUp)]
		[InlineData(110002, LoadRecoverActions.ActionType.toError)]
		public void ListedCodesStopWithTheirDialog(int code, LoadRecoverActions.ActionType action)
		{
			var loader = Loader<LoadJsons_OwnerProfile>();
			Assert.False(Receive(loader, code).Continued);
			Assert.Equal(new[] { action }, loader.RecoverActions);
			Assert.True(DialogController.IsActiveDialog);
			DialogController.setActive(false, false);
		}

		/// <summary>From the lobby, the Other menu's ID issue up to its confirmation (yes sends the call).</summary>
		static void OpenIdIssue(GameProcess game)
		{
			LobbyTests.OpenOther(game, "btn_id");
			game.Do("tap btn_issue");
		}

		/// <summary>The session dropped on the server (the account logged in elsewhere): the call answered 10001 logs in again over the screen and goes on.</summary>
		[Fact]
		public void ALostSessionLogsInAgainAndTheCallGoesOn()
		{
			GameServer.Account account = null;
			using (var game = GameProcess.StartInLobby(setup: a => account = a))
			{
				OpenIdIssue(game);
				game.Server.Handle(new System.Collections.Generic.Dictionary<string, string> { { "api", "Login" }, { "gameuser_id", account.gameuser_id }, { "password", account.password } });
				string dropped = account.session_key;
				game.Do("tap yes");
				string screen = game.WaitFor("ふれあいID発行完了");
				Assert.Contains("additive_state　add...LLState_LoginCheck", game.Log);
				Assert.NotEqual(dropped, account.session_key);
				Assert.Contains("Label_password  \"" + account.takeoverCode + "\"", screen);
				Assert.DoesNotContain("popup_window", screen);
			}
		}

		/// <summary>The server stopped when the call is sent: the error's リトライ, once the server is back, ends the call with no dialog left.</summary>
		[Fact]
		public void ARetriedCallEndsWithNoDialogLeft()
		{
			string folder = GameProcess.TempFolder("server");
			GameServer.Server server = GameProcess.StartServer(folder);
			try
			{
				using (var game = GameProcess.StartInLobby(server))
				{
					OpenIdIssue(game);
					server.Dispose();
					game.Do("tap yes");
					Assert.Contains("通信に失敗しました。", game.WaitFor("通信に失敗しました。"));
					server = GameProcess.StartServer(folder, server.Port);
					game.Do("tap yes");
					string screen = game.WaitFor("ふれあいID発行完了");
					Assert.Contains("Label_password  \"" + server.Store.Accounts.Single(a => a.tutorial_state).takeoverCode + "\"", screen);
					Assert.DoesNotContain("popup_window", screen);
				}
			}
			finally
			{
				server.Dispose();
			}
		}

		[Fact]
		public void TheLoginItselfFailingAgainIsAnErrorNotAnotherLogin()
		{
			var loader = Loader<LoadJsons_LoginCheckparams>();
			loader.RecoverActions.Add(LoadRecoverActions.ActionType.toLogin);
			Receive(loader, 10001);
			Assert.Contains(LoadRecoverActions.ActionType.toError, loader.RecoverActions);
			Assert.Empty(BackGroundFrame.additive_state_list);
			DialogController.setActive(false, false);
		}

		[Fact]
		public void MaintenanceOpensItsScreenOverTheCurrentOne()
		{
			var loader = Loader<LoadJsons_OwnerProfile>();
			Assert.False(Receive(loader, 11000).Continued);
			Assert.Equal(new[] { LoadRecoverActions.ActionType.toMaintenance }, loader.RecoverActions);
			Assert.IsType<LLState_ServerMaintenance>(BackGroundFrame.additive_state_list.Single());
		}

		[Fact]
		public void AnUnknownCodeOrAFailedResultThrows()
		{
			var loader = Loader<LoadJsons_OwnerProfile>();
			Assert.ThrowsAny<Exception>(() => Receive(loader, 99));
			Assert.ThrowsAny<Exception>(() => new Reply(loader).Receive<JsonData_OwnerProfile>(0, "0"));
		}

		[Fact]
		public void ADataStatusReachesTheLoaderAndGoesOn()
		{
			var loader = Loader<LoadJsons_GetEventLoginBonus>();
			var reply = new Reply(loader);
			reply.Receive<JsonData_GetEventLoginBonus>(0, "1", 110001);
			Assert.True(reply.Continued);
			Assert.Equal(110001, loader.data_status);
		}
	}
}
