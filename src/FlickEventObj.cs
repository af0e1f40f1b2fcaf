/*
 * Turns an NGUI press and release into flick callbacks. The press position is stored, and on
 * release a long enough move fires the callback registered for that direction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FlickEventObj : MonoBehaviour {

	public enum EventType
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
	}

	Vector2 mFirstTouchPos;
	Dictionary<EventType, Action> mEvent = new Dictionary<EventType, Action>();

	public void AddEvent(EventType type, Action callback)
	{
		// A second callback for the same direction is logged and ignored; ClearEvent removes all
		// callbacks.
		if (mEvent.ContainsKey(type))
		{
			Debug.LogError("========= AddEvent : same event error!! {0}", type);
			return; // REJECT
        }
		
		mEvent[type] = callback;
	}

	public void ClearEvent()
	{
		mEvent.Clear();
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            mFirstTouchPos = UICamera.currentTouch.pos;
        }
        else
        {
			// Both axes use the integer threshold Screen.width / 10, for example 108 pixels on a
			// 1080-wide screen. Each axis is tested on its own, so a diagonal flick can fire one
			// horizontal and one vertical callback.
			if (mFirstTouchPos.x > 0.0001f && Math.Abs(UICamera.currentTouch.pos.x - mFirstTouchPos.x) >= (Screen.width / 10))
			{
				// 横スワイプ
				if (mFirstTouchPos.x >= UICamera.currentTouch.pos.x)
				{
					if (mEvent.ContainsKey(EventType.LEFT))
						mEvent[EventType.LEFT]();
				}
				else
				{
					if (mEvent.ContainsKey(EventType.RIGHT))
						mEvent[EventType.RIGHT]();
				}
	
				mFirstTouchPos.x = 0;
			}
				
			if (mFirstTouchPos.y > 0.0001f && Math.Abs(UICamera.currentTouch.pos.y - mFirstTouchPos.y) >= (Screen.width / 10))
			{
				// 縦スワイプ
				if (mFirstTouchPos.y >= UICamera.currentTouch.pos.y)
				{
					if (mEvent.ContainsKey(EventType.DOWN))
						mEvent[EventType.DOWN]();
				}
				else
				{
					if (mEvent.ContainsKey(EventType.UP))
						mEvent[EventType.UP]();
				}


				mFirstTouchPos.y = 0;
			}
		}
    }
}
