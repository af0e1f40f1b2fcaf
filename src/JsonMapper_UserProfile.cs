/*
 * Feeds the owner's profile values into UI objects. Each subclass of UserProfile_Base reads
 * ParameterUserProfile.OwnerProfile through the shared profile property. Attach receives the
 * target GameObject and stores it in the inherited labelObject or viewObject, and sets Value and,
 * for the gauge and slider, MaxValue. Text subclasses then write one profile field into viewlabel
 * in ViewLabel, and skip the write while viewlabel is null. The experience gauge instead sets its
 * sprite's fill directly inside Attach.
 */
using UnityEngine;
using LitJson;

public abstract class UserProfile_Base : IParam
{
	public abstract void Attach(GameObject g);

    /// <summary>
    /// Re-read from ParameterUserProfile.OwnerProfile on every access; nothing is cached in the
    /// subclass.
    /// </summary>
    public UserProfile profile
	{
		get { return ParameterUserProfile.OwnerProfile; }
	}
}

// 名前
public class UserProfile_name_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = profile.nickname;
		}
	}
}

// 石
public class UserProfile_stone_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = profile.totalPaidPoint.ToString();
		}
	}
}

// 貢ぎ石
public class UserProfile_point_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = profile.money.ToString();
		}
	}
}

//　経験値
public class UserProfile_exp_gauge : UserProfile_Base
{
    private UISprite _viewsprite;
    /// <summary>
    /// Looks up the UISprite under viewObject through the ObjectCharacterTemp cache the first time
    /// it is needed; while viewObject is null it returns null and tries again on later reads.
    /// </summary>
    protected UISprite viewsprite {
        get {
            if (viewObject != null && _viewsprite == null) {
                _viewsprite = ObjectCharacterTemp.GetTemp<UISprite>(viewObject);
            }
   
            return _viewsprite;
        }
    }

	public override void Attach(GameObject g)
	{
		viewObject = g;

        int totalexp = UtilityGame.CalcUserTotalExp(profile.level);
        int viewexp = UtilityGame.CalcUserNextExp(profile.level);
        // Progress within the level is exp minus the CalcUserTotalExp figure, divided by the
        // CalcUserNextExp figure: totalexp 100, viewexp 50 and exp 125 give nextexp 25 and Value
        // 0.5.
        int nextexp = (int)profile.exp - totalexp;

        
		// The full bar spans only 0.45 of the sprite's fill, so Value 0.5 fills 0.225 of it; the
		// float casts keep the ratio fractional.
		MaxValue = 0.45f;
        Value = (float)nextexp / (float)viewexp;

        // viewObject must already be set above, because viewsprite resolves the sprite from it.
        viewsprite.fillAmount = MaxValue * Value;
	}
}

// LV
public class UserProfile_lv_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = string.Format("{0}", profile.level);
		}
	}
}

// 申請数
public class UserProfile_RequestFriendNum_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = string.Format("{0}", profile.FriendRequest);

			// The balloon and count children are shown only while there is at least one request;
			// with zero both are hidden, though the label text still reads 0.
			bool Active = ParameterUserProfile.OwnerProfile.FriendRequest > 0 ? true : false;
			labelObject.gameObject.transform.FindChild("balloon").gameObject.SetActive(Active);
			labelObject.gameObject.transform.FindChild("count").gameObject.SetActive(Active);
		}
	}
}

// フレンドポイント
public class UserProfile_FreeGasha : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			// friendPoint divided by LoadJsons_OwnerProfile.Cost_Free_Gasha, passed through
			// Mathf.Ceil before formatting.
			viewlabel.text = string.Format("{0}", Mathf.Ceil(profile.friendPoint / LoadJsons_OwnerProfile.Cost_Free_Gasha));
		}
	}
}

// 受け取り数
public class UserProfile_PresentNum_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			viewlabel.text = string.Format("{0}", profile.presentNum);

			// Same rule as the request badge: balloon and count appear only when presentNum is
			// above zero.
			bool Active = ParameterUserProfile.OwnerProfile.presentNum > 0 ? true : false;
			labelObject.gameObject.transform.FindChild("balloon").gameObject.SetActive(Active);
			labelObject.gameObject.transform.FindChild("count").gameObject.SetActive(Active);
		}
	}
}

// お知らせ数
public class UserProfile_NoticeMission_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
	}
}

// お知らせ数
public class UserProfile_NoticeNotice_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
	}
}

// LP
public class UserProfile_lp_slider : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		viewObject = g;
		// The slider gets raw stamina and maxStamina rather than a ratio; it has no ViewLabel
		// override, and the text form lives in UserProfile_lp_num_text.
		Value = profile.stamina;
		MaxValue = profile.maxStamina;
	}
}

// LP
public class UserProfile_lp_num_text : UserProfile_Base
{
	public override void Attach(GameObject g)
	{
		labelObject = g;
		Value = 0.0f;
	}

	public override void ViewLabel()
	{
		if (viewlabel != null)
		{
			// Formats as current / maximum, e.g. stamina 12 and maxStamina 30 give "12 / 30".
			viewlabel.text = string.Format("{0} / {1}", profile.stamina, profile.maxStamina);
		}
	}
}
