using System;

/// <summary>
/// A camera style: where the camera's anchors move and how ("x,y,z" positions, an iTween ease
/// name, seconds). Row looked up by style name (ISettingGetter).
/// </summary>
[Serializable]
public class CameraSetting : ISetting
{
	public double camera_move_time			{ get ; set ; }
	public string camera_move_easetype		{ get ; set ; }
	public string rootanchor_localPosition	{ get ; set ; }
	public string anchor_localPosition		{ get ; set ; }
}
