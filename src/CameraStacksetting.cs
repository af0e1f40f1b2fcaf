using System;

/// <summary>
/// A sequence of camera moves played one after another (rows "awake_order", "win_order").
/// </summary>
[Serializable]
public class CameraStacksetting : ISetting
{
	public CameraStackData[] data	{ get ; set ; }
}
