/*
 * Static helpers that move, scale, fade or shake an object from a Setting. With a positive time
 * the changes are animated by iTween and an NGUI TweenAlpha; otherwise position and scale are set
 * at once and the callback message is sent directly.
 */
using UnityEngine;

public class NGUIUtil_TweenController
{
	/// <summary>
	/// Parameters for one tween; easetypes[0] eases movement and easetypes[1], when present,
	/// scaling, while localposition chooses local or world coordinates.
	/// </summary>
	public class Setting
	{
		public string 				name;
		public GameObject 			target;
		public GameObject 			alpha_target;
		public Vector3 				scale = Vector3.one;
		public float 				time;
		public Vector3				pos;
		public Quaternion			rotation = Quaternion.Euler(Vector3.zero);
		public float 				alpha = 1f;
		public UITweener.Method 	ease_alpha;
		public iTween.EaseType[]	easetypes = new iTween.EaseType[]{ iTween.EaseType.linear, iTween.EaseType.linear, iTween.EaseType.linear };
		public iTween.EaseType		easey = iTween.EaseType.linear;
		public iTween.EaseType		easez = iTween.EaseType.linear;
		public bool 				localposition = true;
	}
	
	
	public static void Begin(Setting s, string callbackname = "")
	{
		if (s.target == null)
			return;
		if (s.time > 0)
		{
			// A null name becomes an empty string before going into the iTween hash.
			if (string.IsNullOrEmpty(s.name))
				s.name = string.Empty;
			// Only the move tween carries the completion callback, sent to the target by name when
			// it ends.
			iTween.MoveTo(s.target, iTween.Hash( 
				"name",		 s.name,
				"x",		 s.pos.x,
				"y",		 s.pos.y,
				"z", 		 s.pos.z,
				"time",		 s.time,
				"easetype",	 s.easetypes[0],
				"islocal",	 s.localposition,
				"delay",	 0f,
				"oncompletetarget", s.target,
				"oncomplete", callbackname
			));
			iTween.ScaleTo(s.target, iTween.Hash( 
				"name",		 s.name,
				"x",		 s.scale.x,
				"y",		 s.scale.y,
				"z", 		 s.scale.z,
				"time",		 s.time,
				"easetype",	 s.easetypes.Length > 1 ? s.easetypes[1] : s.easetypes[0],
				"islocal",	 s.localposition,
				"delay",	 0f
			));
			if (s.alpha_target != null)
			{
				TweenAlpha twal = NGUIUtil_TweenController.BeginTween(s.alpha_target, s.time,s.alpha, s.ease_alpha);
			}
		}
		else
		{
			// 位置座標、前後関係の再設定
			if (s.localposition)
			{
				{
					s.target.transform.localPosition = s.pos;
					s.target.transform.localScale = s.scale;
				}
			}
			else
			{
				s.target.transform.position = s.pos;
				s.target.transform.localScale = s.scale;
			}
			// The alpha tween still starts here, given the same non-positive time.
			if (s.alpha_target != null)
			{
				TweenAlpha twal = NGUIUtil_TweenController.BeginTween(s.alpha_target, s.time,s.alpha, s.ease_alpha);
			}
			// Sent even for the default empty name; a missing receiver is not an error.
			if (callbackname != null)
				s.target.SendMessage(callbackname, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Fades the first UIPanel found on or under the object, falling back to the first UISprite;
	/// returns null when there is neither or the object is null.
	/// </summary>
	public static TweenAlpha BeginTween(GameObject gameObject, float duration, float alpha, UITweener.Method tween = UITweener.Method.Linear)
	{
		var twal = (TweenAlpha)null;
		var targetAssetbundlePickupUI = (GameObject)null;
		if (gameObject != null)
		{
			var panel = gameObject.GetComponentInChildren<UIPanel>();
			if (panel != null)
			{
				targetAssetbundlePickupUI = panel.gameObject;
			}
			else
			{
				var sprite = gameObject.GetComponentInChildren<UISprite>();
				if (sprite != null)
				{
					targetAssetbundlePickupUI = sprite.gameObject;
				}
			}

			if (targetAssetbundlePickupUI != null)
			{
				twal = TweenAlpha.Begin(targetAssetbundlePickupUI, duration, alpha);
				twal.method = tween;
			}
		}
		return twal;
	}

	/// <summary>
	/// Shakes the target by the amounts in pos for time seconds; with no time only the callback
	/// message is sent.
	/// </summary>
	public static void BeginShake(Setting s, string callbackname = "")
	{
		if (s.target == null)
			return;
		if (s.time > 0)
		{
			if (string.IsNullOrEmpty(s.name))
				s.name = string.Empty;
			iTween.ShakePosition(s.target, iTween.Hash( 
				"name",		 s.name,
				"x",		 s.pos.x,
				"y",		 s.pos.y,
				"z", 		 s.pos.z,
				"time",		 s.time,
				"easetype",	 s.easetypes[0],
				"delay",	 0f,
				"oncompletetarget", s.target,
				"oncomplete", callbackname
			));
		}
		else
		{
			if (callbackname != null)
				s.target.SendMessage(callbackname, SendMessageOptions.DontRequireReceiver);
		}
	}
}
