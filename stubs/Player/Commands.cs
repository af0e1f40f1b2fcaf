// Stand-in for the Unity player's touch screen and display: typed commands act as taps, drags, text input and the back key; show prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Commands
	{
		/// <summary>Runs frames for at least minSeconds of game time, then until nothing is loading (at most maxSeconds).</summary>
		public static void Settle(float minSeconds = 1.1f, float maxSeconds = 30f)
		{
			PlayerLoop.Run(minSeconds);
			PlayerLoop.RunUntil(() => !LoadBase.isLoading(), maxSeconds);
		}

		static IEnumerable<GameObject> Active()
		{
			foreach (GameObject root in PlayerLoop.GetRootGameObjects())
			{
				foreach (Transform t in root.GetComponentsInChildren<Transform>())
				{
					yield return t.gameObject;
				}
			}
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>An active object by name, or by the end of its path ("popup_window/btn_yes"); the last one on screen wins.</summary>
		public static GameObject Find(string target)
		{
			GameObject found = null;
			foreach (GameObject go in Active())
			{
				string path = PathOf(go.transform);
				if (go.name == target || path == target || path.EndsWith("/" + target))
				{
					found = go;
				}
			}
			return found;
		}

		static GameObject Require(string target)
		{
			GameObject go = Find(target);
			if (go == null)
			{
				throw new ArgumentException("nothing on screen named " + target);
			}
			return go;
		}

		/// <summary>Taps the screen (no target) or an object: press, release and click, as UICamera sends them.</summary>
		public static void Tap(string target = null)
		{
			Input.SimulateTap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
			if (target != null)
			{
				GameObject go = Require(target);
				// A switched-off button takes no touch (NGUI turns its collider off).
				UIButton button = go.GetComponent<UIButton>();
				if (button != null && !button.isEnabled)
				{
					throw new ArgumentException(target + " is switched off");
				}
				UICamera.currentTouch.pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
				UICamera.currentTouch.delta = Vector2.zero;
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				PlayerLoop.Step();
				if (go)
				{
					go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				}
			}
			Settle();
		}

		/// <summary>Presses on an object, keeps the finger on it for some seconds and lifts it (a long press: no click follows).</summary>
		public static void Hold(string target, float seconds)
		{
			GameObject go = Require(target);
			UICamera.currentTouch.pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
			UICamera.currentTouch.delta = Vector2.zero;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			PlayerLoop.Run(seconds);
			if (go)
			{
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			}
			Settle();
		}

		/// <summary>
		/// Presses on an object, drags it by (dx, dy) screen pixels over a few frames and releases it; further
		/// (dx, dy) legs go on from there without lifting the finger. A field object is pressed where it shows.
		/// </summary>
		public static void Drag(string target, params Vector2[] legs)
		{
			GameObject go = Require(target);
			Vector2 start = ScreenPoint(go) ?? new Vector2(Screen.width / 2f, Screen.height / 2f);
			var path = new List<Vector3> { start };
			foreach (Vector2 leg in legs)
			{
				path.Add(path[path.Count - 1] + (Vector3)leg);
			}
			int moves = Input.SimulateDrag(path, 20f);
			UICamera.currentTouch.pos = start;
			UICamera.currentTouch.delta = Vector2.zero;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			PlayerLoop.Step();
			for (int i = 1; i <= moves; i++)
			{
				var delta = (Vector2)Input.mousePosition - UICamera.currentTouch.pos;
				UICamera.currentTouch.delta = delta;
				UICamera.currentTouch.pos = Input.mousePosition;
				go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
				PlayerLoop.Step();
			}
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			Settle();
		}

		/// <summary>Where a field object (one outside the UI) shows on screen, through the camera that draws its layer; null for UI objects.</summary>
		static Vector2? ScreenPoint(GameObject go)
		{
			if (NGUITools.FindInParents<UIRoot>(go) != null)
			{
				return null;
			}
			foreach (Camera cam in Camera.allCameras)
			{
				if (cam.GetComponent<UICamera>() == null && (cam.cullingMask & (1 << go.layer)) != 0)
				{
					return cam.WorldToScreenPoint(go.transform.position);
				}
			}
			return null;
		}

		/// <summary>Types into the input under an object and submits it.</summary>
		public static void Type(string target, string text)
		{
			GameObject go = Require(target);
			UIInput input = go.GetComponentInChildren<UIInput>(true);
			if (input == null)
			{
				throw new ArgumentException(target + " has no input");
			}
			input.value = text;
			input.Submit();
			Settle();
		}

		/// <summary>The device's back key.</summary>
		public static void Back()
		{
			Input.SimulateKeyDown(KeyCode.Escape);
			Settle();
		}

		public static void Wait(float seconds)
		{
			PlayerLoop.Run(seconds);
		}

		/// <summary>The screen as text: each visible label, sprite, input, toggle, slider and tappable object, the sounds playing and the web pages shown, by path.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in Active())
			{
				if (go.name.StartsWith(":"))
				{
					continue;
				}
				var parts = new List<string>();
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				{
					parts.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
				}
				UIInput input = go.GetComponent<UIInput>();
				if (input != null)
				{
					parts.Add("input=\"" + input.value + "\"");
				}
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null)
				{
					parts.Add("toggle=" + (toggle.value ? "on" : "off"));
				}
				foreach (AudioSource audio in go.GetComponents<AudioSource>())
				{
					if (audio.isPlaying && audio.clip != null)
					{
						parts.Add("playing=" + audio.clip.name);
					}
				}
				WebViewObject web = go.GetComponent<WebViewObject>();
				if (web != null && web.Url != null)
				{
					parts.Add((web.Visible ? "web=" : "web(hidden)=") + web.Url);
				}
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null && !(slider is UIScrollBar))
				{
					parts.Add("slider=" + slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
				}
				UISprite sprite = go.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
				{
					parts.Add("[" + sprite.spriteName + "]");
				}
				UIButton button = go.GetComponent<UIButton>();
				Collider collider = go.GetComponent<Collider>();
				if (button != null && !button.isEnabled)
				{
					parts.Add("(off)");
				}
				else if ((button != null && button.isEnabled) || go.GetComponent<UIEventTrigger>() != null || (collider != null && collider.enabled && button == null))
				{
					parts.Add("(tap)");
					Vector2? at = collider != null ? ScreenPoint(go) : null;
					if (at != null)
					{
						parts.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "at {0:0},{1:0}", at.Value.x, at.Value.y));
					}
				}
				else if (button != null)
				{
					parts.Add("(off)");
				}
				if (parts.Count > 0)
				{
					sb.Append(PathOf(go.transform)).Append("  ").AppendLine(string.Join(" ", parts));
				}
			}
			return sb.ToString();
		}
	}
}
