using System;

/// <summary>
/// One entry of the panel history kept by PanelChangeControllerCollection: the sub-state shown.
/// </summary>
public class PanelChangeContainer
{
	public Type type;
}
