// Stand-in for the game's server: the calls the title makes before any login (the API address and the title banners).
using System.Collections.Generic;

namespace GameServer
{
	public static class BootApi
	{
		[Api("GetApiEndpoint", NoSession = true)]
		static Reply GetApiEndpoint(Request r)
		{
			return Reply.Ok(new Dictionary<string, object> { { "api_endpoint", r.Server.ApiUrl } });
		}

		/// <summary>The banners the title rotates: an image shown in the web view and the page a tap opens.</summary>
		[Api("GetTitleBannerInfoData", NoSession = true)]
		static Reply GetTitleBannerInfoData(Request r)
		{
			string site = "http://127.0.0.1:" + r.Server.Port + "/banner/";
			return Reply.Ok(new[]
			{
				new Dictionary<string, object> { { "index", "1" }, { "Image", site + "title_01.png" }, { "Atlas", site + "news_01.html" }, { "Type", 0 } },
				new Dictionary<string, object> { { "index", "2" }, { "Image", site + "title_02.png" }, { "Atlas", site + "news_02.html" }, { "Type", 0 } },
			});
		}
	}
}
