// Stand-in for the game's server: the lobby home screen's banner list (GetBannerInfoData). Type 1 banners show on the
// home screen; State names the lobby state (or event page) a tap opens. And the notices: the page of a notice space that
// the game's web view opens (index.php?api=WebView&space_id=N) lists the space's notices whose period holds the day.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace GameServer
{
	public static class LobbyApi
	{
		public sealed class Banner
		{
			public string Image;
			public string Atlas;
			public string Bundle;
			public string State;
			public int Type;
		}

		public static readonly Banner[] Banners =
		{
			new Banner { Image = "banner_gacha", Atlas = "BannerAtlas", Bundle = "UI_LobbyCmn", State = "LLState_Lobby_Gasha", Type = 1 },
			new Banner { Image = "banner_event", Atlas = "BannerAtlas", Bundle = "UI_LobbyCmn", State = "LLState_EventPage05", Type = 1 },
			new Banner { Image = "banner_notice", Atlas = "BannerAtlas", Bundle = "UI_LobbyCmn", State = "LLState_EventPage00", Type = 1 },
			new Banner { Image = "banner_ranking", Atlas = "BannerAtlas", Bundle = "UI_LobbyCmn", State = "LLState_Lobby_Ranking", Type = 1 },
		};

		public sealed class Notice
		{
			public int space;
			public string title;
			public string text;
			public DateTime startDate;
			public DateTime endDate;
		}

		/// <summary>Space 1 is the notice the lobby shows after a login.</summary>
		public static readonly Notice[] Notices =
		{
			new Notice { space = 1, title = "ログインイベント開催中", text = "期間中は毎日のログインでコイン、フレンドポイント、ボールがもらえます。",
				startDate = AccountApi.LoginEvent.startDate, endDate = AccountApi.LoginEvent.endDate },
			new Notice { space = 1, title = "メンテナンス終了のお知らせ", text = "メンテナンスは終了しました。",
				startDate = new DateTime(2020, 3, 1), endDate = new DateTime(2020, 3, 31) },
		};

		/// <summary>The page of a notice space: its notices whose period holds now, as HTML.</summary>
		public static string NoticePage(int space, DateTime now)
		{
			var page = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>お知らせ</title></head><body>\n");
			foreach (Notice n in Notices.Where(n => n.space == space && n.startDate <= now && now <= n.endDate))
			{
				page.Append("<h2>").Append(WebUtility.HtmlEncode(n.title)).Append("</h2><p>").Append(WebUtility.HtmlEncode(n.text)).Append("</p>\n");
			}
			return page.Append("</body></html>\n").ToString();
		}

		[Api("GetBannerInfoData")]
		static Reply GetBannerInfoData(Request r)
		{
			return Reply.Ok(Banners.Select(b => new Dictionary<string, object> {
				{ "Image", b.Image }, { "Atlas", b.Atlas }, { "Bundle", b.Bundle }, { "State", b.State }, { "Type", b.Type },
			}).ToArray());
		}
	}
}
