using System.Linq;
using UnityEngine;

/// <summary>
/// The main team's leader characters on the home screen. One is shown at a time on the card
/// sprite of the chara_01 object; a swipe turns to the next one (charaLeaderIdx 0..2) with a
/// fade out (flick) and a fade in (change), and a tap shows the card enlarged.
/// </summary>
public class HomeCharacterController : MonoBehaviour
{
	private static HomeCharacterController instance;
	public static HomeCharacterController getInstance() { return instance; }

	private static readonly string CHARA_OBJECT = "chara_01";
	private static readonly float FLICK_TIME = 0.2f;

	/// <summary>
	/// Which of the main team's first three members is shown.
	/// </summary>
	public int charaLeaderIdx;

	private UISprite chara;
	private MonsterJoin shown;
	private Object cardUpPrefab;
	private CardUpWindow cardUp;
	private TweenAlpha flick;
	private bool flickLeft;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The first character is shown once the lobby's team data and the owned cards have loaded.
	/// </summary>
	private System.Collections.IEnumerator Start()
	{
		while (LocationEntityBase<Lobby>.getInstance() == null || !LocationEntityBase<Lobby>.getInstance().isProgressFinish || LocationEntityBase<MonsterManager>.getInstance() == null || !MonsterManager.isProgressFinish())
		{
			yield return null;
		}
		setCharaList(gameObject);
	}

	private void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	private void Attach_CardUpPrefab(VALVORIASendMessageTelegram args)
	{
		cardUpPrefab = args.gameObject;
		args.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the member at charaLeaderIdx of the main team on the chara_01 sprite under parent,
	/// placed by its HomeCardParam row when there is one.
	/// </summary>
	public void setCharaList(GameObject parent)
	{
		Transform obj = parent.GetComponentsInChildren<Transform>(true).FirstOrDefault(c => c.name == CHARA_OBJECT);
		chara = obj != null ? obj.GetComponentInChildren<UISprite>() : null;
		shown = null;
		UserProfile profile = ParameterUserProfile.OwnerProfile;
		if (chara == null || profile == null)
		{
			return;
		}
		DeckData deck = ISettingGetter<JsonData_GetDeckDataAll, DeckData>.GetAll().Values.FirstOrDefault(c => c.deckId == profile.mainDeckId);
		if (deck == null || deck.deckDataList == null || deck.deckDataList.Length <= charaLeaderIdx || deck.deckDataList[charaLeaderIdx] == 0)
		{
			chara.enabled = false;
			return;
		}
		int inventoryId = deck.deckDataList[charaLeaderIdx];
		shown = MonsterManager.JoinOfHaving().FirstOrDefault(c => c.trn != null && c.trn.inventoryId == inventoryId);
		if (shown == null || shown.mst == null)
		{
			chara.enabled = false;
			return;
		}
		chara.enabled = true;
		SystemBase<CardResManager>.Instance.SetupAtlasFull(int.Parse(shown.mst.index), chara, null);
		var param = ISettingGetter<HomeCardParam>.GetAll().Values.FirstOrDefault(c => c.index == shown.mst.index);
		if (param != null)
		{
			chara.transform.localPosition = new Vector3(param.x, param.y, 0f);
			chara.transform.localScale = Vector3.one * param.scale;
		}
	}

	public void ReqFlickLAnim() { Fade(0f, true); }
	public void ReqFlickRAnim() { Fade(0f, false); }
	public void ReqChangeLAnim() { Fade(1f, true); }
	public void ReqChangeRAnim() { Fade(1f, false); }

	public bool IsFlickLEndState() { return flickLeft && IsFadeEnd(); }
	public bool IsFlickREndState() { return !flickLeft && IsFadeEnd(); }

	private void Fade(float alpha, bool left)
	{
		flickLeft = left;
		flick = chara != null ? TweenAlpha.Begin(chara.gameObject, FLICK_TIME, alpha) : null;
	}

	private bool IsFadeEnd()
	{
		return flick == null || !flick.enabled;
	}

	/// <summary>
	/// Shows the shown character's card enlarged (the card-up window from the layout).
	/// </summary>
	public void OnCardClick()
	{
		if (shown == null || cardUpPrefab == null)
		{
			return;
		}
		SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
		if (cardUp == null)
		{
			cardUp = CardUpWindow.Create(cardUpPrefab);
			cardUp.transform.parent = transform;
		}
		cardUp.monsterJoin = shown;
		cardUp.SetView(true);
	}
}
