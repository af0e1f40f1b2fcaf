using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The banner strip of the home screen: once the lobby's banner list has loaded, one copy of the
/// template child is made per home banner (its sprite from the banner's Bundle/Atlas/Image, its
/// APEvent_Lobby_Home holding the banner for Event_Select_Bannar), and one is shown at a time;
/// the arrows turn to the previous or next one, wrapping round.
/// </summary>
public class HomeBannerController : MonoBehaviour
{
	private static HomeBannerController instance;
	public static HomeBannerController getInstance() { return instance; }

	private readonly List<GameObject> banners = new List<GameObject>();
	private int current;

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	private IEnumerator Start()
	{
		while (LocationEntityBase<Lobby>.getInstance() == null || !LocationEntityBase<Lobby>.getInstance().isProgressFinish)
		{
			yield return null;
		}
		if (transform.childCount == 0)
		{
			yield break;
		}
		GameObject template = transform.GetChild(0).gameObject;
		var list = ISettingGetter<JsonData_BannerList, BannerList>.GetAll().Values.Where(c => c.Type == 1).ToList();
		for (int i = 0; i < list.Count; i++)
		{
			GameObject banner = FactoryPrefab.Create(template, "banner_" + i);
			UISprite sprite = banner.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				sprite.atlas = new FactoryPrefabFromAssetBundle().load<UIAtlas>(list[i].Bundle, list[i].Atlas);
				sprite.spriteName = list[i].Image;
			}
			APEvent_Lobby_Home handler = banner.GetComponent<APEvent_Lobby_Home>() ?? banner.AddComponent<APEvent_Lobby_Home>();
			handler.myBanner = list[i];
			banners.Add(banner);
		}
		template.SetActive(false);
		show(0);
	}

	public void moveLeft()
	{
		show(current - 1);
	}

	public void moveRight()
	{
		show(current + 1);
	}

	private void show(int index)
	{
		if (banners.Count == 0)
		{
			return;
		}
		current = (index % banners.Count + banners.Count) % banners.Count;
		for (int i = 0; i < banners.Count; i++)
		{
			banners[i].SetActive(i == current);
		}
	}
}
