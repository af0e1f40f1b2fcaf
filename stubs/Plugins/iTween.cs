// Stand-in for the iTween tweening plug-in: a component that moves, scales, colours or shakes its object over time in Update, eased, then sends the oncomplete message.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// The ease curves a tween can follow. Settings name them as strings (MyRefretion.parseEnum), so
	/// every curve name the settings may give is here, in the plug-in's order.
	/// </summary>
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch
	}

	enum Kind
	{
		MoveTo,
		MoveAdd,
		ScaleTo,
		ColorTo,
		ShakePosition
	}

	const float DefaultTime = 1f;

	Kind kind;
	string tweenName = string.Empty;
	float time = DefaultTime;
	float delay;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	// Target values; a null axis or channel keeps its value at the start.
	float?[] to = new float?[4];
	Vector3 amount;

	bool running;
	bool done;
	float waited;
	float elapsed;
	float lastProgress;

	Vector3 startVector;
	List<SpriteRenderer> sprites = new List<SpriteRenderer>();
	List<Color> spriteStarts = new List<Color>();
	List<Renderer> renderers = new List<Renderer>();
	List<Color> rendererStarts = new List<Color>();

	/// <summary>
	/// Builds the argument table from name/value pairs.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		if (args.Length % 2 != 0)
		{
			UnityEngine.Debug.LogError("iTween.Hash: odd number of arguments, the last one is ignored");
		}
		return table;
	}

	/// <summary>
	/// Moves to the "x"/"y"/"z" given, in world space unless "islocal" is true.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.MoveTo, args);
		if (tween != null)
		{
			tween.to[0] = ReadFloat(args, "x");
			tween.to[1] = ReadFloat(args, "y");
			tween.to[2] = ReadFloat(args, "z");
		}
	}

	/// <summary>
	/// Moves to a world position in the given time.
	/// </summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));
	}

	/// <summary>
	/// Moves by an amount along the object's own axes in the given time. Moves that overlap add up.
	/// </summary>
	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		iTween tween = Launch(target, Kind.MoveAdd, Hash("time", time));
		if (tween != null)
		{
			tween.amount = amount;
		}
	}

	/// <summary>
	/// Scales (local scale) to the "x"/"y"/"z" given.
	/// </summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.ScaleTo, args);
		if (tween != null)
		{
			tween.to[0] = ReadFloat(args, "x");
			tween.to[1] = ReadFloat(args, "y");
			tween.to[2] = ReadFloat(args, "z");
		}
	}

	/// <summary>
	/// Colours the renderers of the object and its children to the "r"/"g"/"b"/"a" given.
	/// </summary>
	public static void ColorTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.ColorTo, args);
		if (tween != null)
		{
			tween.to[0] = ReadFloat(args, "r");
			tween.to[1] = ReadFloat(args, "g");
			tween.to[2] = ReadFloat(args, "b");
			tween.to[3] = ReadFloat(args, "a");
		}
	}

	/// <summary>
	/// Shakes the position by up to "amount" (or "x"/"y"/"z") on each axis, fading out over the
	/// time, and puts the object back where it was at the end.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, Kind.ShakePosition, args);
		if (tween != null)
		{
			Vector3 shake = Vector3.zero;
			if (args.ContainsKey("amount"))
			{
				shake = (Vector3)args["amount"];
			}
			shake.x = ReadFloat(args, "x") ?? shake.x;
			shake.y = ReadFloat(args, "y") ?? shake.y;
			shake.z = ReadFloat(args, "z") ?? shake.z;
			tween.amount = shake;
		}
	}

	/// <summary>
	/// Stops the object's tweens of that name where they are, without their oncomplete.
	/// </summary>
	public static void StopByName(GameObject target, string name)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (!tween.done && tween.tweenName == name)
			{
				tween.Finish();
			}
		}
	}

	static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null)
		{
			return null;
		}
		// A new tween replaces a running one of the same kind on the object; added moves add up.
		if (kind != Kind.MoveAdd)
		{
			foreach (iTween old in target.GetComponents<iTween>())
			{
				if (!old.done && old.kind == kind)
				{
					old.Finish();
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.tweenName = args["name"] as string ?? string.Empty;
		tween.time = ReadFloat(args, "time") ?? DefaultTime;
		tween.delay = ReadFloat(args, "delay") ?? 0f;
		tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		object ease = args["easetype"];
		if (ease is EaseType)
		{
			tween.easeType = (EaseType)ease;
		}
		else if (ease is string)
		{
			tween.easeType = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
		}
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = args["oncompletetarget"] as GameObject;
		tween.onCompleteParams = args["oncompleteparams"];
		return tween;
	}

	static float? ReadFloat(Hashtable args, string key)
	{
		object value = args[key];
		if (value == null)
		{
			return null;
		}
		return Convert.ToSingle(value);
	}

	void Start()
	{
		if (!done && !running && delay <= 0f)
		{
			Begin();
		}
	}

	void Update()
	{
		if (done)
		{
			return;
		}
		if (!running)
		{
			waited += Time.deltaTime;
			if (waited < delay)
			{
				return;
			}
			Begin();
			return;
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(t);
		if (t >= 1f)
		{
			Complete();
		}
	}

	void Begin()
	{
		running = true;
		switch (kind)
		{
			case Kind.MoveTo:
				startVector = isLocal ? transform.localPosition : transform.position;
				break;
			case Kind.ShakePosition:
				startVector = isLocal ? transform.localPosition : transform.position;
				break;
			case Kind.ScaleTo:
				startVector = transform.localScale;
				break;
			case Kind.ColorTo:
				foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
				{
					sprites.Add(sprite);
					spriteStarts.Add(sprite.color);
				}
				foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
				{
					if (r is SpriteRenderer || r.material == null)
					{
						continue;
					}
					renderers.Add(r);
					rendererStarts.Add(r.material.color);
				}
				break;
		}
	}

	void Apply(float t)
	{
		// The end lands exactly on the target values (punch comes back to the start).
		float p = t >= 1f && easeType != EaseType.punch ? 1f : Ease(easeType, t);
		switch (kind)
		{
			case Kind.MoveTo:
				SetPosition(Lerp(startVector, p));
				break;
			case Kind.MoveAdd:
				// Only the step since the last frame is added, so overlapping moves each add their amount.
				transform.position += transform.rotation * (amount * (p - lastProgress));
				lastProgress = p;
				break;
			case Kind.ScaleTo:
				transform.localScale = Lerp(startVector, p);
				break;
			case Kind.ColorTo:
				for (int i = 0; i < sprites.Count; i++)
				{
					if (sprites[i])
					{
						sprites[i].color = Lerp(spriteStarts[i], p);
					}
				}
				for (int i = 0; i < renderers.Count; i++)
				{
					if (renderers[i])
					{
						renderers[i].material.color = Lerp(rendererStarts[i], p);
					}
				}
				break;
			case Kind.ShakePosition:
				if (t >= 1f)
				{
					SetPosition(startVector);
				}
				else
				{
					float fade = 1f - t;
					SetPosition(startVector + new Vector3(
						UnityEngine.Random.Range(-amount.x, amount.x) * fade,
						UnityEngine.Random.Range(-amount.y, amount.y) * fade,
						UnityEngine.Random.Range(-amount.z, amount.z) * fade));
				}
				break;
		}
	}

	void SetPosition(Vector3 position)
	{
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	Vector3 Lerp(Vector3 from, float p)
	{
		return new Vector3(
			to[0].HasValue ? from.x + (to[0].Value - from.x) * p : from.x,
			to[1].HasValue ? from.y + (to[1].Value - from.y) * p : from.y,
			to[2].HasValue ? from.z + (to[2].Value - from.z) * p : from.z);
	}

	Color Lerp(Color from, float p)
	{
		return new Color(
			to[0].HasValue ? from.r + (to[0].Value - from.r) * p : from.r,
			to[1].HasValue ? from.g + (to[1].Value - from.g) * p : from.g,
			to[2].HasValue ? from.b + (to[2].Value - from.b) * p : from.b,
			to[3].HasValue ? from.a + (to[3].Value - from.a) * p : from.a);
	}

	void Complete()
	{
		Finish();
		if (string.IsNullOrEmpty(onComplete))
		{
			return;
		}
		GameObject receiver = onCompleteTarget != null ? onCompleteTarget : gameObject;
		if (!receiver)
		{
			return;
		}
		if (onCompleteParams != null)
		{
			receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Finish()
	{
		done = true;
		Destroy(this);
	}

	/// <summary>
	/// Progress along the curve for a time fraction t in [0, 1]: 0 at the start and 1 at the end
	/// (punch swings out and comes back to 0).
	/// </summary>
	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		const float backInOut = back * 1.525f;
		const float elasticStep = 2f * Mathf.PI / 3f;
		const float elasticInOutStep = 2f * Mathf.PI / 4.5f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return PowerIn(t, 2);
			case EaseType.easeOutQuad: return PowerOut(t, 2);
			case EaseType.easeInOutQuad: return PowerInOut(t, 2);
			case EaseType.easeInCubic: return PowerIn(t, 3);
			case EaseType.easeOutCubic: return PowerOut(t, 3);
			case EaseType.easeInOutCubic: return PowerInOut(t, 3);
			case EaseType.easeInQuart: return PowerIn(t, 4);
			case EaseType.easeOutQuart: return PowerOut(t, 4);
			case EaseType.easeInOutQuart: return PowerInOut(t, 4);
			case EaseType.easeInQuint: return PowerIn(t, 5);
			case EaseType.easeOutQuint: return PowerOut(t, 5);
			case EaseType.easeInOutQuint: return PowerInOut(t, 5);
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc:
				return t < 0.5f
					? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f
					: (Mathf.Sqrt(1f - (2f - 2f * t) * (2f - 2f * t)) + 1f) / 2f;
			case EaseType.spring:
				// Overshoots and settles: a damped cosine swing, exactly 1 at t = 1 (cos 4.5 pi = 0).
				return 1f - (float)Math.Exp(-6f * t) * Mathf.Cos(t * Mathf.PI * 4.5f);
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeInOutBounce:
				return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			case EaseType.easeInBack: return (back + 1f) * t * t * t - back * t * t;
			case EaseType.easeOutBack:
			{
				float u = t - 1f;
				return 1f + (back + 1f) * u * u * u + back * u * u;
			}
			case EaseType.easeInOutBack:
				if (t < 0.5f)
				{
					float u = 2f * t;
					return u * u * ((backInOut + 1f) * u - backInOut) / 2f;
				}
				else
				{
					float u = 2f * t - 2f;
					return (u * u * ((backInOut + 1f) * u + backInOut) + 2f) / 2f;
				}
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * elasticStep);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * elasticStep) + 1f;
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				return t < 0.5f
					? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * elasticInOutStep)) / 2f
					: Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * elasticInOutStep) / 2f + 1f;
			case EaseType.punch:
				// A swing out that shrinks back to the start.
				return Mathf.Sin(t * Mathf.PI * 6f) * (1f - t);
		}
		return t;
	}

	static float PowerIn(float t, int power)
	{
		return Mathf.Pow(t, power);
	}

	static float PowerOut(float t, int power)
	{
		return 1f - Mathf.Pow(1f - t, power);
	}

	static float PowerInOut(float t, int power)
	{
		return t < 0.5f ? Mathf.Pow(2f, power - 1) * Mathf.Pow(t, power) : 1f - Mathf.Pow(2f - 2f * t, power) / 2f;
	}

	static float BounceOut(float t)
	{
		const float n = 7.5625f;
		const float d = 2.75f;
		if (t < 1f / d)
		{
			return n * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
