using UnityEngine;

/// <summary>
/// One break-bonus notice in the battle's information list (BattleInfoManager): its kind, the
/// points it adds and how often it happened. ADD plays when a notice of the same kind is merged
/// into it; OUT plays its exit and removes it.
/// </summary>
public class BattleInfoControll : MonoBehaviour
{
	public enum eAnim
	{
		ADD,
		OUT,
	}

	public ChrDefine.eBreakInfo InfoType;
	public int Point;
	public int OrgPoint;
	public int HappenCount;

	void Start()
	{
		UILabel label = GetLabel("Label_point");
		if (label != null) { label.text = Point.ToString(); }
		label = GetLabel("Label_count");
		if (label != null) { label.text = HappenCount > 1 ? "x" + HappenCount : string.Empty; }
	}

	public void PlayAnim(eAnim anim)
	{
		string clip = anim.ToString().ToLower();
		Animation animation = GetComponent<Animation>();
		float length = 0f;
		if (animation != null && animation[clip] != null)
		{
			animation.Play(clip);
			length = animation[clip].length;
		}
		if (anim == eAnim.OUT)
		{
			Destroy(gameObject, length);
		}
	}

	private UILabel GetLabel(string path)
	{
		Transform t = transform.Find(path);
		return t != null ? t.GetComponent<UILabel>() : null;
	}
}
