/*
 * Writes formatted text into a UILabel, found by object name or given directly, using a stored
 * format string.
 */
using UnityEngine;

class ViewInfoMessage
{
	string info_objectname;
	public string info_string_default;
	
	private UILabel _InfoMessage = null;
	/// <summary>
	/// Searches by name on each access until the object is found. On the first find, the label's
	/// current text becomes the format.
	/// </summary>
	private UILabel InfoMessage{
		get{
			if(_InfoMessage == null)
			{
				GameObject info_window = GameObject.Find(info_objectname);
				if(info_window != null)
				{
					_InfoMessage = info_window.GetComponentInChildren<UILabel>();
					info_string_default = _InfoMessage.text;
				}
			}
			return _InfoMessage;
		}
	}
	
	public ViewInfoMessage(string name)
	{
		info_objectname = name;		
	}
	public ViewInfoMessage(UILabel label, string format)
	{
		_InfoMessage = label;
		info_string_default = format;
	}
	public void View(params object[] args)
	{
		if(InfoMessage != null)
		{
			if(autoSetActive)
			{
				InfoMessage.gameObject.SetActive(true);
			}
			// The default text is the format, so "{0}" placeholders take args in order.
			InfoMessage.text = string.Format(info_string_default, args);
		}
	}

	public bool autoSetActive
	{
		get;
		set;
	}
}
