using System.Collections.Generic;

/// <summary>
/// The history of panels opened inside a lobby menu (quest map, co-op), so "back" returns to the
/// panel before: currentPanel is the last one opened, prevPanel the one before it.
/// </summary>
public class PanelChangeControllerCollection
{
	private static readonly List<PanelChangeContainer> panels = new List<PanelChangeContainer>();

	public static PanelChangeContainer currentPanel
	{
		get { return panels.Count > 0 ? panels[panels.Count - 1] : null; }
	}

	public static PanelChangeContainer prevPanel
	{
		get { return panels.Count > 1 ? panels[panels.Count - 2] : null; }
	}

	public static void addPanel(PanelChangeContainer panel)
	{
		panels.Add(panel);
	}

	/// <summary>
	/// Drops the last panel after going back to the one before it.
	/// </summary>
	public static void RemovePrev()
	{
		if (panels.Count > 0)
		{
			panels.RemoveAt(panels.Count - 1);
		}
	}

	public static void Reset()
	{
		panels.Clear();
	}
}
