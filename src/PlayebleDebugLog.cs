using UnityEngine;
using System.Text;

/// <summary>
/// The on-screen debug log: each value set to text adds a line, shown on the label of the view
/// given to initialize.
/// </summary>
public class PlayebleDebugLog
{
	static PlayebleDebugLog instance;
	UILabel label;
	StringBuilder lines = new StringBuilder();

	public static PlayebleDebugLog getInstance()
	{
		return instance ?? (instance = new PlayebleDebugLog());
	}

	public void initialize(GameObject view)
	{
		label = view.GetComponentInChildren<UILabel>(true);
		show();
	}

	public string text
	{
		get { return lines.ToString(); }
		set
		{
			lines.AppendLine(value);
			show();
		}
	}

	public void Clear()
	{
		lines.Length = 0;
		show();
	}

	void show()
	{
		if (label != null)
		{
			label.text = lines.ToString();
		}
	}
}
