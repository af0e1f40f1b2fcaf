using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The list of cards from a multi draw. The cards start transparent and are faded in one at a time
/// (BeginAlphaTween); its back and OK buttons hand over to the GachaResult above it.
/// </summary>
public class GachaResultList : UIControllBase
{
	private const float FADE_TIME = 0.3f;

	private UIGrid listGrid;
	private List<UICardControll> cards = new List<UICardControll>();

	/// <summary>True once the cards are made and laid out.</summary>
	public bool CreateListFinish { get; private set; }

	public void CreateList(List<GachaResult.ResultData> resultList, GameObject prefabCard)
	{
		CreateListFinish = false;
		foreach (GachaResult.ResultData result in resultList)
		{
			GameObject obj = Instantiate(prefabCard) as GameObject;
			// Named by position so the sorted grid keeps the draw order.
			obj.name = string.Format("card_{0:00}", cards.Count);
			SetParent(obj, listGrid.gameObject);
			NGUITools.SetActive(obj, true);
			UICardControll card = obj.AddComponent<UICardControll>();
			card.mstMonster = result.mstMonster;
			card.New = result.newFlag;
			UIWidget widget = obj.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = 0f;
			}
			cards.Add(card);
		}
		listGrid.sorted = true;
		listGrid.onReposition = () => { CreateListFinish = true; };
		listGrid.repositionNow = true;
	}

	/// <summary>
	/// Fades in the card at index, then sends method to target.
	/// </summary>
	public void BeginAlphaTween(GameObject target, string method, int index)
	{
		TweenAlpha tween = TweenAlpha.Begin(cards[index].gameObject, FADE_TIME, 1f);
		EventDelegate.Set(tween.onFinished, new EventDelegate(() => { target.SendMessage(method); }));
	}

	private void OnBack()
	{
		transform.parent.SendMessage("OnListBack");
	}

	private void OnOk()
	{
		transform.parent.SendMessage("OnListOk");
	}

	protected override void awakeControll()
	{
		listGrid = GetComponentInChildren<UIGrid>();
		Transform tr = findObject<Transform>("btn_back");
		if (tr)
		{
			AddEventTrigger(tr.gameObject, this, "OnBack", "onClick");
		}
		tr = findObject<Transform>("btn_ok");
		if (tr)
		{
			AddEventTrigger(tr.gameObject, this, "OnOk", "onClick");
		}
	}
}
