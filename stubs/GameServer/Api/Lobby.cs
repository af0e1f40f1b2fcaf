// Stand-in for the game's server: the lobby home screen's banner list (GetBannerInfoData). Type 1 banners show on the
// home screen; State names the lobby state (or event page) a tap opens.
using System.Collections.Generic;
using System.Linq;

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

		[Api("GetBannerInfoData")]
		static Reply GetBannerInfoData(Request r)
		{
			return Reply.Ok(Banners.Select(b => new Dictionary<string, object> {
				{ "Image", b.Image }, { "Atlas", b.Atlas }, { "Bundle", b.Bundle }, { "State", b.State }, { "Type", b.Type },
			}).ToArray());
		}
	}
}
